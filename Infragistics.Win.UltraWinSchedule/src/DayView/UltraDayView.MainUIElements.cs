using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Infragistics.Shared;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinSchedule.DayView
{
	/// <summary>
	/// The root element of the day view. It splits the area inside its borders into the top-left
	/// corner, the heading, the day area and the time-slot descriptor column.
	/// </summary>
	public class MainUIElement : UIElement
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="MainUIElement"/> class.
		/// </summary>
		public MainUIElement( UIElement parent ) : base( parent )
		{
		}

		#endregion Constructor

		#region DrawBorders

		protected override void DrawBorders( ref UIElementDrawParams drawParams )
		{
			// don't draw borders for this element, its children will do that
		}

		#endregion DrawBorders

		#region DrawForeground

		protected override void DrawForeground( ref UIElementDrawParams drawParams )
		{
			// don't draw foreground for this element
		}
		#endregion DrawForeground

		#region InitAppearance

		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			if ( this.DayView.HasAppearance )
				this.DayView.Appearance.MergeData( ref appearance, ref requestedProps );
		}

		#endregion InitAppearance

		#region PositionChildElements

		/// <summary>
		/// Sends a message to all child elements asking them to position themselves relative to this parent element.
		/// </summary>
		/// <remarks>The default version of this function simply adjusts the bounds of its first child to fit its 
		/// own bounds, except for any space taken by the Header. Since this element isn't embedding a control 
		/// directly, we need to override this function to provide some other UIElement to represent the 
		/// embedded control.</remarks>
		protected override void PositionChildElements()
		{
			Rectangle childElementRect;

			UIElementsCollection childElements = this.ChildElements;
			// Existing children are kept in the local variable and pulled out by type for reuse,
			// so rebuilding the layout does not recreate elements each time.
			childElementsCollection = null;

			TopLeftAreaUIElement topLeftAreaUIElement = 
				(TopLeftAreaUIElement)UIElement.ExtractExistingElement( childElements, typeof( TopLeftAreaUIElement ), true );

			if( topLeftAreaUIElement == null )
			{
				topLeftAreaUIElement = new TopLeftAreaUIElement( this );
			}

			childElementRect = this.RectInsideBorders;
			// The top-left corner is exactly as wide as the descriptor column and as tall as the
			// heading, so the two line up.
			childElementRect.Width = this.DayView.TimeSlotDescriptorAreaMetrics.Width;
			childElementRect.Height = this.DayView.HeadingAreaHeight;
			topLeftAreaUIElement.Rect = childElementRect;
			this.ChildElements.Add( topLeftAreaUIElement );


			HeadingAreaUIElement headingAreaUIElement = 
				(HeadingAreaUIElement)UIElement.ExtractExistingElement( childElements, typeof( HeadingAreaUIElement ), true );
			if ( headingAreaUIElement == null )
			{
				headingAreaUIElement = new HeadingAreaUIElement( this );
			}
			childElementRect = this.RectInsideBorders;
			childElementRect.X += this.DayView.TimeSlotDescriptorAreaMetrics.Width;
			childElementRect.Width = this.DayView.HeadingAreaWidth;
			childElementRect.Height = this.DayView.HeadingAreaHeight;
			headingAreaUIElement.Rect = childElementRect;
			this.ChildElements.Add( headingAreaUIElement );

			// The heading's bounds are kept on the control for use elsewhere.
			this.DayView.HeaderRect = childElementRect;


			DayAreaUIElement dayAreaUIElement = 
				(DayAreaUIElement)UIElement.ExtractExistingElement( childElements, typeof( DayAreaUIElement ), true );

			if( dayAreaUIElement == null )
			{
				dayAreaUIElement = new DayAreaUIElement( this );
			}

			childElementRect = this.RectInsideBorders;
			childElementRect.X += this.DayView.TimeSlotDescriptorAreaMetrics.Width;
			childElementRect.Y += this.DayView.HeadingAreaHeight;
			childElementRect.Width = this.DayView.DayAreaWidth;
			childElementRect.Height = this.DayView.DayAreaHeight;
			dayAreaUIElement.Rect = childElementRect;
			this.ChildElements.Add( dayAreaUIElement );


			// Both indicators are reset before the day area verifies its children. The descriptor
			// area reads these flags later, so this order must be kept or stale arrows will be
			// shown.
			this.DayView.ShowMoreItemsDownIndicator = false;
			this.DayView.ShowMoreItemsUpIndicator = false;

			// The day area has to be laid out here, before the descriptor area is positioned, so
			// that the up and down indicator flags are current when that area reads them.
			dayAreaUIElement.VerifyChildElements( );


			TimeSlotDescriptorAreaUIElement timeSlotDescriptorAreaUIElement = 
				
				(TimeSlotDescriptorAreaUIElement)UIElement.ExtractExistingElement( childElements, typeof( TimeSlotDescriptorAreaUIElement ), true );

            if( timeSlotDescriptorAreaUIElement == null )
			{
				timeSlotDescriptorAreaUIElement = new TimeSlotDescriptorAreaUIElement( this );
			}

			childElementRect = this.RectInsideBorders;
			childElementRect.Y += this.DayView.HeadingAreaHeight;
			childElementRect.Width  = this.DayView.TimeSlotDescriptorAreaMetrics.Width;
			childElementRect.Height = this.DayView.TimeSlotDescriptorAreaMetrics.Height;

			// Make the time slot element underlap under the header and right bottom border.
			//
			childElementRect.Y -= 1;
			// The move up by one pixel is offset by adding one to the height, so the bottom edge
			// stays where it was.
			childElementRect.Height += 1;

			timeSlotDescriptorAreaUIElement.Rect = childElementRect;
			this.ChildElements.Add( timeSlotDescriptorAreaUIElement );

			// The rectangle stored is the adjusted one, including the one-pixel overlap.
			this.DayView.TimeSlotDescriptorRect = childElementRect;
		}

		#endregion PositionChildElements

		#region DayView

		internal UltraDayView DayView
		{
			get
			{
				return (UltraDayView)this.Control;
			}
		}

		#endregion DayView
	}
}
