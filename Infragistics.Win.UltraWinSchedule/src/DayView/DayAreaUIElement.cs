using System;
using System.Drawing;
using System.Diagnostics;
using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule;

namespace Infragistics.Win.UltraWinSchedule.DayView
{
	/// <summary>
	/// The main region for the TimeSlotUIElements.
	/// </summary>
	public class DayAreaUIElement : UIElement
	{
		/// <summary>
		/// Hosts one DayUIElement per visible day, placed side by side.
		/// </summary>
		public DayAreaUIElement( UIElement parent ) : base( parent )
		{
		}

		/// <summary>
		/// Returns true for DayAreaUIElement.
		/// </summary>
		protected override bool ClipChildren
		{
			get
			{
				return true;
			}
		}

		#region Draw Functions (Foreground, Backcolor, ImageBackground and Borders)

		/// <summary>
		/// The back color is painted by the TimeSlotUIElements, so there is no need to 
		/// do it here.
		/// </summary>
		/// <param name="drawParams"></param>
		protected override void DrawBackColor( ref UIElementDrawParams drawParams )
		{
		}

		/// <summary>
		/// No need for an image background.
		/// </summary>
		/// <param name="drawParams"></param>
		protected override void DrawImageBackground( ref UIElementDrawParams drawParams )
		{
		}

		/// <summary>
		/// No need for borders, time slots already have borders.
		/// </summary>
		/// <param name="drawParams"></param>
		protected override void DrawBorders( ref UIElementDrawParams drawParams )
		{
		}

		/// <summary>
		/// Nothing is drawn in the foreground; the child elements draw the DayView grid.
		/// </summary>
		/// <param name="drawParams"></param>
		protected override void DrawForeground( ref UIElementDrawParams drawParams )
		{
		}
		#endregion // Draw Functions (Foreground, Backcolor, ImageBackground and Borders)

		#region InitAppearance

		/// <summary>
		/// Fills in SystemColors.Control only when the back color was asked for and no appearance
		/// set it, then removes the flag so later layers do not set it again.
		/// </summary>
		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			if ( this.DayView.HasAppearance )
				this.DayView.Appearance.MergeData( ref appearance, ref requestedProps );

			// Default the back color to the system control color if it has not been set.
			if ( ( requestedProps & AppearancePropFlags.BackColor ) != 0 && ( !appearance.HasPropertyBeenSet( AppearancePropFlags.BackColor ) ) )
			{
				appearance.BackColor = System.Drawing.SystemColors.Control;
				requestedProps = requestedProps & ~AppearancePropFlags.BackColor;
			}
		}
		#endregion InitAppearance

		/// <summary>
		/// Scrolls the day view.
		/// </summary>
		protected override void OnMousePanVertical(int delta)
		{
			// This region of the DayView supports mouse panning, handle it here.
			bool scrollingUp = delta < 0;
			// Larger pan distances scroll further: above 15 moves 4, above 10 moves 3, above 5
			// moves 2, otherwise 1. A delta of 0 still scrolls down 1.
			if ( Math.Abs(delta) > 15 )
			{
				if ( scrollingUp )
					this.DayView.ScrollBy( -4 );
				else
					this.DayView.ScrollBy( 4 );
			}
			else if ( Math.Abs(delta) > 10 )
			{
				if ( scrollingUp )
					this.DayView.ScrollBy( -3 );
				else
					this.DayView.ScrollBy( 3 );
			}
			else if ( Math.Abs(delta) > 5 )
			{
				if ( scrollingUp )
					this.DayView.ScrollBy( -2 );
				else
					this.DayView.ScrollBy( 2 );
			}
			else
			{
				if ( scrollingUp )
					this.DayView.ScrollBy( -1 );
				else
					this.DayView.ScrollBy( 1 );
			}
		}

		protected override bool SupportsVerticalMousePanning
		{
			get
			{
				return true;
			}
		}

		#region PositionChildElements
		protected override void PositionChildElements()
		{
			// Old children are kept aside so existing day elements and their cached children can
			// be reused.
			UIElementsCollection oldChildren = this.ChildElements;
			this.childElementsCollection = null;

			// Add all visible days
			for ( int i = 0; i < this.DayView.VisibleDays.Count; i++ )
			{
				// Retrieve the cached DayUIElement from the old children (if it exists...returns null if not)
				DayUIElement element = (DayUIElement)( UIElement.ExtractExistingElement( oldChildren, typeof(DayUIElement), true ) );

				// If the day element isn't cached, create a new one
				if ( null == element ) 
					element = new DayUIElement( this, i == 0, this.DayView.VisibleDays[i].Date );
				else
				{
					// Reused elements may now sit at a different index, so the first-day flag and
					// date are set again.
					element.IsFirstVisibleDay = ( i == 0 );
					
					// Be sure to set the date again.
					element.Date = this.DayView.VisibleDays[i].Date;
				}

				Rectangle newTimeSlotRect = RectInsideBorders;
				// Each day's left edge is the sum of the widths of the days before it.
				newTimeSlotRect.X += this.DayView.GetWidthOfPreceedingVisibleDays( i );
				newTimeSlotRect.Width = this.DayView.GetVisibleDayWidth( i );

				element.Rect = newTimeSlotRect;
				this.ChildElements.Add( element );

				// The DayUIElement caches its child elements, just verify them.
				element.VerifyChildElements();
			}
		}
		#endregion // PositionChildElements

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
