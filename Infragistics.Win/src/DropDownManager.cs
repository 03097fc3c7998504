using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
	/// <summary>
	/// Shows a control as a drop down of an owner control, in a borderless top-most window that
	/// does not take the activation. A mouse click outside the drop down (and outside the owner)
	/// closes it and calls the close-up handler, unless auto close-up is suspended.
	/// </summary>
	public class DropDownManager
	{
		private static Hashtable dropDowns = new Hashtable();
		private static int suspendCount = 0;
		private static MouseFilter filter;

		/// <summary>
		/// Drops dropDownControl down for owner with the given size: below displayPoint (its
		/// right edge there when alignRight), or above rectToAvoid when the screen has no room
		/// below. droppedDownHandler is called once it is shown, closeUpHandler when it closes.
		/// </summary>
		public static void DropDown( Control owner, Control dropDownControl, EventHandler droppedDownHandler, EventHandler closeUpHandler,
			Rectangle rectToAvoid, Size size, Point displayPoint, bool alignRight )
		{
			CloseDropDown( owner );

			Point location = new Point( alignRight ? displayPoint.X - size.Width : displayPoint.X, displayPoint.Y );
			Rectangle screen = Screen.FromPoint( displayPoint ).WorkingArea;

			if ( location.Y + size.Height > screen.Bottom && !rectToAvoid.IsEmpty && rectToAvoid.Top - size.Height >= screen.Top )
				location.Y = rectToAvoid.Top - size.Height;

			location.X = Math.Max( screen.Left, Math.Min( location.X, screen.Right - size.Width ) );

			DropDownForm form = new DropDownForm( owner, closeUpHandler );
			form.Bounds = new Rectangle( location, size );
			dropDownControl.Dock = DockStyle.Fill;
			form.Controls.Add( dropDownControl );
			dropDowns[owner] = form;

			if ( null == filter )
			{
				filter = new MouseFilter();
				Application.AddMessageFilter( filter );
			}

			form.Show();
			dropDownControl.Visible = true;

			if ( null != droppedDownHandler )
				droppedDownHandler( owner, EventArgs.Empty );
		}

		/// <summary>
		/// True while owner's drop down is shown.
		/// </summary>
		public static bool IsDroppedDown( Control owner )
		{
			return null != owner && dropDowns.ContainsKey( owner );
		}

		/// <summary>
		/// Closes owner's drop down and calls its close-up handler.
		/// </summary>
		public static void CloseDropDown( Control owner )
		{
			if ( null == owner )
				return;

			DropDownForm form = (DropDownForm)dropDowns[owner];
			if ( null == form )
				return;

			dropDowns.Remove( owner );
			form.Controls.Clear();
			form.Close();
			form.Dispose();

			if ( null != form.CloseUpHandler )
				form.CloseUpHandler( owner, EventArgs.Empty );
		}

		/// <summary>
		/// Outside clicks leave the drop downs open until ResumeAutoCloseUp.
		/// </summary>
		public static void SuspendAutoCloseUp()
		{
			suspendCount++;
		}

		public static void ResumeAutoCloseUp()
		{
			if ( suspendCount > 0 )
				suspendCount--;
		}

		/// <summary>
		/// A mouse button went down at screenPoint: each drop down that the point is outside of
		/// (and outside its owner) is closed, and its close-up handler called.
		/// </summary>
		internal static void OnMouseDownOutside( Point screenPoint )
		{
			if ( suspendCount > 0 )
				return;

			foreach ( DropDownForm form in new ArrayList( dropDowns.Values ) )
			{
				if ( form.Bounds.Contains( screenPoint ) )
					continue;

				Control owner = form.DropDownOwner;
				if ( !owner.IsDisposed && owner.RectangleToScreen( owner.ClientRectangle ).Contains( screenPoint ) )
					continue;

				CloseDropDown( owner );
			}
		}

		private class MouseFilter : IMessageFilter
		{
			public bool PreFilterMessage( ref Message m )
			{
				switch ( m.Msg )
				{
					case NativeWindowMethods.WM_LBUTTONDOWN:
					case NativeWindowMethods.WM_RBUTTONDOWN:
					case NativeWindowMethods.WM_MBUTTONDOWN:
					case NativeWindowMethods.WM_NCLBUTTONDOWN:
					case NativeWindowMethods.WM_NCRBUTTONDOWN:
						if ( dropDowns.Count > 0 )
							OnMouseDownOutside( Control.MousePosition );
						break;
				}

				return false;
			}
		}

		private class DropDownForm : Form
		{
			internal readonly Control DropDownOwner;
			internal readonly EventHandler CloseUpHandler;

			internal DropDownForm( Control owner, EventHandler closeUpHandler )
			{
				this.DropDownOwner = owner;
				this.CloseUpHandler = closeUpHandler;
				this.FormBorderStyle = FormBorderStyle.None;
				this.ShowInTaskbar = false;
				this.StartPosition = FormStartPosition.Manual;
				this.TopMost = true;
				this.ControlBox = false;
			}

			protected override bool ShowWithoutActivation { get { return true; } }

			protected override CreateParams CreateParams
			{
				get
				{
					const int WS_EX_TOOLWINDOW = 0x80, WS_EX_NOACTIVATE = 0x8000000, WS_POPUP = unchecked( (int)0x80000000 );
					CreateParams cp = base.CreateParams;
					// Under Mono on X a popup without caption bypasses the window manager, so a press on it leaves the owner active.
					cp.Style |= WS_POPUP;
					cp.ExStyle |= WS_EX_TOOLWINDOW | WS_EX_NOACTIVATE;
					return cp;
				}
			}
		}
	}
}
