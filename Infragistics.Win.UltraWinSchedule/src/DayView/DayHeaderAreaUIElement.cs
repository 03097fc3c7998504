using System.Security;
using System.Diagnostics;
using System.Drawing;

using Infragistics.Win;


namespace Infragistics.Win.UltraWinSchedule.DayView
{
	/// <summary>
	/// This class manages the day headers in the Day view control.
	/// </summary>
	public class DayHeaderAreaUIElement : UIElement
	{
		#region Constructor

		/// <summary>
		/// Initializes a new DayHeaderAreaUIElement instance.
		/// </summary>
		public DayHeaderAreaUIElement( UIElement parent ) : base( parent )
		{
		}
		#endregion // Constructor

		#region Overrides

		#region PositionChildElements

		/// <summary>
		/// Positions the day header UIElements.
		/// </summary>
		protected override void PositionChildElements()
		{
			UIElementsCollection oldChildren = this.ChildElements;
			this.childElementsCollection = null;

			// Add all visible days, up to the max
			for ( int i = 0; i < this.DayView.VisibleDays.Count; i++ )
			{
				// Existing header elements are reused and given their new visible-day index.
				DayHeaderUIElement element = (DayHeaderUIElement)UIElement.ExtractExistingElement( oldChildren, typeof(DayHeaderUIElement), true );

				if ( element == null )
					element = new DayHeaderUIElement( this, i );
				else
					element.VisibleDayIndex = i;

				System.Drawing.Rectangle r = RectInsideBorders;
				r.X += this.DayView.GetWidthOfPreceedingVisibleDays( i );
				r.Width = this.DayView.GetVisibleDayWidth( i );
				// Every header takes the fixed day header height, not the height of the area.
				r.Height = this.DayView.DayHeaderHeight;
	
				element.Rect = r;
				this.ChildElements.Add( element );
			}
		}
		#endregion // PositionChildElements
		
		#region BorderSides

		/// <summary>
		/// Returns the 3D sides to paint: the top, left and right sides.
		/// </summary>
		public override System.Windows.Forms.Border3DSide BorderSides { get { return System.Windows.Forms.Border3DSide.Top | System.Windows.Forms.Border3DSide.Left | System.Windows.Forms.Border3DSide.Right; } }
		#endregion // BorderSides

		#region BorderStyle

		/// <summary>
		/// Returns the 3-D border style.
		/// </summary>
		public override Infragistics.Win.UIElementBorderStyle BorderStyle 
		{ 
			get 
			{ 
				if ( this.DayView.FlatMode )
					return UIElementBorderStyle.Solid;
				else
					return Infragistics.Win.UIElementBorderStyle.RaisedSoft; 
			} 
		}
		#endregion // BorderStyle
		
		#region InitAppearance

		/// <summary>
		/// Initializes the appearance for this element. This implementation uses the DayHeaderAppearance property of the DayView control.
		/// </summary>
		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			// Retrieve the appearance for elements of this type in the DayHeaderArea
			this.DayView.ResolveDayHeaderAppearance( ref appearance, ref requestedProps );
			// The day header appearance is resolved first, so the base only fills what is left.
			base.InitAppearance( ref appearance, ref requestedProps );
		}
		#endregion // InitAppearance

		#region DrawForeground

		/// <summary>
		/// Draw the vertical bars between visible days.
		/// </summary>
		/// <param name="drawParams">Describes the parameters used to draw elements.</param>
		protected override void DrawForeground( ref UIElementDrawParams drawParams )
		{
			using Pen p = new Pen( Color.Black,1 );
			for ( int i = 0; i < this.DayView.VisibleDays.Count; i ++ )
			{
				// A line is drawn at each day's left edge, including the first, offset from this
				// element's own left edge.
				drawParams.Graphics.DrawLine( p, new Point( this.Rect.Left + this.DayView.GetWidthOfPreceedingVisibleDays( i ), this.RectInsideBorders.Top ),
					new Point( this.Rect.Left + this.DayView.GetWidthOfPreceedingVisibleDays( i ), this.RectInsideBorders.Bottom ) );
			}
		}
		#endregion // DrawForeground

		#endregion // Overrides

		#region Public and Internal properties.

		/// <summary>
		/// Returns the owning UltraDayView control.
		/// </summary>
		internal UltraDayView DayView
		{
			get
			{
				Debug.Assert(this.Control is UltraDayView, "We are in an incorrect Day View");
				return this.Control as UltraDayView;
			}
		}

		#endregion // Public and Internal properties.
	}
}
