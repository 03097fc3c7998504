using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
	/// <summary>
	/// The root element of a control: covers its client area and hands the control's mouse
	/// messages to the element under the mouse (and its parents, until one handles them).
	/// </summary>
	public abstract class ControlUIElementBase : UIElement
	{
		private Control control;
		private UIElement captureElement;
		private ISelectionManager selectionManager;
		private UIElement lastElementUnderMouse;
		private UIElement panElement;
		private int panY;
		private Cursor currentCursor;

		/// <summary>
		/// Constructor: the element follows the control's client area and mouse.
		/// </summary>
		protected ControlUIElementBase( Control control ) : base( null )
		{
			this.control = control;
			this.Rect = control.ClientRectangle;

			control.Resize += new EventHandler( this.OnControlResize );
			control.MouseDown += new MouseEventHandler( this.OnControlMouseDown );
			control.MouseMove += new MouseEventHandler( this.OnControlMouseMove );
			control.MouseUp += new MouseEventHandler( this.OnControlMouseUp );
			control.MouseLeave += new EventHandler( this.OnControlMouseLeave );
			control.DoubleClick += new EventHandler( this.OnControlDoubleClick );
		}

		public override Control Control { get { return this.control; } }

		public override ControlUIElementBase ControlElement { get { return this; } }

		/// <summary>
		/// The cursor of the element last under the mouse (or of its nearest parent that has
		/// one), null when none has.
		/// </summary>
		public Cursor CurrentCursor { get { return this.currentCursor; } }

		private void OnControlResize( object sender, EventArgs e )
		{
			this.Rect = this.control.ClientRectangle;
			this.control.Invalidate();
		}

		private void OnControlMouseDown( object sender, MouseEventArgs e )
		{
			UIElement element = this.ElementFromPoint( e.Location );
			this.captureElement = null;
			this.selectionManager = null;

			if ( e.Button == MouseButtons.Middle )
			{
				for ( UIElement p = element; null != p; p = p.Parent )
				{
					if ( p.InternalSupportsPanning )
					{
						this.panElement = p;
						this.panY = e.Y;
						return;
					}
				}
			}

			for ( UIElement p = element; null != p; p = p.Parent )
			{
				if ( !p.Enabled )
					continue;

				UIElement capture = null;
				bool handled = p.InternalOnMouseDown( e, ref capture );

				if ( null != capture )
					this.captureElement = capture;

				if ( handled )
				{
					if ( null != p.SelectableItem && this.control is ISelectionManager )
						this.selectionManager = (ISelectionManager)this.control;

					break;
				}
			}
		}

		private void OnControlMouseMove( object sender, MouseEventArgs e )
		{
			if ( null != this.panElement )
			{
				this.panElement.InternalOnMousePanVertical( e.Y - this.panY );
				this.panY = e.Y;
				return;
			}

			if ( null != this.selectionManager )
				this.selectionManager.OnMouseMove( e );

			if ( null != this.captureElement )
				this.captureElement.InternalOnMouseMove( e );

			this.SetElementUnderMouse( this.ElementFromPoint( e.Location ) );
		}

		private void OnControlMouseUp( object sender, MouseEventArgs e )
		{
			this.panElement = null;

			ISelectionManager manager = this.selectionManager;
			this.selectionManager = null;
			if ( null != manager )
				manager.OnMouseUp( e );

			UIElement element = this.captureElement;
			this.captureElement = null;

			if ( null == element )
				element = this.ElementFromPoint( e.Location );

			for ( UIElement p = element; null != p; p = p.Parent )
			{
				if ( p.Enabled && p.InternalOnMouseUp( e ) )
					break;
			}
		}

		private void OnControlMouseLeave( object sender, EventArgs e )
		{
			if ( null == this.captureElement && null == this.selectionManager )
				this.SetElementUnderMouse( null );
		}

		private void OnControlDoubleClick( object sender, EventArgs e )
		{
			UIElement element = this.ElementFromPoint( this.control.PointToClient( Control.MousePosition ) );
			if ( null != element && element.Enabled )
				element.InternalOnDoubleClick();
		}

		// Sends leave to the elements the mouse left and enter to the ones it came over, and
		// takes the cursor of the new element.
		private void SetElementUnderMouse( UIElement element )
		{
			UIElement old = this.lastElementUnderMouse;
			this.lastElementUnderMouse = element;

			for ( UIElement p = old; null != p; p = p.Parent )
			{
				if ( !IsSelfOrAncestor( p, element ) )
					p.OnMouseLeave();
			}

			for ( UIElement p = element; null != p; p = p.Parent )
			{
				if ( !IsSelfOrAncestor( p, old ) )
					p.OnMouseEnter();
			}

			Cursor cursor = null;
			for ( UIElement p = element; null != p && null == cursor; p = p.Parent )
				cursor = p.Cursor;

			if ( cursor != this.currentCursor )
			{
				this.currentCursor = cursor;
				this.control.Cursor = null != cursor ? cursor : Cursors.Default;
			}
		}

		private static bool IsSelfOrAncestor( UIElement candidate, UIElement element )
		{
			for ( UIElement p = element; null != p; p = p.Parent )
			{
				if ( p == candidate )
					return true;
			}

			return false;
		}
	}

	/// <summary>
	/// A control whose surface is drawn by a tree of elements.
	/// </summary>
	public interface IUltraControlElement
	{
		/// <summary>
		/// The root element of the control.
		/// </summary>
		ControlUIElementBase MainUIElement { get; }
	}

	/// <summary>
	/// The values a drawing element gets: the graphics, its resolved appearance and the area to
	/// repaint. Pens and brushes made from it are released with the element's drawing.
	/// </summary>
	public class UIElementDrawParams
	{
		private UIElement element;
		private Graphics graphics;
		private AppearanceData appearanceData;
		private Rectangle invalidRect;

		internal UIElementDrawParams( UIElement element, Graphics graphics, AppearanceData appearanceData, Rectangle invalidRect )
		{
			this.element = element;
			this.graphics = graphics;
			this.appearanceData = appearanceData;
			this.invalidRect = invalidRect;
		}

		public Graphics Graphics { get { return this.graphics; } }

		public AppearanceData AppearanceData { get { return this.appearanceData; } }

		public UIElement Element { get { return this.element; } }

		public Rectangle InvalidRect { get { return this.invalidRect; } }

		/// <summary>
		/// A pen of the color, kept by the cache (the caller does not dispose it).
		/// </summary>
		public Pen GetPen( DrawCache.PenType penType, Color color )
		{
			return DrawCache.GetPen( penType, color );
		}

		/// <summary>
		/// A new brush of the color (the caller disposes it).
		/// </summary>
		public SolidBrush CreateSolidBrush( Color color )
		{
			return new SolidBrush( color );
		}
	}

	/// <summary>
	/// Pens shared by the drawing code.
	/// </summary>
	public class DrawCache
	{
		/// <summary>
		/// The use a pen is for.
		/// </summary>
		public enum PenType
		{
			Solid,
			Border,
			ControlDark,
			ControlDarkDark,
		}

		private static System.Collections.Hashtable pens = new System.Collections.Hashtable();

		internal static Pen GetPen( PenType penType, Color color )
		{
			lock ( pens )
			{
				Pen pen = (Pen)pens[color];
				if ( null == pen )
				{
					pen = new Pen( color );
					pens[color] = pen;
				}

				return pen;
			}
		}
	}

	/// <summary>
	/// The widths of an element's four borders.
	/// </summary>
	public class UIElementBorderWidths
	{
		public int Left, Top, Right, Bottom;
	}

	/// <summary>
	/// Border metrics and drawing.
	/// </summary>
	public class DrawUtility
	{
		/// <summary>
		/// The border widths of the style on the given sides: two pixels for the 3D styles, one
		/// for the flat ones, none for None/Default.
		/// </summary>
		public static UIElementBorderWidths CalculateBorderWidths( UIElementBorderStyle borderStyle, Border3DSide sides )
		{
			int width;
			switch ( borderStyle )
			{
				case UIElementBorderStyle.Inset:
				case UIElementBorderStyle.Raised:
					width = 2;
					break;
				case UIElementBorderStyle.None:
				case UIElementBorderStyle.Default:
					width = 0;
					break;
				default:
					width = 1;
					break;
			}

			UIElementBorderWidths w = new UIElementBorderWidths();
			w.Left = 0 != ( sides & Border3DSide.Left ) ? width : 0;
			w.Top = 0 != ( sides & Border3DSide.Top ) ? width : 0;
			w.Right = 0 != ( sides & Border3DSide.Right ) ? width : 0;
			w.Bottom = 0 != ( sides & Border3DSide.Bottom ) ? width : 0;
			return w;
		}

		/// <summary>
		/// A graphics for measuring text the way the control draws it (the caller disposes it).
		/// </summary>
		public static Graphics CreateReferenceGraphics( Control control )
		{
			if ( null != control && control.IsHandleCreated )
				return control.CreateGraphics();

			return Graphics.FromImage( new Bitmap( 1, 1 ) );
		}

		/// <summary>
		/// Draws the borders of the style on the given sides of rect.
		/// </summary>
		public static void DrawBorders( Graphics g, Rectangle rect, UIElementBorderStyle borderStyle, Border3DSide sides, Color borderColor )
		{
			if ( rect.Width <= 0 || rect.Height <= 0 )
				return;

			switch ( borderStyle )
			{
				case UIElementBorderStyle.None:
				case UIElementBorderStyle.Default:
					return;
				case UIElementBorderStyle.Inset:
					ControlPaint.DrawBorder3D( g, rect, Border3DStyle.Sunken, sides );
					return;
				case UIElementBorderStyle.InsetSoft:
					ControlPaint.DrawBorder3D( g, rect, Border3DStyle.SunkenOuter, sides );
					return;
				case UIElementBorderStyle.Raised:
					ControlPaint.DrawBorder3D( g, rect, Border3DStyle.Raised, sides );
					return;
				case UIElementBorderStyle.RaisedSoft:
					ControlPaint.DrawBorder3D( g, rect, Border3DStyle.RaisedInner, sides );
					return;
			}

			Color color = borderColor.IsEmpty ? SystemColors.WindowFrame : borderColor;
			using ( Pen pen = new Pen( color ) )
			{
				if ( UIElementBorderStyle.Dotted == borderStyle )
					pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
				else if ( UIElementBorderStyle.Dashed == borderStyle )
					pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;

				int r = rect.Right - 1, b = rect.Bottom - 1;
				if ( 0 != ( sides & Border3DSide.Left ) ) g.DrawLine( pen, rect.X, rect.Y, rect.X, b );
				if ( 0 != ( sides & Border3DSide.Top ) ) g.DrawLine( pen, rect.X, rect.Y, r, rect.Y );
				if ( 0 != ( sides & Border3DSide.Right ) ) g.DrawLine( pen, r, rect.Y, r, b );
				if ( 0 != ( sides & Border3DSide.Bottom ) ) g.DrawLine( pen, rect.X, b, r, b );
			}
		}
	}
}
