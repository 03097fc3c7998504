using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;

using Infragistics.Shared;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinSchedule.DayView
{
	/// <summary>
	/// The column of time-slot labels on the left. It scrolls in step with the regular time slots
	/// and shows the more-items arrows.
	/// </summary>
	public class TimeSlotDescriptorAreaUIElement : UIElement
	{
		#region Constructor

		/// <summary>
		/// Public constructor
		/// </summary>
		public TimeSlotDescriptorAreaUIElement( UIElement parent ) : base( parent )
		{
		}

		#endregion Constructor

		#region DrawBorders

		protected override void DrawBorders( ref UIElementDrawParams drawParams )
		{
			// don't draw borders for this element, its children will do that
		}

		#endregion DrawBorders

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
			UIElementsCollection childElements = this.ChildElements;
			childElementsCollection = null;

			// With no visible descriptors, the old children are dropped and nothing is added.
			if ( this.DayView.TotalVisibleTimeSlotDescriptors < 1 )
				return;

			Rectangle childElementRect;
			int lastElementBottom = this.RectInsideBorders.Top;
			int firstRegularTimeSlotIndexInDescriptor = this.DayView.FirstVisibleTimeSlotIndex;

			bool isFirstVisibleTimeSlotDetected = false;

			for ( int i = 0; i < this.DayView.TotalVisibleTimeSlotDescriptors; i++ )
			{
				int firstVisibleTimeSlotIndex = firstRegularTimeSlotIndexInDescriptor;

				int firstTimeSlotIndex;

				if ( 0 == i )
				{
					// If the first time slot descriptor is not completely visible, then
					// we need to position it at the same exact position as the first regular
					// time slot. So we should use the first regular time slot index rather than the
					// first time slot descriptor's index.
					//
					int offset = this.DayView.GetTimeSlotPositionInDescriptor( firstVisibleTimeSlotIndex );
					// Example: suppose TimeSlotsPerDescriptor is 4 and the first visible slot is
					// 6, which sits at position 2 in its descriptor. Then the first descriptor
					// starts at slot 4 and is only partly visible.
					if ( 0 != offset )
						firstTimeSlotIndex = firstVisibleTimeSlotIndex - offset;
					else
						firstTimeSlotIndex = firstVisibleTimeSlotIndex;
				}
				else
				{
					firstTimeSlotIndex = firstVisibleTimeSlotIndex;
				}

				// The next descriptor starts one descriptor later than this one. Using the first
				// index avoids carrying the partial offset forward.
				firstRegularTimeSlotIndexInDescriptor = firstTimeSlotIndex + this.DayView.TimeSlotsPerDescriptor;

				UIElement descriptorElement = 
					UIElement.ExtractExistingElement( childElements, typeof( TimeSlotDescriptorUIElement ), true );

				if ( null == descriptorElement )
				{
					// Only the first descriptor whose start is visible gets this flag. Every later
					// one is also aligned, but is not marked.
					if ( firstTimeSlotIndex == firstVisibleTimeSlotIndex && !isFirstVisibleTimeSlotDetected )
					{
						descriptorElement = new TimeSlotDescriptorUIElement( this,
							firstTimeSlotIndex, firstVisibleTimeSlotIndex,
							0 == i, true, ( this.DayView.TotalVisibleTimeSlotDescriptors - 1 ) == i );
						isFirstVisibleTimeSlotDetected = true;
					}
					else
					{
						descriptorElement = new TimeSlotDescriptorUIElement( 
							this, firstTimeSlotIndex, firstVisibleTimeSlotIndex,   
							0 == i, false, ( this.DayView.TotalVisibleTimeSlotDescriptors - 1 ) == i );
					}
				}
				else
				{
					((TimeSlotDescriptorUIElement)descriptorElement).FirstTimeSlotIndex = firstTimeSlotIndex;
					((TimeSlotDescriptorUIElement)descriptorElement).FirstVisibleTimeSlotIndex = firstVisibleTimeSlotIndex;
					((TimeSlotDescriptorUIElement)descriptorElement).IsFirstDescriptor = 0 == i;

					((TimeSlotDescriptorUIElement)descriptorElement).IsLastDescriptor = 
						( this.DayView.TotalVisibleTimeSlotDescriptors - 1 ) == i;

					if ( firstTimeSlotIndex == firstVisibleTimeSlotIndex && !isFirstVisibleTimeSlotDetected )
					{
						((TimeSlotDescriptorUIElement)descriptorElement).IsFirstCompletelyVisibleDescriptor = true;
						isFirstVisibleTimeSlotDetected = true;
					}
					else
						((TimeSlotDescriptorUIElement)descriptorElement).IsFirstCompletelyVisibleDescriptor = false;
				}

				childElementRect = this.RectInsideBorders;

				// need to adjust the top when displaying a partial time descriptor
				// so that when we scroll the timeslots stay in sync
				//
				if (firstVisibleTimeSlotIndex == firstTimeSlotIndex)
					childElementRect.Y = lastElementBottom;
				else
					childElementRect.Y = lastElementBottom - (firstVisibleTimeSlotIndex - firstTimeSlotIndex) * this.DayView.TimeSlotHeight;

				childElementRect.Height = this.DayView.TimeSlotDescriptorHeight;
				// The next descriptor starts where this one ends, so descriptors stack with no
				// gaps even when the first one is shifted up.
				lastElementBottom = childElementRect.Y + this.DayView.TimeSlotDescriptorHeight;

				descriptorElement.Rect = childElementRect;

				this.ChildElements.Add( descriptorElement );
			}

			#region Up/Down Indicators

			if ( this.DayView.ShowMoreItemsUpIndicator )
			{
				ImageUIElement imageElement = new ImageUIElement( this, this.DayView.MoreItemsUpImage );

				childElementRect = this.RectInsideBorders;
				// Both arrows sit at the right edge. The up arrow is at the top and the down arrow
				// is at the bottom, each sized to its image.
				childElementRect.X = childElementRect.Right - imageElement.Image.Width;
				childElementRect.Width = imageElement.Image.Width;
				childElementRect.Height = imageElement.Image.Height;
				imageElement.Rect = childElementRect;

				this.ChildElements.Add( imageElement );
			}

			if ( this.DayView.ShowMoreItemsDownIndicator )
			{
				ImageUIElement imageElement = new ImageUIElement( this, this.DayView.MoreItemsDownImage );

				childElementRect = this.RectInsideBorders;
				childElementRect.X = childElementRect.Right - imageElement.Image.Width;
				childElementRect.Y = childElementRect.Bottom - imageElement.Image.Height;
				childElementRect.Width = imageElement.Image.Width;
				childElementRect.Height = imageElement.Image.Height;
				imageElement.Rect = childElementRect;

				this.ChildElements.Add( imageElement );
			}

			#endregion Up/Down Indicators
		}

		#endregion PositionChildElements

		#region ClipChildren

		protected override bool ClipChildren
		{
			get 
			{ 
				// Clipping keeps the partially shown descriptor and the arrows inside this area.
				return true;
			}
		}

		#endregion ClipChildren

		#region InitAppearance

		protected override void InitAppearance( ref AppearanceData appearance, 
			ref AppearancePropFlags requestedProps )
		{
			this.DayView.ResolveTimeSlotDescriptorAppearance( ref appearance, 
				ref requestedProps );
		}

		#endregion InitAppearance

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
