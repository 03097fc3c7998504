using System.Configuration;

namespace ActDiag
{
	/// <summary>
	/// Timeouts in seconds for the server connection and its commands, from the program's settings
	/// (appSettings ConnectTimeout / CommandTimeout).
	/// </summary>
	internal static class DiagSettings
	{
		internal static int ConnectTimeout
		{
			get { return Read("ConnectTimeout", 30); }
		}

		internal static int CommandTimeout
		{
			get { return Read("CommandTimeout", 600); }
		}

		private static int Read(string name, int fallback)
		{
			int value;
			return int.TryParse(ConfigurationManager.AppSettings[name], out value) ? value : fallback;
		}
	}
}
