using System;
using System.Drawing;
using System.Collections;

using Infragistics.Shared;


namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// This class keeps track of how the all-day events are laid out in the UI.
	/// </summary>
	internal class AllDayEventManager
	{
		#region Private Variables
		#region References

		/// <summary>
		/// The owning day view supplies the visible days, calendar data, appearance resolution and
		/// text measurement used by every rebuild.
		/// </summary>
		private UltraDayView dayView = null;

		/// <summary>
		/// Holds one AllDayEvent per distinct appointment or holiday across the visible days,
		/// rebuilt whenever the dirty flag is set.
		/// </summary>
		private ArrayList events = null;
		/// <summary>
		/// One helper per possible visible day, indexed by visible-day position, so StartDay and
		/// EndDay of an event index straight into this list.
		/// </summary>
		private ArrayList visibleDayHelpers = null;

		/// <summary>
		/// Starts true so the first read of any property triggers a full rebuild.
		/// </summary>
		private bool dirty = true;

		/// <summary>
		/// Indexed by all-day event row; a zero entry means the row holds no event and adds nothing
		/// to the area height.
		/// </summary>
		private int[] rowHeights = new int[UltraDayView.MAX_ALL_DAY_EVENT_ROWS];

		#endregion // References

		#endregion // Private Variables

		#region Constructor

		/// <summary>
		/// Initializes a new AllDayEventManager instance.
		/// </summary>
		internal AllDayEventManager(  UltraDayView dayView )
		{
			this.dayView = dayView;

			// Pre-filled to the maximum day count so any visible-day index can be used without a
			// bounds check against the current day count.
			visibleDayHelpers = new ArrayList( VisibleDaysCollection.MAX_VISIBLE_DAYS );
			for ( int i = 0; i < VisibleDaysCollection.MAX_VISIBLE_DAYS; i++ )
				visibleDayHelpers.Add( new VisibleDayHelper() );

			events = new ArrayList( 10 );

			ResetRowHeights();
		}

		#endregion // Constructor

		#region Public Properties
		#region AllDayEventAreaHeight

		/// <summary>
		/// Returns the height of the all-day event area.
		/// </summary>
		internal int AllDayEventAreaHeight
		{
			get
			{
				// The time selection combo shows no all-day area at all, so no rebuild is done for
				// it.
				if ( this.dayView.UseAsTimeSelectionComboControl )
					return 0;

				this.RebuildAllDayEventInfo();

				// With no rows in use the area keeps its default height, so an empty area never
				// collapses to just the padding.
				if ( TotalAllDayEventAreaRowsUsed < 1 )
					return UltraDayView.DEFAULT_ALL_DAY_EVENT_AREA_HEIGHT;

				// Padding goes above the first row and below every used row: two rows of 16 with
				// padding 2 give 2 + 18 + 18 = 38.
				int height = DayView.AllDayEventAreaUIElement.ALLDAYEVENT_VERTICAL_PADDING;

				foreach ( int rowHeight in rowHeights )
					if ( rowHeight > 0 )
						height += rowHeight + DayView.AllDayEventAreaUIElement.ALLDAYEVENT_VERTICAL_PADDING;

				// The computed height is never allowed below the default, even when only small
				// rows are in use.
				if ( height < UltraDayView.DEFAULT_ALL_DAY_EVENT_AREA_HEIGHT )
					return UltraDayView.DEFAULT_ALL_DAY_EVENT_AREA_HEIGHT;

				return height;
			}
		}

		#endregion // AllDayEventAreaHeight
		#region Events

		/// <summary>
		/// Returns the ArrayList containing the current all-day events.
		/// </summary>
		internal ArrayList Events
		{
			get
			{
				this.RebuildAllDayEventInfo();

				return events;
			}
		}

		#endregion // Events
		#region Dirty

		/// <summary>
		/// Gets/sets the dirty flag.
		/// </summary>
		internal bool Dirty
		{
			get
			{
				return this.dirty;
			}
			set
			{
				this.dirty = value;
			}
		}

		#endregion // Dirty
		#endregion // Public Properties
		
		#region Public Methods
		#region GetHeightOfPreceedingRows

		/// <summary>
		/// Returns the y-coordinate of the top of the specified row.
		/// </summary>
		/// <param name="targetRow">The index of the row (zero based).</param>
		/// <returns>The y-coordinate of the top of the specified row.</returns>
		internal int GetHeightOfPreceedingRows( int targetRow )
		{
			// Rebuilding first makes sure the row heights reflect the current events before they
			// are summed.
			this.RebuildAllDayEventInfo();

			int height = DayView.AllDayEventAreaUIElement.ALLDAYEVENT_VERTICAL_PADDING;

			// Sums the heights of rows 0 to targetRow - 1, each followed by padding; an empty row
			// still adds its padding here, unlike the area height.
			for ( int i = 0; i < targetRow; i++ )
				height += rowHeights[i] + DayView.AllDayEventAreaUIElement.ALLDAYEVENT_VERTICAL_PADDING;

			return height;
		}

		#endregion // GetHeightOfPreceedingRows
		#region GetRowHeight

		/// <summary>
		/// Returns the height of the specified all-day event area row.
		/// </summary>
		/// <param name="row">The row index (zero based).</param>
		/// <returns>The height of the specified all-day event area row.</returns>
		internal int GetRowHeight( int row )
		{
			this.RebuildAllDayEventInfo();

			// No range check is made; row must be below MAX_ALL_DAY_EVENT_ROWS or the array access
			// throws, and a row of -1 also throws.
			return rowHeights[row];
		}

		#endregion // GetRowHeight
		#endregion // Public Methods
		
		#region Private Methods
		#region TotalAllDayEventAreaRowsUsed

		/// <summary>
		/// Returns the total number of all-day event area rows.
		/// </summary>
		private int TotalAllDayEventAreaRowsUsed
		{
			get
			{
				this.RebuildAllDayEventInfo();

				// Starting at -1 makes the result 0 when no day uses any row; otherwise it is the
				// highest used index plus one, counting gaps below it.
				int totalRows = -1;
				foreach ( VisibleDayHelper visibleDayHelper in this.visibleDayHelpers )
				{
					for ( int i = 0; i < UltraDayView.MAX_ALL_DAY_EVENT_ROWS; i++ )
					{
						if ( visibleDayHelper.RowsUsed[i] )
							totalRows = Math.Max( i, totalRows );
					}
				}

				return totalRows + 1;
			}
		}
		#endregion // TotalAllDayEventAreaRowsUsed
		#region RebuildAllDayEventInfo

		/// <summary>
		/// Rebuilds the cached information about the current all-day events.
		/// </summary>
		private void RebuildAllDayEventInfo()
		{
			// Every public accessor calls this, so the cached layout is reused until something
			// sets Dirty again.
			if ( !this.dirty )
				return;

			this.events.Clear();
			// Resetting the capacity keeps the list from staying large after a view that once held
			// many events.
			this.events.Capacity = 10;

			ResetAvailableAllDayEventRows();
			ResetRowHeights();

			// For each of the visible days, check the calendar for appointments and holidays on that day
			for ( int i = 0; i < this.dayView.VisibleDays.Count; i++ )
			{
				// Each day is queried from its earliest to latest time so an event touching that
				// day at all is found.
				AppointmentsSubsetCollection appointments = this.dayView.CalendarInfo.GetAppointmentsInRange( UltraCalendarInfo.ForceEarliestTimeOfDay( this.dayView.VisibleDays[i].Date ), UltraCalendarInfo.ForceLatestTimeOfDay( this.dayView.VisibleDays[i].Date ) );
				foreach ( Appointment appointment in appointments )
				{
					// Hidden appointments and those the view places in the time slots are left out
					// of the all-day area.
					if ( appointment.Visible && this.dayView.DisplayAppointmentInAllDayEventArea( appointment ) )
						this.AddEvent( appointment, i );
				}
				// The subset collections are disposed each pass because one is created per visible
				// day.
				appointments.Dispose();

				HolidaysSubsetCollection holidays = this.dayView.CalendarInfo.GetHolidaysInRange( UltraCalendarInfo.ForceEarliestTimeOfDay( this.dayView.VisibleDays[i].Date ), UltraCalendarInfo.ForceLatestTimeOfDay( this.dayView.VisibleDays[i].Date ) );
				foreach (Holiday holiday in holidays)
					this.AddEvent( holiday, i );
				holidays.Dispose();
			}

			// Now, determine the all-day event area row for the events.
			foreach ( AllDayEvent allDayEvent in events )
				allDayEvent.Row = this.GetNextAvailableAllDayEventRow( allDayEvent );

			// The all-day area height may have changed, so scrollbar metrics based on it are reset
			// before the cache is marked clean.
			this.dayView.ResetScrollbarMetrics();
			this.dirty = false;
		}

		#endregion // RebuildAllDayEventInfo
		#region AddEvent
	
		/// <summary>
		/// Adds the specified event to the list of all-day events. If the event already
		/// exists in the list, it updates its end day.
		/// </summary>
		/// <param name="eventToAdd">The event to add.</param>
		/// <param name="originatingDay">The index of the first day the event is visible.</param>
		private void AddEvent( object eventToAdd, int originatingDay )
		{
			// A linear search, so the rebuild cost grows with events times days; this is fine for
			// the small counts an all-day area holds.
			foreach ( AllDayEvent allDayEvent in events )
			{
				if ( allDayEvent.EventReference.Equals( eventToAdd ) )
				{
					// Days are visited in ascending order, so each later match extends the event's
					// span to the current day.
					allDayEvent.EndDay = originatingDay;
						
					// Since we have found an event that exists and is already in the collection, 
					// we can simply update it and exit out of this function.
					return;
				}
			}

			// Because we did not find a match in the loop above, we know the event is new and 
			// needs to be added to the collection.
			events.Add( new AllDayEvent( eventToAdd, originatingDay ) );
		}

		#endregion // AddEvent
		#region GetNextAvailableAllDayEventRow

		/// <summary>
		/// Returns the next available all day event row.
		/// </summary>
		/// <param name="allDayEvent">The event that is being evaluated to have the row assigned to it.</param>
		/// <returns>The index of the next available all day event row (zero based).</returns>
		private int GetNextAvailableAllDayEventRow( AllDayEvent allDayEvent )
		{
			// First fit: the lowest row free on every day the event covers wins.
			for ( int row = 0; row < UltraDayView.MAX_ALL_DAY_EVENT_ROWS; row++ )
			{
				bool avialableRow = true;

				for ( int j = allDayEvent.StartDay; j <= allDayEvent.EndDay; j++ )
				{
					// A single used day in the span makes the whole row unusable, since the event
					// is drawn as one unbroken bar.
					if ( ( visibleDayHelpers[j] as VisibleDayHelper ).RowsUsed[row] )
					{
						avialableRow = false;
						break;
					}
				}

				if ( avialableRow )
				{
					// Various events can span multiple days, but only occupy a single all-day event area row,
					// and so we must set them all, and not just the originating day.
					for ( int j = allDayEvent.StartDay; j <= allDayEvent.EndDay; j++ )
						( visibleDayHelpers[j] as VisibleDayHelper ).RowsUsed[row] = true;

					// The row grows to fit the tallest event placed in it, so mixed fonts in one
					// row are all fully shown.
					this.SetAllDayEventRowHeight( row, allDayEvent );

					return row;
				}
			}

			// When every row is taken the event keeps row -1; callers must not pass that to
			// GetRowHeight.
			return -1;
		}

		#endregion // GetNextAvailableAllDayEventRow
		#region SetAllDayEventRowHeight

		/// <summary>
		/// Sets the height of the appropriate row based on the appearance and size of the 
		/// specified all-day event.
		/// </summary>
		/// <param name="row">The row in which the event resides (zero based).</param>
		/// <param name="allDayEvent">The event to set the height based on.</param>
		private void SetAllDayEventRowHeight( int row, AllDayEvent allDayEvent )
		{
			// Get the appearance for the specified calendar appointment or holiday.
			AppearanceData appData = new AppearanceData();
			// Only font and border colour are needed here since the result is used just to measure
			// text.
			AppearancePropFlags flags = AppearancePropFlags.FontData | AppearancePropFlags.BorderColor;

			this.dayView.ResolveAllDayEventAppearance( allDayEvent.EventReference, ref appData, ref flags );

			Size size;

			try
			{
				// Create a font based on the appearance.
				Font font = new Font( appData.FontData.Name, appData.FontData.SizeInPoints );

				// Measure the height and width of the text based on the chosen font.
				// "Wy" are good chars to measure because they capture max and min y coord available to the measured word.
				size = this.dayView.MeasureString( appData, font, "Wy" );

				// Dispose of the font.
				font.Dispose();
			}
			catch
			{
				// If we couldn't create a font based on the specified appearance, measure
				// with the default all-day event font.
				Font tmpFont = new Font( DayView.AllDayEventUIElement.FONT_NAME, DayView.AllDayEventUIElement.FONT_SIZE );
				// The fallback keeps a row from getting zero height when the appearance names a
				// font that cannot be created.
				size = this.dayView.MeasureString( appData, tmpFont, "Wy" );
				tmpFont.Dispose();
			}

			// Pad the height.
			size.Height += 2;
			allDayEvent.Height = size.Height;

			// A row's height only grows during a rebuild; ResetRowHeights clears it first.
			if ( size.Height > this.rowHeights[row] )
				this.rowHeights[row] = size.Height;
		}

		#endregion // SetAllDayEventRowHeight
		#region ResetAvailableAllDayEventRows

		/// <summary>
		/// Resets the available all-day event rows.
		/// </summary>
		private void ResetAvailableAllDayEventRows()
		{
			foreach ( VisibleDayHelper visibleDayHelper in this.visibleDayHelpers )
			{
				for ( int i = 0; i < UltraDayView.MAX_ALL_DAY_EVENT_ROWS; i++ )
					visibleDayHelper.RowsUsed[i] = false;
			}
		}

		#endregion // ResetAvailableAllDayEventRows
		#region ResetRowHeights

		/// <summary>
		/// Sets all the all-day event row heights to zero.
		/// </summary>
		private void ResetRowHeights()
		{
			for ( int i = 0; i < UltraDayView.MAX_ALL_DAY_EVENT_ROWS; i++ )
				rowHeights[i] = 0;
		}

		#endregion // ResetRowHeights
		#endregion // Private Methods
	}

	/// <summary>
	/// This class is used by AllDayEventManager to maintain a list of all the
	/// all-day events on the DayView.
	/// </summary>
	internal class AllDayEvent
	{
		#region Private Variables
		#region References

		/// <summary>
		/// Holds either an Appointment or a Holiday; StartTime and EndTime throw for any other
		/// type.
		/// </summary>
		private object allDayEvent;

		#endregion // References
		#region Primitives

		private int startDay;
		private int endDay;
		/// <summary>
		/// -1 means the event has not been given a row, or that no row was free.
		/// </summary>
		private int row;
		private int height;

		#endregion // Primitives
		#endregion // Private Variables

		#region Constructor

		/// <summary>
		/// Initializes a new AllDayEvent instance.
		/// </summary>
		internal AllDayEvent( object allDayEvent, int originatingDay )
		{
			this.allDayEvent = allDayEvent;
			this.startDay = originatingDay;
			this.endDay = originatingDay; // Default the end day to the start day (single day event).
			this.row = -1;
		}

		#endregion // Constructor

		#region Public Properties
		#region StartDay

		/// <summary>
		/// Gets/sets the day the event starts.
		/// </summary>
		internal int StartDay
		{
			get
			{
				return this.startDay;
			}
			set
			{
				this.startDay = value;
			}
		}

		#endregion // StartDay
		#region EndDay

		/// <summary>
		/// Gets/sets the day the event ends.
		/// </summary>
		internal int EndDay
		{
			get
			{
				return this.endDay;
			}
			set
			{
				this.endDay = value;
			}
		}

		#endregion // EndDay
		#region Row

		/// <summary>
		/// Gets/sets the row in the all-day event area.
		/// </summary>
		internal int Row
		{
			get
			{
				return this.row;
			}
			set
			{
				this.row = value;
			}
		}

		#endregion // Row
		#region Height

		/// <summary>
		/// Gets/sets the height of the event's row needed in order to display all text.
		/// </summary>
		internal int Height
		{
			get
			{
				return this.height;
			}
			set
			{
				this.height = value;
			}
		}

		#endregion // Height
		#region TotalDays

		/// <summary>
		/// Returns the total number of days the event spans.
		/// </summary>
		internal int TotalDays
		{
			get
			{
				// Both ends are inclusive, so an event on visible days 1 to 3 gives 3 - 1 + 1 = 3.
				return this.endDay - this.startDay + 1;
			}
		}

		#endregion // TotalDays
		#region EventReference

		/// <summary>
		/// Gets/sets the object that references the appointment or holiday.
		/// </summary>
		internal object EventReference
		{
			get
			{
				return this.allDayEvent;
			}
			set
			{
				this.allDayEvent = value;
			}
		}

		#endregion // EventReference
		#region StartTime
		
		/// <summary>
		/// Returns the start time of the event.
		/// </summary>
		internal System.DateTime StartTime
		{
			get
			{
				if ( this.allDayEvent is Appointment )
				{
					Appointment appointment = (Appointment)this.allDayEvent;

					// All-day appointments are widened to whole days; timed ones keep their exact
					// start.
					if ( appointment.AllDayEvent )
						return UltraCalendarInfo.ForceEarliestTimeOfDay( appointment.StartDateTime );

					return appointment.StartDateTime;
				}
				else if ( this.allDayEvent is Holiday )
				{
					Holiday holiday = (Holiday)this.allDayEvent;

					return UltraCalendarInfo.ForceEarliestTimeOfDay( holiday.StartDate );
				}

				// Reached only when the referenced object is neither an Appointment nor a Holiday.
				throw (new InvalidOperationException( SR.GetString("LE_InvalidOperationException_82") ));
			}
		}

		#endregion // StartTime
		#region EndTime

		/// <summary>
		/// Returns the end time of the event.
		/// </summary>
		internal System.DateTime EndTime
		{
			get
			{
				if ( this.allDayEvent is Appointment )
				{
					Appointment appointment = (Appointment)this.allDayEvent;

					// Widens all-day appointments to the end of the day, matching StartTime.
					if ( appointment.AllDayEvent )
						return UltraCalendarInfo.ForceLatestTimeOfDay( appointment.EndDateTime );

					return appointment.EndDateTime;
				}
				else if ( this.allDayEvent is Holiday )
				{
					Holiday holiday = (Holiday)this.allDayEvent;

					return UltraCalendarInfo.ForceLatestTimeOfDay( holiday.EndDate );
				}

				throw (new InvalidOperationException( SR.GetString("LE_InvalidOperationException_82") ));
			}
		}

		#endregion // EndTime
		#endregion // Public Properties
	}

	/// <summary>
	/// This class is used by AllDayEventManager to keep track of the all-day event area rows.
	/// </summary>
	internal class VisibleDayHelper
	{
		#region Public Variables
		#region Primitives

		internal bool[] RowsUsed = new bool[UltraDayView.MAX_ALL_DAY_EVENT_ROWS];

		#endregion // Primitives
		#endregion // Public Variables
	}
}
