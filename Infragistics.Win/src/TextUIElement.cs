/*
 * Draws a text element and an image element inside the rectangle of their parent element.
 * TextUIElement answers the alignment part of the appearance request from its own fields. At draw
 * time it builds a font, a color and a StringFormat from that appearance and draws the string in
 * the rectangle inside the borders. CreateStringFormat is shared internally. ImageUIElement draws
 * its image centered, scaled down in each dimension that is larger than the rectangle.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
	/// <summary>
	/// An element that draws a text with the font, color and alignment of its appearance.
	/// </summary>
	public class TextUIElement : UIElement
	{
		private string text;
		private HAlign textHAlign = HAlign.Left;
		private VAlign textVAlign = VAlign.Top;
		private bool multiLine, wrapText;

		public TextUIElement( UIElement parent, string text ) : base( parent )
		{
			this.text = text;
		}

		/// <summary>
		/// Only a different text repaints the element; the alignment, MultiLine and WrapText
		/// setters below do not invalidate, so changing them shows at the next paint.
		/// </summary>
		public virtual string Text { get { return this.text; } set { if ( value != this.text ) { this.text = value; this.Invalidate(); } } }

		public HAlign TextHAlign { get { return this.textHAlign; } set { this.textHAlign = value; } }

		public VAlign TextVAlign { get { return this.textVAlign; } set { this.textVAlign = value; } }

		public bool MultiLine { get { return this.multiLine; } set { this.multiLine = value; } }

		public bool WrapText { get { return this.wrapText; } set { this.wrapText = value; } }

		/// <summary>
		/// Takes the parent's appearance for what is not set yet.
		/// </summary>
		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			// Each alignment still requested is taken from this element's fields, and its flag is
			// cleared to mark it as supplied.
			if ( 0 != ( requestedProps & AppearancePropFlags.TextHAlign ) )
			{
				appearance.TextHAlign = this.textHAlign;
				requestedProps &= ~AppearancePropFlags.TextHAlign;
			}

			if ( 0 != ( requestedProps & AppearancePropFlags.TextVAlign ) )
			{
				appearance.TextVAlign = this.textVAlign;
				requestedProps &= ~AppearancePropFlags.TextVAlign;
			}
		}

		/// <summary>
		/// Only the text is drawn; the parent draws back color and borders.
		/// </summary>
		protected override void DrawBackColor( ref UIElementDrawParams drawParams )
		{
		}

		protected override void DrawForeground( ref UIElementDrawParams drawParams )
		{
			string s = this.Text;
			if ( null == s || s.Length == 0 )
				return;

			AppearanceData app = drawParams.AppearanceData;
			Control control = this.Control;
			// An element that has no control uses the default control font and, below, the
			// ControlText color.
			Font baseFont = null != control ? control.Font : Control.DefaultFont;
			// When CreateFont returns null the base font is drawn with; only a font created here
			// is disposed after drawing.
			Font created = app.CreateFont( baseFont );
			// An empty ForeColor in the appearance falls back to the control's fore color.
			Color color = app.ForeColor.IsEmpty ? ( null != control ? control.ForeColor : SystemColors.ControlText ) : app.ForeColor;

			using ( StringFormat format = CreateStringFormat( app.TextHAlign, app.TextVAlign, this.multiLine, this.wrapText ) )
			using ( Brush brush = new SolidBrush( color ) )
				drawParams.Graphics.DrawString( s, null != created ? created : baseFont, brush, this.RectInsideBorders, format );

			if ( null != created )
				created.Dispose();
		}

		internal static StringFormat CreateStringFormat( HAlign hAlign, VAlign vAlign, bool multiLine, bool wrapText )
		{
			StringFormat format = new StringFormat();
			// HAlign.Right maps to Far and VAlign.Middle to Center; any value not matched maps to
			// Near.
			format.Alignment = HAlign.Center == hAlign ? StringAlignment.Center : HAlign.Right == hAlign ? StringAlignment.Far : StringAlignment.Near;
			format.LineAlignment = VAlign.Middle == vAlign ? StringAlignment.Center : VAlign.Bottom == vAlign ? StringAlignment.Far : StringAlignment.Near;
			// Text that does not fit ends with an ellipsis character.
			format.Trimming = StringTrimming.EllipsisCharacter;

			// Without WrapText, lines do not wrap; with neither MultiLine nor WrapText, LineLimit
			// also keeps a partly visible line from being drawn.
			if ( !wrapText )
				format.FormatFlags |= StringFormatFlags.NoWrap;

			if ( !multiLine && !wrapText )
				format.FormatFlags |= StringFormatFlags.LineLimit;

			return format;
		}
	}

	/// <summary>
	/// An element that draws an image, centered in its rectangle.
	/// </summary>
	public class ImageUIElement : UIElement
	{
		private Image image;

		public ImageUIElement( UIElement parent, Image image ) : base( parent )
		{
			this.image = image;
		}

		public Image Image { get { return this.image; } set { this.image = value; } }

		protected override void DrawForeground( ref UIElementDrawParams drawParams )
		{
			if ( null == this.image )
				return;

			Rectangle r = this.RectInsideBorders;
			// A 32x32 image in a 20x40 rectangle is drawn 20 wide and 32 high, at x offset 0 and y
			// offset (40-32)/2 = 4, so it is squeezed horizontally rather than cropped.
			int w = Math.Min( this.image.Width, r.Width ), h = Math.Min( this.image.Height, r.Height );
			drawParams.Graphics.DrawImage( this.image, new Rectangle( r.X + ( r.Width - w ) / 2, r.Y + ( r.Height - h ) / 2, w, h ) );
		}
	}
}
