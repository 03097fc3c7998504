#region Using directives

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;

#endregion // Using directives

namespace Infragistics.Win.UltraWinSchedule.DayView
{
	public class AppointmentUIElement : UIElement
	{
		internal static readonly string			FONT_NAME		= "Tahoma";
		internal static readonly int			FONT_SIZE		= 8;
		internal static readonly DefaultableBoolean FONT_BOLD		= DefaultableBoolean.False;
		internal static readonly DefaultableBoolean FONT_ITALIC		= DefaultableBoolean.False;
		internal static readonly DefaultableBoolean FONT_UNDERLINE	= DefaultableBoolean.False;
		internal static readonly DefaultableBoolean FONT_STRIKEOUT	= DefaultableBoolean.False;

		/// <summary>
		/// This is the colour bar width plus 2 pixels of gap. The images, the colour-bar hit test
		/// and the body hit test all depend on this value.
		/// </summary>
		internal static readonly int LEFT_MARGIN = TimeSlotUIElement.COLOR_BAR_WIDTH + 2;

		private Rectangle		appointmentTextRect;			// the rectangle used for the appointment's text
		private bool			appointmentTextFits		= false;// whether or not the entire appointment text fits in the visible drawing area
		private MouseButtons	lastMouseDownButton		= 0;	// the last mouse down button (this is used for handling double clicks)
		private bool			operationIsResize		= false;// whether or not the user is trying to resize the appointment
		private bool			resizingFromBottom		= false;// whether the appointment is being resized from its bottom or from its top

		/// <summary>
		/// AppointmentUIElement constructor.
		/// </summary>
		/// <param name="parent">The appointment's parent.</param>
		/// <param name="appointment">The <see cref="Appointment"/> that this AppointmentUIElement parents.</param>
		public AppointmentUIElement(UIElement parent, Appointment appointment) : base(parent)
		{
			this.PrimaryContext = appointment;
		}

