using System;
using System.Runtime.InteropServices;

namespace Act.Shared.Win32
{
	/// <summary>
	/// user32 calls of the program (under Mono mapped to the stand-in library by the dllmap in the
	/// assembly's .config).
	/// </summary>
	public sealed class User32
	{
		private User32() {}

		/// <summary>
		/// The bool returns marshal as the 4-byte Win32 BOOL by default. No import sets
		/// SetLastError, so error codes from these calls are not kept.
		/// </summary>
		[DllImport("user32")]
		public static extern bool SystemParametersInfo(uint action, uint param, uint vparam, uint winIni);
		[DllImport("user32")]
		public static extern bool PostMessage(IntPtr hWnd, int msg, int wParam, int lParam);
		[DllImport("user32")]
		public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam);
		[DllImport("user32")]
		public static extern bool ShowWindow(IntPtr hWnd, int cmdShow);
		[DllImport("user32")]
		public static extern bool GetMessage(ref MSG msg, IntPtr hWnd, uint msgFilterMin, uint msgFilterMax);
		[DllImport("user32")]
		public static extern bool TranslateMessage(ref MSG msg);
		[DllImport("user32")]
		public static extern IntPtr DispatchMessage(ref MSG msg);
		[DllImport("user32")]
		public static extern IntPtr BeginPaint(IntPtr hWnd, ref PAINTSTRUCT ps);
		[DllImport("user32")]
		public static extern bool EndPaint(IntPtr hWnd, ref PAINTSTRUCT ps);
	}

	/// <summary>
	/// These are the Win32 message numbers. USER is the first number free for private messages.
	/// </summary>
	public enum WM : int
	{
		ACTIVATE = 0x0006,
		PAINT = 0x000F,
		USER = 0x0400
	}

	[Flags]
	public enum WS : uint
	{
		POPUP = 0x80000000,
		VISIBLE = 0x10000000
	}

	/// <summary>
	/// Field order and sizes must match the native MSG. The point is split into ptX and ptY, which
	/// keeps the same layout as an embedded POINT.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct MSG
	{
		public IntPtr hwnd;
		public int message;
		public IntPtr wParam;
		public IntPtr lParam;
		public int time;
		public int ptX;
		public int ptY;
	}

	/// <summary>
	/// The bool fields marshal as 4-byte BOOL, matching the native struct. The rectangle is
	/// flattened into four ints.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct PAINTSTRUCT
	{
		public IntPtr hdc;
		public bool fErase;
		public int rcPaintLeft;
		public int rcPaintTop;
		public int rcPaintRight;
		public int rcPaintBottom;
		public bool fRestore;
		public bool fIncUpdate;
		/// <summary>
		/// rgbReserved must stay exactly 32 bytes, or the struct's size no longer matches what
		/// BeginPaint writes.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		public byte[] rgbReserved;
	}
}
