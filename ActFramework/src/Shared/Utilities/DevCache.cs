using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Act.Shared.Utilities
{
	/// <summary>
	/// Objects handed between the program's processes: each key is one file in the temp folder,
	/// so another copy of the program reads what this one wrote.
	/// </summary>
	public class DevCache
	{
		private static string PathOf(string key)
		{
			string dir = Path.Combine(Path.GetTempPath(), "ActDevCache");
			Directory.CreateDirectory(dir);
			return Path.Combine(dir, key + ".cache");
		}

		public void WriteObject(string key, object value)
		{
			using (FileStream fs = new FileStream(PathOf(key), FileMode.Create, FileAccess.Write, FileShare.None))
			{
				new BinaryFormatter().Serialize(fs, value);
			}
		}

		/// <summary>
		/// The object last written under the key, or null when there is none.
		/// </summary>
		public object ReadObject(string key)
		{
			string path = PathOf(key);
			if (!File.Exists(path))
				return null;
			using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				return new BinaryFormatter().Deserialize(fs);
			}
		}
	}
}