		/// <summary>
		/// Positions the child elements for the appointment.
		/// </summary>
		protected override void PositionChildElements()
		{
			// remove all the child UI elements so we start fresh
            //
			this.ChildElements.Clear();

			// fill the imagelist with the images this appointment needs to display, if any
            //
			using ImageList imageList = new ImageList();
			Image calendarTypeImage = this.Appointment.calendarTypeImage;
			Image calendarRecurringImage = this.Appointment.calendarRecurringImage;
			Image calendarAlarmImage = this.Appointment.calendarAlarmImage;
			Image calendarDetailsImage = this.Appointment.calendarDetailsImage;
			Image calendarPrivateImage = this.Appointment.calendarPrivateImage;

			// figure out the image dimensions
            //
			int imageHeight = calendarTypeImage.Height;
			int imageWidth = calendarTypeImage.Width;

            // if the private image isnt set,
            // then add the user images
            //
			if ( calendarPrivateImage != null )
                imageList.Images.Add( calendarPrivateImage );
			else
			{
				// add the type image first
				//
				imageList.Images.Add( calendarTypeImage );

                // if this appt is a recurring one
                //
				if ( calendarRecurringImage != null )
                    imageList.Images.Add( calendarRecurringImage );

                // if this appt has an alarm
                //
				if ( calendarAlarmImage != null )
                    imageList.Images.Add( calendarAlarmImage );

                // if this appt has details
                //
				if ( calendarDetailsImage != null )
                    imageList.Images.Add( calendarDetailsImage );
			}

			// figure out how many minutes are visible for this appointment
            //
			int apptMinutesVisible = 0;
			int slotMinutesVisible = 0;
			this.GetVisibleApptAndSlotMinutes( ref slotMinutesVisible, ref apptMinutesVisible );

			// figure out how many images we can display per row and column
            //
			int imagesPerRow = ( slotMinutesVisible + 1 ) /  (int) this.DayView.TimeSlotInterval;

			// Ceiling division: each row holds imagesPerRow images, so 5 images at 3 per row give
			// 1 full row plus 1 partial row, so rowsRequired is 2.
			int numRows = imageList.Images.Count / imagesPerRow;
			int addlRows = ( imageList.Images.Count % imagesPerRow == 0 ) ? 0 : 1;
			int rowsRequired = numRows + addlRows;

			// ok, create all the UI elements
			int baseX = this.RectInsideBorders.X + LEFT_MARGIN; 
			int baseY = this.RectInsideBorders.Y + 2;

			// position each appointment image one by one
            //
			int currImageIndex = 0;
			int currRowIndex = 0;
			while ( currImageIndex < imageList.Images.Count )
			{
				// Each pass of the inner loop fills up to rowsRequired images across, then the
				// outer loop moves down one row. currImageIndex is shared between both loops, so
				// every image is placed exactly once.
				for ( int currColumnIndex = 0; currColumnIndex < rowsRequired; currColumnIndex++ )
				{
					// determine this image's rect
                    //
					int x = baseX + ( currColumnIndex * ( imageList.ImageSize.Width + 2 ) );
					int y = baseY + ( currRowIndex * ( imageList.ImageSize.Height + 2 ) );

					ImageUIElement uiImage = new ImageUIElement( this, imageList.Images[ currImageIndex ] );
					// Every image rectangle uses the type image's size, so the other images are
					// laid out as if they were the same size.
					uiImage.Rect = new Rectangle( x, y, imageWidth, imageHeight );
					this.ChildElements.Add( uiImage );

					currImageIndex++;

                    // done?
                    //
					if ( currImageIndex >= imageList.Images.Count )
                        break;
				}
				currRowIndex++;
			}

			// build a string that will be the appointment's text
            //
			string apptDescription = ( this.Appointment.calendarDescription == null ) ? string.Empty : this.Appointment.calendarDescription;
			// The subject is dropped whenever the description already contains it, so the same
			// text is not shown twice.
			string apptSubject = ( apptDescription.IndexOf( this.Appointment.Subject ) != -1 ) ? string.Empty : this.Appointment.Subject;
			string apptLocation = ( this.Appointment.calendarLocation == null ) ? string.Empty : this.Appointment.calendarLocation;

			StringBuilder sb = new StringBuilder();
			bool prependNewline = false;
			string separator;

			int lineCount = 0;
			
			// if this appt is just one line and there's both apptDescription
            // and apptSubject, concat them together just like Listview does
			if ( imagesPerRow == 1 && apptDescription != string.Empty && apptSubject != string.Empty )
			{
				apptDescription = apptDescription + " - " + apptSubject;
				apptSubject = string.Empty;
			}

			// decide what text to use, how many lines it can contain, etc.
			if ( apptDescription != string.Empty )
			{
				sb.Append( apptDescription );
				lineCount++;
				prependNewline = true;
			}

			// Text is only added while lineCount is below the number of visible slots. The order
			// of priority is description, then subject, then location.
			if ( apptSubject != string.Empty && lineCount < imagesPerRow )
			{
				// A newline goes in only after earlier text, so the block never starts with an
				// empty line.
				separator = prependNewline ? "\n" : string.Empty;
				sb.Append( separator );
				sb.Append( apptSubject );
				lineCount++;
				prependNewline = true;
			}

			if ( apptLocation != string.Empty && lineCount < imagesPerRow )
			{
				separator = prependNewline ? "\n" : string.Empty;
				sb.Append( separator );
				sb.Append( apptLocation );
			}

			// ok, create the UI text element and position it
            //
			int textX = LEFT_MARGIN + ( rowsRequired * ( imageWidth + 2 ) );
			int textLocX = this.RectInsideBorders.X + textX;
			int textLocY = this.RectInsideBorders.Y + 2;
			// Two pixels of padding are left at the top and at the bottom.
			int textHeight = this.RectInsideBorders.Height - 4;
			int textWidth = this.RectInsideBorders.Width - textX;
			Rectangle textRect = new Rectangle( textLocX, textLocY, textWidth, textHeight );

            // create the appointment's text UI element
            //
			TextUIElement appointmentText = new TextUIElement( this, sb.ToString() );
			appointmentText.Rect = textRect;
			appointmentText.MultiLine = true;
			appointmentText.WrapText = true;

            // add the appointment's text UI element
            //
            this.ChildElements.Add( appointmentText );
		}

