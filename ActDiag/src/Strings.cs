using System.Resources;

namespace ActDiag
{
	/// <summary>
	/// The program's texts, read by name from Strings.resx.
	/// </summary>
	public class Strings
	{
		private static ResourceManager resources = new ResourceManager("ActDiag.src.Strings", typeof(Strings).Assembly);

		internal static string GetString(string name)
		{
			return resources.GetString(name);
		}
	}
}
