/*
 * Draws one time slot of one visible day in the day view and maps it to dates, selection and
 * appointments. InitAppearance resolves the slot's colors in priority order, choosing selected,
 * working-hour or non-working-hour sources from the day's work schedule, and fills defaults for
 * whatever nothing set. DrawForeground paints the border lines and the idle-time bar at the slot's
 * left. In that bar it marks in blue the part covered by timed appointments shown in the all-day
 * area, measured by GetPortionOfTimeSlotUsedByAllDayEvents. Dates come from the parent's DateTime
 * context plus the TimeSlot at timeSlotIndex, and a left double-click opens the appointment dialog
 * at the slot's start.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;

#endregion

namespace Infragistics.Win.UltraWinSchedule.DayView
{
	/// <summary>
	/// TimeSlotUIElement
	/// </summary>
	///

	public class TimeSlotUIElement : UIElement
	{

		#region Member Variables

		/// <summary>
		/// Index into DayView.TimeSlots; the constructor and the TimeSlotIndex setter keep
		/// PrimaryContext in step with it.
		/// </summary>
		private int timeSlotIndex;
		private bool isFirstTimeSlot;
		/// <summary>
		/// When true, the left edge line is drawn with the ControlDark pen, even if a border color
		/// was set.
		/// </summary>
		private bool inFirstVisibleDay;
		/// <summary>
		/// Width in pixels of the idle-time bar region at the slot's left edge. The horizontal
		/// borders, the vertical divider and the blue indicator are all placed relative to it.
		/// </summary>
		internal static readonly int COLOR_BAR_WIDTH = 6;
		/// <summary>
		/// Button of the latest mouse down on this slot, read by OnDoubleClick so only the left
		/// button opens the dialog.
		/// </summary>
		private MouseButtons lastMouseDownButton = MouseButtons.None;

		#endregion Member Variables
		
		#region Constructor

		public TimeSlotUIElement( UIElement parent, int timeSlotIndex, bool isFirstTimeSlot, bool inFirstVisibleDay ) : base( parent )
		{
			this.timeSlotIndex = timeSlotIndex;
			this.isFirstTimeSlot = isFirstTimeSlot;
			this.inFirstVisibleDay = inFirstVisibleDay;
			// The slot's TimeSlot object serves as the element's primary context.
			this.PrimaryContext = this.DayView.TimeSlots[ timeSlotIndex ];				
		}
		
		#endregion Constructor
		
		#region Methods

		#region Overridden Methods

		/// <summary>
		/// Requests only ImageBackground from InitAppearance, and calls the base image drawing only
		/// when that flag comes back cleared.
		/// </summary>
		protected override void DrawImageBackground(ref UIElementDrawParams drawParams)
		{
			// first check if we have an image background....            
			AppearanceData appearance = new AppearanceData();
			AppearancePropFlags flags = AppearancePropFlags.ImageBackground;
			
			this.InitAppearance(ref appearance, ref flags);

			if ( flags == (AppearancePropFlags) 0)
				base.DrawImageBackground( ref drawParams );
		}

		protected override void DrawBorders(ref UIElementDrawParams drawParams)
		{
		}

		/// <summary>
		/// Sources are merged from highest to lowest priority. Each merge and each default clears
		/// the bits it resolved from requestedProps, so later sources fill only what is still
		/// requested. A selected slot takes the control's selected appearance, then the slot's own,
		/// and defaults to a MidnightBlue vertical gradient.
		/// </summary>
		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			if ( this.IsSelected )
			{
                if ( this.DayView.HasSelectedTimeSlotAppearance )
					this.DayView.SelectedTimeSlotAppearance.MergeData(ref  appearance, ref requestedProps);

                if ( this.TimeSlot.HasSelectedAppearance )
                    this.TimeSlot.SelectedAppearance.MergeData(ref  appearance, ref requestedProps);

				// DNF-771 - If background color is not already set (by an overlapping element), default it.				
                if ( !appearance.HasPropertyBeenSet( AppearancePropFlags.BackColor ) )
				{
					appearance.BackColor = Color.MidnightBlue;
					requestedProps &= ~AppearancePropFlags.BackColor;
				}

				if (!appearance.HasPropertyBeenSet( AppearancePropFlags.BackGradientStyle) )
				{
					appearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
					requestedProps &= ~AppearancePropFlags.BackGradientStyle;
				}

				// Drops the image background request before the control-wide Appearance is merged,
				// so that appearance never supplies a background image for the slot.
				if ( ( requestedProps & AppearancePropFlags.ImageBackground ) != 0 ) // we must also look for back colro2 and image unfortunately due logic in the control
					requestedProps &= ~AppearancePropFlags.ImageBackground;

				if ( this.DayView.HasAppearance )
					this.DayView.Appearance.MergeData( ref appearance, ref requestedProps );
			}
			else
			{
				// Only hour and minute are compared, so the slot time and the work-day bounds are
				// all placed on the same date, January 1 of year 1.
				DateTime timeSlotStartTime = new DateTime(1, 1, 1, this.TimeSlot.StartTime.Hour, this.TimeSlot.StartTime.Minute, 0 );
				// The work schedule is chosen by the weekday of the parent's DateTime context.
				DateTime visibleDayDate = (DateTime)this.Parent.GetContext(typeof(DateTime));
				DayOfWeek dow = this.DayView.CalendarInfo.DaysOfWeek[visibleDayDate.DayOfWeek];
    
				DateTime dowStartTime = new DateTime(1, 1, 1, dow.WorkDayStartTime.Hour, dow.WorkDayStartTime.Minute, 0);
				// The work-day end is moved back one minute, so a slot starting exactly at the end
				// time counts as non-working. With hours 08:00 to 17:00 the end becomes 16:59: a
				// 16:30 slot is working and a 17:00 slot is not. An end of 00:00 becomes 23:59.
				DateTime dowEndTime = new DateTime(1, 1, 1, dow.WorkDayEndTime.AddMinutes(-1).Hour, dow.WorkDayEndTime.AddMinutes(-1).Minute, 0);

				bool isWorkHour = false;

				// A day that is not a work day has no working hours, whatever its start and end
				// times are.
				if (!dow.IsWorkDay)
					isWorkHour = false;    
				else if (timeSlotStartTime >= dowStartTime && timeSlotStartTime <= dowEndTime)
					isWorkHour = true;    
				else 
					isWorkHour = false;


				// Both branches follow the selected case: the slot-level appearance first, then
				// the control's, then a default back color and vertical gradient, then the
				// control-wide Appearance.
				if (isWorkHour)
				{					
					if (this.TimeSlot.HasWorkingHourAppearance)
						this.TimeSlot.WorkingHourAppearance.MergeData(ref  appearance, ref requestedProps);

					if (this.DayView.HasWorkingHourTimeSlotAppearance)
						this.DayView.WorkingHourTimeSlotAppearance.MergeData(ref  appearance, ref requestedProps);

					// DNF-771 - If background color is not already set (by an overlapping element), default it.				
					if (!appearance.HasPropertyBeenSet( AppearancePropFlags.BackColor) )
					{
						appearance.BackColor = Color.FromArgb( 255, 255, 191 );
						requestedProps &= ~AppearancePropFlags.BackColor;
					}

					if (!appearance.HasPropertyBeenSet( AppearancePropFlags.BackGradientStyle ) )
					{
						appearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
						requestedProps &= ~AppearancePropFlags.BackGradientStyle;
					}

					if ( ( requestedProps & AppearancePropFlags.ImageBackground ) != 0 ) // we must also look for back colro2 and image unfortunately due logic in the control
						requestedProps &= ~AppearancePropFlags.ImageBackground;

					if ( this.DayView.HasAppearance )
						this.DayView.Appearance.MergeData( ref appearance, ref requestedProps );
				}
				else
				{					
					if ( this.TimeSlot.HasNonWorkingHourAppearance )
						this.TimeSlot.NonWorkingHourAppearance.MergeData(ref  appearance, ref requestedProps);

					if ( this.DayView.HasNonWorkingHourTimeSlotAppearance )
						this.DayView.NonWorkingHourTimeSlotAppearance.MergeData(ref  appearance, ref requestedProps);

					// DNF-771 - If background color is not already set (by an overlapping element), default it.				
					if (!appearance.HasPropertyBeenSet( AppearancePropFlags.BackColor) )
					{
						appearance.BackColor = Color.FromArgb( 181, 181, 0 );
						requestedProps &= ~AppearancePropFlags.BackColor;
					}

					if (!appearance.HasPropertyBeenSet( AppearancePropFlags.BackGradientStyle ) )
					{
						appearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
						requestedProps &= ~AppearancePropFlags.BackGradientStyle;
					}

					if ( ( requestedProps & AppearancePropFlags.ImageBackground ) != 0 ) // we must also look for back colro2 and image unfortunately due logic in the control
						requestedProps &= ~AppearancePropFlags.ImageBackground;

					if ( this.DayView.HasAppearance )
						this.DayView.Appearance.MergeData( ref appearance, ref requestedProps );
				}

			}

			base.InitAppearance( ref appearance, ref requestedProps );
		}
			
		/// <summary>
		/// Border lines use the appearance's border color only when one was explicitly set;
		/// otherwise they use the system ControlDark and ControlDarkDark pens. Horizontal lines at
		/// Top - 1 and Bottom - 1 start one pixel right of the color bar. Vertical lines are drawn
		/// at the left edge and at the color bar's right edge.
		/// </summary>
		protected override void DrawForeground( ref UIElementDrawParams drawParams )
		{
			Color borderColor = Color.Empty;
			Pen borderColorPen = null;
			Pen drawPen = null;

			AppearanceData appearance = new AppearanceData();
			AppearancePropFlags flags = AppearancePropFlags.BorderColor;

			this.InitAppearance( ref appearance, ref flags );
			if ( appearance.HasPropertyBeenSet( AppearancePropFlags.BorderColor) ) // only if they have explicitly set the border color use it                
			{
				borderColor = appearance.BorderColor; 
				borderColorPen = drawParams.GetPen( DrawCache.PenType.Solid, borderColor );
			}

			Pen controlDarkDarkPen = drawParams.GetPen( DrawCache.PenType.ControlDarkDark, SystemColors.ControlDarkDark );
			Pen controlDarkPen = drawParams.GetPen( DrawCache.PenType.ControlDark, SystemColors.ControlDark );
			
			if ( borderColor != Color.Empty )
				drawPen = borderColorPen;
			else
				drawPen = controlDarkPen;

			// draw above
			drawParams.Graphics.DrawLine( drawPen, new Point( this.RectInsideBorders.Left + COLOR_BAR_WIDTH + 1, this.RectInsideBorders.Top - 1 ), new Point( this.RectInsideBorders.Right - 1, this.RectInsideBorders.Top - 1 ) );

			// draw below
			drawParams.Graphics.DrawLine( drawPen, new Point( this.RectInsideBorders.Left + COLOR_BAR_WIDTH + 1, this.RectInsideBorders.Bottom - 1 ), new Point( this.RectInsideBorders.Right - 1, this.RectInsideBorders.Bottom - 1 ) );

			// draw during day selection
			if ( this.InFirstVisibleDay )
				drawPen = controlDarkPen;
			else if ( borderColor != Color.Empty )
				drawPen = borderColorPen;
			else
				drawPen = controlDarkDarkPen;

			drawParams.Graphics.DrawLine( drawPen, new Point( this.RectInsideBorders.Left, this.RectInsideBorders.Top ), new Point( this.RectInsideBorders.Left, this.RectInsideBorders.Bottom ) );
          
			if ( borderColor != Color.Empty )
				drawPen = borderColorPen;
			else
				drawPen = controlDarkDarkPen;

			drawParams.Graphics.DrawLine( drawPen, new Point( this.RectInsideBorders.Left + COLOR_BAR_WIDTH, this.RectInsideBorders.Top ), new Point( this.RectInsideBorders.Left + COLOR_BAR_WIDTH, this.RectInsideBorders.Bottom ) );


			// The idle-time bar fills COLOR_BAR_WIDTH - 1 pixels starting one pixel in. With the
			// width 6 that is 5 pixels, from Left + 1 to Left + 5, with black edge lines at Left
			// and Left + 6.
			Rectangle idleTimeRectangle = this.RectInsideBorders;
			idleTimeRectangle.X += 1;
			idleTimeRectangle.Width = COLOR_BAR_WIDTH - 1;

			Brush idleTimeBrush = drawParams.CreateSolidBrush( this.DayView.IdleTimeBarColor );

			drawParams.Graphics.FillRectangle( idleTimeBrush, idleTimeRectangle );

			// This pen is created here and disposed below, unlike the pens taken from drawParams.
			Pen blackPen = new Pen( Color.Black, 1 );

			Point upperLeft = new Point( idleTimeRectangle.Left - 1, idleTimeRectangle.Top );
			Point lowerLeft = new Point( idleTimeRectangle.Left - 1, idleTimeRectangle.Bottom );

			Point upperRight = new Point( idleTimeRectangle.Right, idleTimeRectangle.Top ); 
			Point lowerRight = new Point( idleTimeRectangle.Right, idleTimeRectangle.Bottom );

			drawParams.Graphics.DrawLine( blackPen, upperLeft, lowerLeft );
			drawParams.Graphics.DrawLine( blackPen, upperRight, lowerRight );

			blackPen.Dispose();
			idleTimeBrush.Dispose();

			// DRAW INDICATOR RECTANGLE
			int startPixel = 0;
			int endPixel = 0;

			// The blue block covers only the rows of the bar overlapped by qualifying events. Its
			// height is endPixel - startPixel + 1, so both end rows are included.
			if ( this.GetPortionOfTimeSlotUsedByAllDayEvents( ref startPixel, ref endPixel ) )
			{
				idleTimeRectangle.Y += startPixel;
				idleTimeRectangle.Height = endPixel - startPixel + 1;
				
				Brush blueBrush = drawParams.CreateSolidBrush( Color.Blue );
				
				drawParams.Graphics.FillRectangle(blueBrush,idleTimeRectangle);
				
				blueBrush.Dispose();
			}
		}

		#endregion Overridden Methods

		#endregion Methods

		#region Properties
		
		#region Public properties

		/// <summary>
		/// Gets the item that this element represents
		/// </summary>
		public override Infragistics.Shared.ISelectableItem SelectableItem
		{
			get
			{
				// Builds a new SelectableTimeSlot on each call, spanning this slot's start and end
				// and carrying its OverallPosition.
				return new SelectableTimeSlot( this.DayView, this.StartDateTime, this.EndDateTime, SelectableTimeSlotType.TimeSlotSelection, this.OverallPosition );
			}
		}

		#endregion Public properties

		#region Private Properties
        
		internal UltraDayView DayView
		{
			get
			{
				return (UltraDayView)this.Control;
			}
		}
        
		internal int TimeSlotIndex
		{
			get
			{
				return this.timeSlotIndex;
			}
			set
			{
                // If the same just get out.
                //
                if (value == this.timeSlotIndex)
                    return;

				this.timeSlotIndex = value;
				this.PrimaryContext = this.DayView.TimeSlots[ this.timeSlotIndex ];
			}
		}

		/// <summary>
		/// Position of the slot across all visible days: the day's index times the slots per day,
		/// plus the slot index. For the third visible day (index 2) with 48 slots per day and slot
		/// 10, that is 2 * 48 + 10 = 106.
		/// </summary>
		internal int OverallPosition
		{
			get
			{
				int index = this.DayView.VisibleDays.GetIndexOf( this.VisibleDay );
				return index * this.DayView.TotalTimeSlots + this.TimeSlotIndex;
			}
		}

		internal TimeSlot TimeSlot
		{
			get
			{
				return this.DayView.TimeSlots[ this.TimeSlotIndex ];
			}
		}

		internal bool IsFirstTimeSlot
		{
			get
			{
				return this.isFirstTimeSlot;
			}
			set
			{
				this.isFirstTimeSlot = value;
			}
		}

		internal bool InFirstVisibleDay
		{
			get
			{
				return this.inFirstVisibleDay;
			}
			set
			{
				this.inFirstVisibleDay = value;
			}
		}
		
		/// <summary>
		/// Combines the parent's date context with the slot's start hour and minute; seconds are
		/// zero.
		/// </summary>
		internal DateTime StartDateTime
		{
			get
			{
				DateTime date = (DateTime)this.Parent.GetContext(typeof(DateTime));

				return new DateTime( date.Year, date.Month, date.Day, this.TimeSlot.StartTime.Hour,
					this.TimeSlot.StartTime.Minute, 0 );
			}
		}

		internal DateTime EndDateTime
		{
			get
			{
				DateTime date = (DateTime)this.Parent.GetContext(typeof(DateTime));

				// A slot ending at midnight ends at 00:00 of the next day.
				return this.TimeSlot.GetEndDateTimeOnDate( date );
			}
		}

		internal bool IsSelected
		{
			get
			{
				// Selection is judged by the slot's start time alone.
				return this.DayView.IsDateTimeInSelectedTimeSlotRange( this.StartDateTime );
			}
		}

		internal VisibleDay VisibleDay
		{
			get
			{
				// Looks up the visible day by the date part of the slot's start.
				return this.DayView.VisibleDays[ this.StartDateTime.Date ];
			}
		}
		#endregion Private Properties

		#endregion Properties

		/// <summary>
		/// Returns true when at least one qualifying event touches this slot, and gives pixel
		/// offsets from the slot's top. Qualifying events are appointments not flagged AllDayEvent
		/// that DisplayAppointmentInAllDayEventArea places in the all-day area. Across them,
		/// startPosition keeps the earliest start in minutes from the slot start (0 if an event
		/// starts at or before it). endPosition keeps the latest end, or the interval minus 1 if an
		/// event reaches the slot end.
		/// </summary>
		internal bool GetPortionOfTimeSlotUsedByAllDayEvents( ref int returnStartPixel, ref int returnEndPixel )
		{
			// Set up variables
			int startPosition = 99;
			int endPosition = -1;
			
			// Go through the all day events
			foreach ( AllDayEvent aEvent in this.DayView.AllDayEventManager.Events )
			{
				// Ignore all-day appointments and ensure that this appointment
				// will go in all day area.
				if ( !( aEvent.EventReference is Appointment ) )
					continue;

				if ( ((Appointment)aEvent.EventReference).AllDayEvent )
					continue;
				else if ( this.DayView.DisplayAppointmentInAllDayEventArea( (Appointment)aEvent.EventReference ) == false )
					continue;

				// An event counts when the slot's start or its end falls inside the event's
				// inclusive range.
				if ( ( this.StartDateTime >= aEvent.StartTime && this.StartDateTime <= aEvent.EndTime ) ||
					 ( this.EndDateTime >= aEvent.StartTime && this.EndDateTime <= aEvent.EndTime ) )
				{
					
					// Determine start time
					if ( aEvent.StartTime <= this.StartDateTime )
						startPosition = 0;
					else
					{
						TimeSpan span = aEvent.StartTime - this.StartDateTime;
						if ( span.TotalMinutes < startPosition )
							startPosition = Convert.ToInt32( span.TotalMinutes );
					}
						
					
					// Determine end time
					if ( aEvent.EndTime >= this.EndDateTime )
						endPosition = (int)this.DayView.TimeSlotInterval - 1;
					else
					{
						TimeSpan span = aEvent.EndTime - this.StartDateTime;
						if ( span.TotalMinutes > endPosition )
							endPosition = Convert.ToInt32( span.TotalMinutes );
					}

					// Full coverage cannot grow any further, so the scan stops early.
					if ( startPosition == 0 && endPosition == (int)this.DayView.TimeSlotInterval - 1 )
						break;

				}
			}

			// Determine the location of the idle-time bar
			if ( startPosition != 99 && endPosition != -1 )
			{
				// Minutes are scaled by TimeSlotHeight divided by the interval, then rounded by
				// Convert.ToInt32. With interval 30, height 20, start 10 and end 29, this gives
				// pixels 7 and 19, so the blue block is 13 rows tall.
				float pixels = (float)startPosition / (float)(int)this.DayView.TimeSlotInterval;
				returnStartPixel = Convert.ToInt32( pixels * this.DayView.TimeSlotHeight );
				
				pixels = (float)endPosition / (float)(int)this.DayView.TimeSlotInterval;
				returnEndPixel = Convert.ToInt32( pixels * this.DayView.TimeSlotHeight );

				return true;
			}

			return false;
		}

		/// <summary>
		/// Tests only the horizontal span. It uses Rect.Top as y, which Rectangle.Contains
		/// includes, so for a nonzero height the result is Left &lt;= x &lt; Right.
		/// </summary>
		internal bool IsXCoordinateInElement( int xCoordinate )
		{
			Rectangle rect = this.Rect;
			return rect.Contains( xCoordinate, this.Rect.Top );
		}

		/// <summary>
		/// Vertical counterpart: for a nonzero width, true when Top &lt;= y &lt; Bottom.
		/// </summary>
		internal bool IsYCoordinateInElement( int yCoordinate )
		{
			Rectangle rect = this.Rect;
			return rect.Contains( this.Rect.Left, yCoordinate );
		}



        /// <summary>
        /// Invoked to notify the TimeSlotUIElement that the mouse was double clicked within the area of the TimeSlotUIElement. OnDoubleClck is
        /// only invoked when the mouse double click occurs within the UIElement.
        /// </summary>
        /// <param name="adjustableArea">Indicates that the mouse double click occurred within an area of the UIElement that could be used for resizing the UIElement.</param>
		protected override void OnDoubleClick( bool adjustableArea )
		{
			// Base handling runs first. The dialog then opens only when AutoAppointmentDialog is
			// on and the mouse down used the left button. The current in-place edit is ended
			// first, and the dialog starts at this slot's start time.
			base.OnDoubleClick( adjustableArea );

			if ( this.DayView.AutoAppointmentDialog == false )
				return;

			if ( this.lastMouseDownButton != MouseButtons.Left )
				return;

			this.DayView.InPlaceApptEditManager.EndCurrentEdit( true );

			this.DayView.DisplayAppointmentDialog( false, this.StartDateTime );
		}

		protected override bool OnMouseDown( MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement )
		{
			bool retVal = base.OnMouseDown( e, adjustableArea, ref captureMouseForElement );

			this.lastMouseDownButton = e.Button;
			
			return retVal;
		}

		protected override bool OnMouseUp(MouseEventArgs e)
		{
			// Notifies the day view before the base mouse-up handling runs.
			this.DayView.OnTimeSlotMouseUp();

			return base.OnMouseUp (e);
		}

	}
}
