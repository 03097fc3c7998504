using System;
using System.Windows.Forms;

namespace Infragistics.Win
{
	/// <summary>
	/// Window message numbers.
	/// </summary>
	public class NativeWindowMethods
	{
		public const int WM_KEYDOWN = 0x100;
		public const int WM_KEYUP = 0x101;
		public const int WM_CHAR = 0x102;
		public const int WM_LBUTTONDOWN = 0x201;
		public const int WM_RBUTTONDOWN = 0x204;
		public const int WM_MBUTTONDOWN = 0x207;
		public const int WM_NCLBUTTONDOWN = 0xA1;
		public const int WM_NCRBUTTONDOWN = 0xA4;
	}

	/// <summary>
	/// Helpers.
	/// </summary>
	public class Utilities
	{
		/// <summary>
		/// A new (stopped) timer for the UI thread.
		/// </summary>
		public static Timer CreateTimer()
		{
			return new Timer();
		}
	}
}