		/// <summary>
		/// The appointment UI element draws its own borders.
		/// </summary>
		protected override bool ClipChildren
		{
			get
			{
				// the newline character doesn't work when clip children is false,
				// it works only when the clipping takes place
				//
				return true;
			}
		}

		/// <summary>
		/// The appointment UI element doesn't need any borders drawn, so we must remove the
		/// call to draw the element's borders (which happens after ProcessBorders).
		/// </summary>
		/// <param name="drawParams">Parameter object that is passed during the drawing (the various ProcessXXX calls) operations.</param>
		protected override void DrawBorders(ref UIElementDrawParams drawParams) { }
		
		/// <summary>
		/// Resolve the appointment's appearance
		/// </summary>
		protected override void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			// The day view's appointment appearance is merged first, so its values take precedence
			// over what the base call fills in.
			this.DayView.ResolveAppointmentAppearance( this.Appointment, ref appearance, ref requestedProps );
			base.InitAppearance (ref appearance, ref requestedProps);
		}

		/// <summary>
		/// Draw the appointment UI element.
		/// </summary>
		protected override void DrawForeground(ref UIElementDrawParams drawParams)
		{
			// draw a border around the appointment on three sides
            //
			Pen pen = drawParams.GetPen(DrawCache.PenType.Border, SystemColors.ControlDarkDark);
			Rectangle rectInsideBorders = this.RectInsideBorders;
			rectInsideBorders.X += 1;
			// This narrows the rectangle to the colour bar column, one pixel in from the left
			// edge.
			rectInsideBorders.Width = TimeSlotUIElement.COLOR_BAR_WIDTH - 1;

			// draw the 'open' part of the appointment box (i.e. the 'color bar')
            //
			Rectangle fillRect = rectInsideBorders;
			// The fill starts one pixel down so the top border line stays visible.
			fillRect.Y += 1;
			fillRect.Height -= 1;

			// always draw the rectangle with idle bar color
            //
			System.Drawing.SolidBrush brush = drawParams.CreateSolidBrush( this.DayView.IdleTimeBarColor );
			// The whole bar is always painted in the idle colour first. The appointment colour is
			// then painted over only the part the appointment covers.
			drawParams.Graphics.FillRectangle( brush, fillRect );
			brush.Dispose();

			// figure out how many minutes are visible for this appointment
            //
			int apptMinutesVisible = 0;
			int slotMinutesVisible = 0;
			this.GetVisibleApptAndSlotMinutes( ref slotMinutesVisible, ref apptMinutesVisible );

			// if the appt minutes visible is 0, then draw the 'nub' for the bar color
			if ( apptMinutesVisible == 0 )
			{
				Point[] nubPoints = new Point[]{ 
													new Point( rectInsideBorders.X - 1, rectInsideBorders.Y ), 
													new Point( rectInsideBorders.Right, rectInsideBorders.Y ), 
													new Point( rectInsideBorders.Right, rectInsideBorders.Y + 6 ) }; 

				brush = drawParams.CreateSolidBrush( this.Appointment.BarColor );
				drawParams.Graphics.FillPolygon( brush, nubPoints );
				drawParams.Graphics.DrawPolygon( pen, nubPoints );
				brush.Dispose();
				return;
			}

            // if the visible appt minutes is the same as the visible slot minutes - 1,
            // then display the whole slot the full height
            //
            if ( apptMinutesVisible != slotMinutesVisible - 1 )
			{
				// draw the color bar a percentage of its total height, using
                // the visible timeslot minutes and the appt minutes visible
                //
				float percentVisible = 0;
				// The fraction is capped at 1. For example, 45 minutes out of 89 visible slot
				// minutes gives about 0.51 of the height.
				if ( apptMinutesVisible > slotMinutesVisible ) percentVisible = 1;
				else percentVisible = (float)apptMinutesVisible / (float)slotMinutesVisible;

				// figure out the offset into the timeslot itself for the actual start time,
				rectInsideBorders.Y += this.GetPixelOffsetIntoTimeSlot();

                
				// figure out the height
                //
				rectInsideBorders.Height = Convert.ToInt32( rectInsideBorders.Height * percentVisible );

				// make sure the bar doesnt run past the bottom border
                //
				if ( rectInsideBorders.Y + rectInsideBorders.Height > RectInsideBorders.Bottom )
                    rectInsideBorders.Y = RectInsideBorders.Bottom - rectInsideBorders.Height;
			}

			// draw the color bar for the appointment
            //
			System.Drawing.Brush appointmentBarBrush;
			if ( this.Appointment.useHashedBar )
			{
				// When useHashedBar is set, the bar is drawn with white diagonal hatching over the
				// bar colour instead of a solid fill.
				appointmentBarBrush = new HatchBrush( HatchStyle.BackwardDiagonal, Color.White, this.Appointment.BarColor );
			}
			else
			{
				appointmentBarBrush = new System.Drawing.SolidBrush( this.Appointment.BarColor );
			}

			drawParams.Graphics.FillRectangle( appointmentBarBrush, rectInsideBorders );
			// This brush is created here, so it is disposed here. The pens come from
			// drawParams.GetPen and are not disposed.
			appointmentBarBrush.Dispose();
			

			Pen drawPen = drawParams.GetPen(DrawCache.PenType.Solid, drawParams.AppearanceData.BorderColor);
			drawParams.Graphics.DrawRectangle( drawPen, this.RectInsideBorders );

			// draw the divider line between the color bar and the content box
			drawParams.Graphics.DrawLine( 
				drawPen, 
				new System.Drawing.Point( this.RectInsideBorders.Left + TimeSlotUIElement.COLOR_BAR_WIDTH, this.RectInsideBorders.Top ),
				new System.Drawing.Point( this.RectInsideBorders.Left + TimeSlotUIElement.COLOR_BAR_WIDTH, this.RectInsideBorders.Bottom ) ); 
		}

