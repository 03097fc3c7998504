/*
 * Shows a borderless image window centred on the primary screen. The constructor creates the
 * window and pumps its messages until WndProc sees WM_PAINT and DoPainting draws the image, so
 * construction returns only once the image is on screen. Dispose destroys the window and disposes
 * the image.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Act.Shared.Win32;

namespace Act.Application
{
	internal class SplashScreen: NativeWindow, IDisposable
	{		

		private Image image;
		private bool painted = false;

		public SplashScreen (Image image, string strCaption)
		{
			this.image = image;
			Rectangle bounds = Screen.PrimaryScreen.Bounds;

			CreateParams cp = new CreateParams();
			cp.Width = image.Width;
			cp.Height = image.Height;
			cp.X = (bounds.Width - cp.Width)/2;
			cp.Y = (bounds.Height - cp.Height)/2;
			cp.Style = unchecked ((int)WS.VISIBLE | (int)WS.POPUP);
			cp.Caption = strCaption;
			
			base.CreateHandle(cp);

			User32.ShowWindow(this.Handle, 5); // 5 is the SW_SHOW sw command
				
			MSG msg = new MSG();

			// GetMessage reads only this window's messages and returns false on WM_QUIT, which
			// also ends the wait.
			while (!painted && User32.GetMessage(ref msg, this.Handle, 0, 0))
			{
				User32.TranslateMessage(ref msg);
				User32.DispatchMessage(ref msg);
			}
		}

		#region IDisposable Members

		public void Dispose()
		{
			DestroyHandle();
			if (image != null)
			{
				image.Dispose();
				image = null;
			}
		}

		#endregion

		private void DoPainting(ref Message m)
		{
			PAINTSTRUCT ps = new PAINTSTRUCT();
			IntPtr hdc = User32.BeginPaint(Handle, ref ps);
			try
			{
				using (Graphics g = Graphics.FromHdc(hdc))
					g.DrawImage(image, 0, 0);
			}
			finally
			{

				User32.EndPaint(Handle, ref ps);
				// Set in finally so that the constructor's loop ends even if drawing throws.
				painted = true;
			}
		}


		protected override void WndProc(ref Message m)
		{
			int msg = m.Msg;
			switch (msg)
			{
				case (int) WM.PAINT:
						DoPainting(ref m);
					break;
			}
			
			base.WndProc(ref m);
		}



	}
}
