using System.Globalization;

namespace Act.Shared.Utilities
{
	/// <summary>
	/// The UI culture the program started with, for threads it starts later.
	/// </summary>
	public sealed class AysncThreadCultureInfo
	{
		private AysncThreadCultureInfo() {}

		public static CultureInfo ThreadUICultureInfo;
	}
}