		/// <summary>
		/// Called when the mouse enters the element.
		/// </summary>
		protected override void OnMouseEnter()
		{
			base.OnMouseEnter ();
		}

		/// <summary>
		/// Only thing we need to do is hide the tooltip.
		/// </summary>
		protected override void OnMouseLeave()
		{
			base.OnMouseLeave ();
			// The tooltip is hidden only when the text did not fit, since that is the case that
			// uses it.
			if ( !this.AppointmentTextFits )
                this.DayView.HideAppointmentToolTip();
		}

		/// <summary>
		/// Add support for overridding the default double click behavior.
		/// </summary>
		/// <param name="adjustableArea">Whether the mouse cursor is positioned inside the UIElement's adjustable area (if any).</param>
		protected override void OnDoubleClick(bool adjustableArea)
		{
			base.OnDoubleClick(adjustableArea);

			// Only a double click whose last press was the left button opens the dialog, and only
			// if AutoAppointmentDialog is set. lastMouseDownButton is recorded in OnMouseDown.
			if ( this.DayView.AutoAppointmentDialog 
				&& MouseButtons.Left == this.lastMouseDownButton 
				)
			{
				// The current in-place edit is ended before the dialog opens.
				this.DayView.InPlaceApptEditManager.EndCurrentEdit( true );
				this.DayView.CalendarInfo.DisplayAppointmentDialog(this.Appointment);
			}
		}

