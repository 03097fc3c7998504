using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
	/// <summary>
	/// Up and down spin buttons. Pressing one acts as the Up (Down) key in the owner's control
	/// for the editor being edited, repeated while the button is held: first after
	/// initialDelay, then every interval milliseconds.
	/// </summary>
	public class SpinButtonUIElement : UIElement
	{
		private int interval, initialDelay;
		private Timer timer;
		private Keys pressedKey = Keys.None;

		public SpinButtonUIElement( UIElement parent, int interval, int initialDelay ) : base( parent )
		{
			this.interval = interval;
			this.initialDelay = initialDelay;
		}

		private Rectangle UpRect
		{
			get { Rectangle r = this.RectInsideBorders; return new Rectangle( r.X, r.Y, r.Width, r.Height / 2 ); }
		}

		private Rectangle DownRect
		{
			get { Rectangle r = this.RectInsideBorders; return new Rectangle( r.X, r.Y + r.Height / 2, r.Width, r.Height - r.Height / 2 ); }
		}

		protected override void DrawForeground( ref UIElementDrawParams drawParams )
		{
			ButtonState up = Keys.Up == this.pressedKey ? ButtonState.Pushed : ButtonState.Normal;
			ButtonState down = Keys.Down == this.pressedKey ? ButtonState.Pushed : ButtonState.Normal;

			if ( !this.Enabled )
				up = down = ButtonState.Inactive;

			ControlPaint.DrawScrollButton( drawParams.Graphics, this.UpRect, ScrollButton.Up, up );
			ControlPaint.DrawScrollButton( drawParams.Graphics, this.DownRect, ScrollButton.Down, down );
		}

		protected override bool OnMouseDown( MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement )
		{
			if ( e.Button != MouseButtons.Left )
				return false;

			this.pressedKey = this.UpRect.Contains( e.Location ) ? Keys.Up : Keys.Down;
			captureMouseForElement = this;
			this.Spin();

			if ( null == this.timer )
			{
				this.timer = Utilities.CreateTimer();
				this.timer.Tick += new EventHandler( this.OnTimerTick );
			}

			this.timer.Interval = Math.Max( 1, this.initialDelay );
			this.timer.Start();
			this.Invalidate();
			return true;
		}

		protected override bool OnMouseUp( MouseEventArgs e )
		{
			if ( null != this.timer )
				this.timer.Stop();

			this.pressedKey = Keys.None;
			this.Invalidate();
			return true;
		}

		private void OnTimerTick( object sender, EventArgs e )
		{
			this.timer.Interval = Math.Max( 1, this.interval );

			if ( Keys.None == this.pressedKey || ( Control.MouseButtons & MouseButtons.Left ) == 0 )
				this.timer.Stop();
			else
				this.Spin();
		}

		// The editor of the enclosing element handles the key as it handles the key in its
		// owner's control.
		private void Spin()
		{
			EmbeddableUIElementBase element = null;
			for ( UIElement p = this.Parent; null != p && null == element; p = p.Parent )
				element = p as EmbeddableUIElementBase;

			if ( null == element || !this.Enabled )
				return;

			element.Editor.InternalOnOwnerKeyDown( this.Control, new KeyEventArgs( this.pressedKey ) );
		}
	}
}