		/// <summary>
		/// Intercepts OnMouseDown 
		/// </summary>
		protected override bool OnMouseDown(MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement)
		{
            // track whether the operation is a resize or not
            //
			this.operationIsResize = this.PointInAdjustableArea( new Point(e.X, e.Y), 
                                                                 ref this.resizingFromBottom );

			bool handled = base.OnMouseDown (e, adjustableArea, ref captureMouseForElement);

			// record the button that was pressed last
			this.lastMouseDownButton = e.Button;

			return handled;
		}

		/// <summary>
		/// Passes the mouse up on to the appointment.
		/// </summary>
		protected override bool OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			// The appointment is notified before the base handling runs.
			this.Appointment.OnMouseUp(this, e);
			return base.OnMouseUp(e);
		}

		/// <summary>
		/// Add support for changing the cursor if the appointment is being resized
		/// </summary>
		public override Cursor Cursor
		{
			get
			{
                // if the appointment is locked, return the base cursor
                //
				if ( this.Appointment.Locked ) 
                    return base.Cursor;

				// get the point of the cursor in the control
                //
				Point mousePointInClient = this.DayView.PointToClient( Cursor.Position );

				// determine if the cursor is near the top or bottom of the appointment
				// if so, return the 'SizeNS' cursor
                //
				bool isBottomPart = false;
				// The resize bands are tested before the colour bar, so where they overlap SizeNS
				// wins over SizeAll.
				if ( this.PointInAdjustableArea( mousePointInClient, ref isBottomPart ) )
					return Cursors.SizeNS;
                
                // if the point is in the color-bar area, display the 'sizeall' cursor
                //
				if ( this.PointInColorBar( mousePointInClient ) )
					return Cursors.SizeAll;

				return base.Cursor;
			}
		}

		/// <summary>
		/// Override of SelectableItem that depends on where the user clicked.
		/// </summary>
		public override ISelectableItem SelectableItem
		{
			get
			{
                // if the user is trying to resize the appointment, return an instance
                // of SelectableTimeSlot that is used for appointment resizing
                //
				if ( this.operationIsResize )
				{
					TimeSlotUIElement timeSlotNearestBegin = null;

                    // we need to get the timeslotelement nearest the *other* side of the appointment,
                    // that is, the side that's near the end that we're *not* resizing.  if we're
                    // resizing from the bottom, then we want a timeslotUIElement near the top portion
                    // of the appointment, etc.
                    //
					if ( this.resizingFromBottom )
						timeSlotNearestBegin	= this.DayView.TimeSlotNearestPoint( new Point( this.RectInsideBorders.X + 3, this.RectInsideBorders.Y + 3 ), true );
					else
						timeSlotNearestBegin	= this.DayView.TimeSlotNearestPoint( new Point( this.RectInsideBorders.X + 3, this.RectInsideBorders.Bottom - 3 ), true );

					
					// if there's no timeslot, then the user set the resize in a place that
					// produced no timeslot info for us.  return null to prevent any messing
					// about from happening
					//
					if ( timeSlotNearestBegin == null )
						return null;

                    // set the appointment's resize state in the grid's appointment resize manager
                    // object which will handle all appointmentresizing operations
                    //
					this.DayView.AppointmentResizeData.StartResize( this.resizingFromBottom, this.Appointment, timeSlotNearestBegin.OverallPosition );

                    // return a SelectableTimeSlot object that is used for appointment resizing
                    //
					return new SelectableTimeSlot( 
										this.DayView, 
										timeSlotNearestBegin.StartDateTime,
										timeSlotNearestBegin.EndDateTime,
										SelectableTimeSlotType.AppointmentResizing,
										timeSlotNearestBegin.OverallPosition );
				}

				// return the appointment itself as the selectable item
				return this.Appointment;
			}
		}

		/// <summary>
		/// Returns various bits of information about how the appt and the slot is visible in the UI
		/// </summary>
		/// <param name="slotMinutes">This is the amount of total minutes for the slot that are displayed.  -1 for a slot that is not displayed at all.</param>
		/// <param name="apptMinutes">This is the amount of total minutes that the appointment is displayed.  -1 for an appointment that is not displayed at all, 0 for an appointment that display's through the bottom border.</param>
		/// <remarks>
		/// Basically this is used to determine these cases:
		/// 1) Where the appointment only shows up on one ending portion of a timeslot boundary, so non-full slot it has to be drawn.
		/// 2) Where the appointment has a portion hidden by the header of the grid
		/// 3) Where the appointment has a portion hidden by the bottom border of the grid
		/// </remarks>
		private void GetVisibleApptAndSlotMinutes( ref int slotMinutes, ref int apptMinutes )
		{
			// first figgure out the parent's context, which is the day
            //
			DateTime currDay = (DateTime)this.Parent.GetContext( typeof( DateTime ) );

			// first figure out which timeslots in the day view we have to draw this appointment within
            // take into account the fact that the appointment might span several days, and therefore
            // start beneath the current slot boundary
            //
			int timeSlotIndex = Math.Max( 
									this.DayView.GetStartingTimeSlotIndexForAppointmentOnDate( this.Appointment, currDay ),
									this.DayView.FirstVisibleTimeSlotIndex );
			// The appointment's slot range for this day is clamped to the visible slots, so both
			// indexes always fall inside the visible range.
			int endTimeSlotIndex = Math.Min(
									this.DayView.GetEndingTimeSlotIndexForAppointmentOnDate( this.Appointment, currDay ),
									this.DayView.LastVisibleTimeSlotIndex );

			// figure out the datetimes of the start and end dates of the appt, relative to the current day
			DateTime startDateTime = this.DayView.GetStartingDateTimeForAppointmentOnDay( this.Appointment, currDay );
			// The start and end times are clamped to the edges of the clamped slots, so the
			// minutes counted are only the visible ones.
			if ( startDateTime < this.DayView.TimeSlots[ timeSlotIndex ].GetStartDateTimeOnDate( currDay ) )
				startDateTime = this.DayView.TimeSlots[ timeSlotIndex ].GetStartDateTimeOnDate( currDay );

			// figure out the datetimes of the start and end dates of the appt, relative to the current day
			DateTime endDateTime = this.DayView.GetEndingDateTimeForAppointmentOnDay( this.Appointment, currDay );
			if ( endDateTime > this.DayView.TimeSlots[ endTimeSlotIndex ].GetEndDateTimeOnDate( currDay ) )
				endDateTime = this.DayView.TimeSlots[ endTimeSlotIndex ].GetEndDateTimeOnDate( currDay );

			// get the time span between the appt's start and end times
            //
			TimeSpan visibleApptSpan = endDateTime - startDateTime;
			apptMinutes = Convert.ToInt32( visibleApptSpan.TotalMinutes );

			// figure out how many slots are visible
            //
			slotMinutes = ( ( ( endTimeSlotIndex - timeSlotIndex ) + 1 ) * (int)this.DayView.TimeSlotInterval ) - 1;
		}

        /// <summary>
        /// Calculate how far from the beginning of the timeslot the appointment is.
        /// </summary>
        /// <returns>The number of pixels down that the appointment starts in the UIElement.</returns>
        private int GetPixelOffsetIntoTimeSlot()
        {
            // get the timeslot index for this appt
            //
            int timeSlotIndex = this.DayView.TimeSlots.GetTimeSlotFromTime( this.Appointment.StartDateTime );

            // create a date time with the same date, minute, and hour, but minutes/seconds/milliseconds
            // that are 0, and compare them to figure out how many pixels we need to offset into the timeslot
            //
            DateTime timeSlotStart = new DateTime( 
                this.Appointment.StartDateTime.Year, 
                this.Appointment.StartDateTime.Month, 
                this.Appointment.StartDateTime.Day,
                this.DayView.TimeSlots[ timeSlotIndex ].StartTime.Hour,
                this.DayView.TimeSlots[ timeSlotIndex ].StartTime.Minute,
                0 );

            // if this appt is the same day this appt starts on,
            // then subtract the timeslots starttime from it to
            // find out the offset
            //
			TimeSpan ts = new TimeSpan(0);
			// The offset applies only on the day the appointment starts. On later days the bar
			// starts at the top of the slot, with an offset of 0.
			if ( this.Appointment.StartDateTime.Date == (DateTime)this.Parent.GetContext( typeof( DateTime ) ) )
				ts = this.Appointment.StartDateTime - timeSlotStart;

            // figure out how many pixels down this appointment is into its timeslot
            //
            float pixelsDown = (float)ts.TotalMinutes / (int)this.DayView.TimeSlotInterval;
            // This converts minutes into the slot to pixels. For example, starting 15 minutes into
            // a 30-minute slot with a slot height of 20 gives 0.5 × 20 = 10 pixels.
            return Convert.ToInt32( pixelsDown * this.DayView.TimeSlotHeight );
        }

        /// <summary>
        /// Measure the size of the string for this appointment, and determine if the 
        /// whole string fits in our box.
        /// </summary>
        /// <param name="apptText">The appointment text to measure.</param>
        /// <param name="availableRect">The rect in which the appointment will fit.</param>
        private void MeasureAppointmentText( string apptText, Rectangle availableRect )
		{
			SizeF apptTextSize = new SizeF();

			// appointment text measuring routine
			Graphics measureGraphics = DrawUtility.CreateReferenceGraphics( this.DayView );

			AppearanceData appData = new AppearanceData();
			AppearancePropFlags flags = AppearancePropFlags.All;

			this.DayView.ResolveAppointmentAppearance( this.Appointment, ref appData, ref flags );
			System.Drawing.Font apptFont = appData.CreateFont( this.DayView.Font );
			// A font created here is owned by this method and disposed at the end. The control's
			// own font is used as a fallback and must not be disposed.
			bool disposeApptFont = true;
			if ( apptFont == null )
			{
				disposeApptFont = false;
				apptFont = this.DayView.Font;
			}

			apptTextSize = measureGraphics.MeasureString( apptText, apptFont, availableRect.Width );
			// The text fits when its wrapped height at the available width is no more than the
			// available height.
			this.appointmentTextFits = ( Convert.ToInt32( apptTextSize.Height ) <= availableRect.Height );

            // make a rect we will use for the portion of the appointment that will be used
            // when the appointment's text overflows the bounds of the object
            //
			if ( !this.AppointmentTextFits )
			{
				// Text that does not fit is measured again at a wider width. appointmentTextRect
				// gets that width and the measured height.
				int expandedWidth = this.RectInsideBorders.Width + ( TimeSlotUIElement.COLOR_BAR_WIDTH + 5 );

                // measure the string again
                //
				apptTextSize = measureGraphics.MeasureString( apptText, apptFont, expandedWidth );
				
                // create a rectangle we'll need to use to hold the appointment's text that will
                // be drawn on top of everything around it
                //
				this.appointmentTextRect = this.RectInsideBorders;
				this.appointmentTextRect.X += TimeSlotUIElement.COLOR_BAR_WIDTH;
				this.appointmentTextRect.Width = expandedWidth;
				this.appointmentTextRect.Height = Convert.ToInt32( apptTextSize.Height );
			}

			measureGraphics.Dispose();
			if ( disposeApptFont )
				apptFont.Dispose();
		}

		/// <summary>
		/// Determines whether the point lies in the area at the top or bottom of the appointment
		/// that is used for resizing it in the UltraDayView.
		/// </summary>
		private bool PointInAdjustableArea( Point mouseLoc, ref bool pointInLowerAdjustableArea )
		{
			// the upper area is the area that the user can click and drag from the
            // top of the appointment's area to make it smaller( it was originally
            // 8 pixels tall )
            //
			Rectangle upperAdjustableArea = this.RectInsideBorders;
			upperAdjustableArea.X += TimeSlotUIElement.COLOR_BAR_WIDTH;
			upperAdjustableArea.Width -= TimeSlotUIElement.COLOR_BAR_WIDTH;
			// This makes an 8-pixel band centred on the top edge, from 4 pixels above it to 4
			// pixels below it. The colour bar column is excluded.
			upperAdjustableArea.Offset( 0, -4 );
			upperAdjustableArea.Height = 8;

			// the lower area is the same as above, except at the bottom of the appt
            //
			Rectangle lowerAdjustableArea = this.RectInsideBorders;
			lowerAdjustableArea.X += TimeSlotUIElement.COLOR_BAR_WIDTH;
			lowerAdjustableArea.Width -= TimeSlotUIElement.COLOR_BAR_WIDTH;
			// This is the same 8-pixel band, centred on the bottom edge.
			lowerAdjustableArea.Offset( 0, lowerAdjustableArea.Height - 4 );
			lowerAdjustableArea.Height = 8;

			// The out flag is set even when the method returns false, so callers always get a
			// defined value.
			pointInLowerAdjustableArea = lowerAdjustableArea.Contains( mouseLoc );

			return upperAdjustableArea.Contains( mouseLoc ) || pointInLowerAdjustableArea;
		}

		/// <summary>
		/// Returns true if the given point is within the color bar area
		/// </summary>
		internal bool PointInColorBar( Point point )
		{
			// hit test the appointment's color bar area
            //
            Rectangle rectInsideBorders = this.RectInsideBorders;
			// The colour-bar hit area uses LEFT_MARGIN, so it includes the 2-pixel gap after the
			// bar.
			rectInsideBorders.Width = LEFT_MARGIN;
			return rectInsideBorders.Contains( point );
		}

		/// <summary>
		/// Returns true if the given point is within the body area
		/// </summary>
		internal bool PointInBodyArea( Point point )
		{
			// hit test the appointment's body area
            //
            Rectangle rectInsideBorders = this.RectInsideBorders;
			rectInsideBorders.X += LEFT_MARGIN;
			// The body is the complement of the colour-bar hit area, so each point inside the
			// borders belongs to exactly one of the two areas.
			rectInsideBorders.Width -= LEFT_MARGIN;
			return rectInsideBorders.Contains( point );
		}

		/// <summary>
		/// Returns the UltraDayView that owns this element
		/// </summary>
		internal UltraDayView DayView { get { return (UltraDayView)this.Control; } }

		/// <summary>
		/// The appointment primary context.
		/// </summary>
		internal Appointment Appointment
		{
			get { return (Appointment)this.PrimaryContext; }
			set { this.PrimaryContext = value; }
		}

		/// <summary>
		/// Returns whether the appointment's text fits within the visible parts of the appointment rectangle.
		/// </summary>
		internal bool AppointmentTextFits { get { return this.appointmentTextFits; } }

		internal Rectangle InPlaceEditorBounds
		{
			get
			{
				Point p = this.InPlaceEditorLocation;
				Size s = this.InPlaceEditorSize;
				return new System.Drawing.Rectangle( p.X, p.Y, s.Width, s.Height );
			}
		}

		internal Point InPlaceEditorLocation
		{
			// The editor starts 2 pixels right of the colour bar and 1 pixel below the top.
			// InPlaceEditorSize takes the same amounts off the width and height, so the editor
			// ends at the element's right and bottom edges.
			get	{ return new Point( RectInsideBorders.Left + TimeSlotUIElement.COLOR_BAR_WIDTH + 2, RectInsideBorders.Y + 1 ); }
		}

		internal Size InPlaceEditorSize
		{
			get { return new Size( RectInsideBorders.Width - ( TimeSlotUIElement.COLOR_BAR_WIDTH + 2 ), RectInsideBorders.Height - 1 ); }
		}
	}
}
