using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// The schedule data shared by the schedule controls: appointments, holidays, the selected days, the active day,
	/// the range of selectable dates and the working hours of each day of the week.
	/// </summary>
	public class UltraCalendarInfo : Component
	{
		private DateTime minDate = new DateTime( 1900, 1, 1 );
		private DateTime maxDate = new DateTime( 2100, 12, 31 );
		private Day activeDay;
		private CalendarSelectType selectTypeDay = CalendarSelectType.Extended;
		private System.DayOfWeek firstDayOfWeek = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
		private readonly Dictionary<DateTime, Day> days = new Dictionary<DateTime, Day>();
		private readonly Dictionary<int, Month> months = new Dictionary<int, Month>();
		private SelectedDateRanges selectedDateRanges;
		private AppointmentsCollection appointments;
		private SelectedAppointmentsCollection selectedAppointments;
		private HolidaysCollection holidays;
		private DaysOfWeekCollection daysOfWeek;

		/// <summary>Occurs when a property of the calendar info or of one of its objects changes.</summary>
		public event CalendarInfoChangedEventHandler CalendarInfoChanged;

		/// <summary>The earliest date that may be selected.</summary>
		public DateTime MinDate
		{
			get { return this.minDate; }
			set
			{
				if ( value.Date == this.minDate ) return;
				if ( value.Date > this.maxDate ) throw new ArgumentOutOfRangeException( "MinDate" );
				this.minDate = value.Date;
				this.NotifyPropChange( PropertyIds.MinDate );
			}
		}

		/// <summary>The latest date that may be selected.</summary>
		public DateTime MaxDate
		{
			get { return this.maxDate; }
			set
			{
				if ( value.Date == this.maxDate ) return;
				if ( value.Date < this.minDate ) throw new ArgumentOutOfRangeException( "MaxDate" );
				this.maxDate = value.Date;
				this.NotifyPropChange( PropertyIds.MaxDate );
			}
		}

		/// <summary>The day that has the input focus in the calendars; null when none.</summary>
		[Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public Day ActiveDay
		{
			get { return this.activeDay; }
			set
			{
				if ( value == this.activeDay ) return;
				this.activeDay = value;
				this.NotifyPropChange( PropertyIds.ActiveDay );
			}
		}

		/// <summary>How days may be selected.</summary>
		public CalendarSelectType SelectTypeDay
		{
			get { return this.selectTypeDay; }
			set { if ( value != this.selectTypeDay ) { this.selectTypeDay = value; this.NotifyPropChange( PropertyIds.SelectTypeDay ); } }
		}

		/// <summary>The day that starts a week.</summary>
		public System.DayOfWeek FirstDayOfWeek
		{
			get { return this.firstDayOfWeek; }
			set { if ( value != this.firstDayOfWeek ) { this.firstDayOfWeek = value; this.NotifyPropChange( PropertyIds.FirstDayOfWeek ); } }
		}

		/// <summary>The selected days.</summary>
		[Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public SelectedDateRanges SelectedDateRanges
		{
			get { if ( this.selectedDateRanges == null ) this.selectedDateRanges = new SelectedDateRanges( this ); return this.selectedDateRanges; }
		}

		/// <summary>The appointments.</summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public AppointmentsCollection Appointments
		{
			get { if ( this.appointments == null ) this.appointments = new AppointmentsCollection( this ); return this.appointments; }
		}

		/// <summary>The selected appointments.</summary>
		[Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public SelectedAppointmentsCollection SelectedAppointments
		{
			get { if ( this.selectedAppointments == null ) this.selectedAppointments = new SelectedAppointmentsCollection( this ); return this.selectedAppointments; }
		}

		/// <summary>The holidays.</summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public HolidaysCollection Holidays
		{
			get { if ( this.holidays == null ) this.holidays = new HolidaysCollection( this ); return this.holidays; }
		}

		/// <summary>The days of the week with their working hours.</summary>
		public DaysOfWeekCollection DaysOfWeek
		{
			get { if ( this.daysOfWeek == null ) this.daysOfWeek = new DaysOfWeekCollection( this ); return this.daysOfWeek; }
		}

		/// <summary>Returns the Day object of a date; creates it when <paramref name="create"/> is true, else returns null for a date not yet used.</summary>
		public Day GetDay( DateTime date, bool create )
		{
			date = date.Date;
			Day day;
			if ( !this.days.TryGetValue( date, out day ) && create )
			{
				day = new Day( this, date );
				this.days.Add( date, day );
			}
			return day;
		}

		internal Month GetMonth( int year, int month )
		{
			int key = year * 12 + month;
			Month m;
			if ( !this.months.TryGetValue( key, out m ) )
			{
				m = new Month( year, month );
				this.months.Add( key, m );
			}
			return m;
		}

		/// <summary>Returns true when the date lies between MinDate and MaxDate and falls on an enabled day of the week.</summary>
		public bool IsDateSelectable( DateTime date )
		{
			date = date.Date;
			if ( date < this.minDate || date > this.maxDate )
				return false;
			return this.DaysOfWeek[ date.DayOfWeek ].Enabled;
		}

		/// <summary>Finds the selectable date nearest to <paramref name="date"/> in the given direction, within MinDate and MaxDate.</summary>
		public bool GetClosestSelectableDate( DateTime date, ClosestDayToReturn direction, ref DateTime closestDate )
		{
			int step = direction == ClosestDayToReturn.OnOrAfter ? 1 : -1;
			DateTime d = date.Date;
			if ( d < this.minDate ) d = this.minDate;
			if ( d > this.maxDate ) d = this.maxDate;
			for ( int i = 0; i < 7 && d >= this.minDate && d <= this.maxDate; i++ )
			{
				if ( this.IsDateSelectable( d ) )
				{
					closestDate = d;
					return true;
				}
				if ( ( step > 0 && d == DateTime.MaxValue.Date ) || ( step < 0 && d == DateTime.MinValue.Date ) )
					break;
				d = d.AddDays( step );
			}
			return false;
		}

		/// <summary>Returns the date at 00:00:00.</summary>
		public static DateTime ForceEarliestTimeOfDay( DateTime date )
		{
			return date.Date;
		}

		/// <summary>Returns the date at 23:59:59.</summary>
		public static DateTime ForceLatestTimeOfDay( DateTime date )
		{
			return date.Date.AddDays( 1 ).AddSeconds( -1 );
		}

		/// <summary>Returns the appointments that overlap the range.</summary>
		public AppointmentsSubsetCollection GetAppointmentsInRange( DateTime start, DateTime end )
		{
			AppointmentsSubsetCollection subset = new AppointmentsSubsetCollection();
			foreach ( Appointment appt in this.Appointments )
			{
				DateTime apptStart = appt.AllDayEvent ? appt.StartDateTime.Date : appt.StartDateTime;
				DateTime apptEnd = appt.AllDayEvent ? ForceLatestTimeOfDay( appt.EndDateTime ) : appt.EndDateTime;
				// An appointment ending exactly at the range start does not overlap it.
				if ( apptStart <= end && ( apptEnd > start || ( apptEnd == start && apptStart == apptEnd ) ) )
					subset.Add( appt );
			}
			return subset;
		}

		/// <summary>Returns the holidays that overlap the range.</summary>
		public HolidaysSubsetCollection GetHolidaysInRange( DateTime start, DateTime end )
		{
			HolidaysSubsetCollection subset = new HolidaysSubsetCollection();
			foreach ( Holiday h in this.Holidays )
				if ( h.StartDate.Date <= end && ForceLatestTimeOfDay( h.EndDate ) >= start )
					subset.Add( h );
			return subset;
		}

		/// <summary>Shows the appointment dialog for an appointment: its subject and times can be edited there.</summary>
		public void DisplayAppointmentDialog( Appointment appointment )
		{
			using ( AppointmentDialog dialog = new AppointmentDialog( appointment ) )
			{
				if ( dialog.ShowDialog() == DialogResult.OK && !this.Appointments.Contains( appointment ) )
					this.Appointments.Add( appointment );
			}
		}

		internal void NotifyPropChange( PropertyIds propId )
		{
			this.NotifyPropChange( this, propId, null );
		}

		internal void NotifyPropChange( object source, PropertyIds propId, PropChangeInfo trigger )
		{
			CalendarInfoChangedEventHandler handler = this.CalendarInfoChanged;
			if ( handler != null )
				handler( this, new CalendarInfoChangedEventArgs( new PropChangeInfo( source, propId, trigger ) ) );
		}
	}

	/// <summary>A small dialog that edits an appointment's subject, start and end.</summary>
	internal class AppointmentDialog : Form
	{
		private readonly Appointment appointment;
		private readonly TextBox subject = new TextBox();
		private readonly DateTimePicker start = new DateTimePicker(), end = new DateTimePicker();

		internal AppointmentDialog( Appointment appointment )
		{
			this.appointment = appointment;
			this.Text = "Appointment";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.ClientSize = new Size( 300, 130 );
			this.subject.SetBounds( 10, 10, 280, 20 );
			this.subject.Text = appointment.Subject;
			foreach ( DateTimePicker p in new DateTimePicker[] { this.start, this.end } )
			{
				p.Format = DateTimePickerFormat.Custom;
				p.CustomFormat = "g";
			}
			this.start.SetBounds( 10, 40, 280, 20 );
			this.start.Value = appointment.StartDateTime;
			this.end.SetBounds( 10, 70, 280, 20 );
			this.end.Value = appointment.EndDateTime;
			Button ok = new Button(); ok.Text = "OK"; ok.DialogResult = DialogResult.OK; ok.SetBounds( 130, 100, 75, 23 );
			Button cancel = new Button(); cancel.Text = "Cancel"; cancel.DialogResult = DialogResult.Cancel; cancel.SetBounds( 215, 100, 75, 23 );
			this.Controls.AddRange( new Control[] { this.subject, this.start, this.end, ok, cancel } );
			this.AcceptButton = ok;
			this.CancelButton = cancel;
		}

		protected override void OnClosing( CancelEventArgs e )
		{
			if ( this.DialogResult == DialogResult.OK )
			{
				if ( this.end.Value < this.start.Value ) { e.Cancel = true; return; }
				this.appointment.Subject = this.subject.Text;
				this.appointment.SetDates( this.start.Value, this.end.Value );
			}
			base.OnClosing( e );
		}
	}

	/// <summary>One calendar day.</summary>
	public class Day
	{
		private readonly UltraCalendarInfo info;
		private readonly DateTime date;

		internal Day( UltraCalendarInfo info, DateTime date ) { this.info = info; this.date = date.Date; }

		/// <summary>The date of the day.</summary>
		public DateTime Date { get { return this.date; } }

		/// <summary>The month the day belongs to.</summary>
		public Month Month { get { return this.info.GetMonth( this.date.Year, this.date.Month ); } }

		/// <summary>The calendar info that owns the day.</summary>
		public UltraCalendarInfo CalendarInfo { get { return this.info; } }

		/// <summary>Whether the day may be selected.</summary>
		public bool Selectable { get { return this.info.IsDateSelectable( this.date ); } }

		/// <summary>Whether the day is selected.</summary>
		public bool Selected { get { return this.info.SelectedDateRanges.Contains( this.date ); } }

		public override string ToString() { return this.date.ToShortDateString(); }
	}

	/// <summary>One calendar month.</summary>
	public class Month
	{
		private readonly int year, month;

		internal Month( int year, int month ) { this.year = year; this.month = month; }

		/// <summary>The year of the month.</summary>
		public int Year { get { return this.year; } }

		/// <summary>The month number, 1 to 12.</summary>
		public int MonthNumber { get { return this.month; } }

		/// <summary>The number of days in the month.</summary>
		public int DaysInMonth { get { return DateTime.DaysInMonth( this.year, this.month ); } }

		/// <summary>The first day of the month.</summary>
		public DateTime FirstDate { get { return new DateTime( this.year, this.month, 1 ); } }

		/// <summary>The element that shows the month, when it is shown.</summary>
		public UIElement UIElement { get; internal set; }
	}

	/// <summary>A week (a source of property change notifications).</summary>
	public class Week { }
	/// <summary>A year (a source of property change notifications).</summary>
	public class Year { }
	/// <summary>A month of the year (a source of property change notifications).</summary>
	public class MonthOfYear { }
	/// <summary>A week of the year (a source of property change notifications).</summary>
	public class WeekOfYear { }
	/// <summary>A day of the year (a source of property change notifications).</summary>
	public class DayOfYear { }
	/// <summary>A day of the month (a source of property change notifications).</summary>
	public class DayOfMonth { }

	/// <summary>A day of the week with its working hours.</summary>
	public class DayOfWeek
	{
		private readonly UltraCalendarInfo info;
		private readonly System.DayOfWeek day;
		private bool isWorkDay, enabled = true;
		private DateTime workDayStartTime = new DateTime( 1, 1, 1, 8, 0, 0 ), workDayEndTime = new DateTime( 1, 1, 1, 17, 0, 0 );

		internal DayOfWeek( UltraCalendarInfo info, System.DayOfWeek day )
		{
			this.info = info;
			this.day = day;
			this.isWorkDay = day != System.DayOfWeek.Saturday && day != System.DayOfWeek.Sunday;
		}

		/// <summary>The day of the week.</summary>
		public System.DayOfWeek DayOfTheWeek { get { return this.day; } }

		/// <summary>Whether the day is a working day.</summary>
		public bool IsWorkDay
		{
			get { return this.isWorkDay; }
			set { if ( value != this.isWorkDay ) { this.isWorkDay = value; this.info.NotifyPropChange( this, PropertyIds.IsWorkDay, null ); } }
		}

		/// <summary>Whether days on this day of the week may be selected.</summary>
		public bool Enabled
		{
			get { return this.enabled; }
			set { if ( value != this.enabled ) { this.enabled = value; this.info.NotifyPropChange( this, PropertyIds.Enabled, null ); } }
		}

		/// <summary>The start of the working hours (only the time is used).</summary>
		public DateTime WorkDayStartTime
		{
			get { return this.workDayStartTime; }
			set { this.workDayStartTime = new DateTime( 1, 1, 1, value.Hour, value.Minute, 0 ); this.info.NotifyPropChange( this, PropertyIds.WorkDayStartTime, null ); }
		}

		/// <summary>The end of the working hours (only the time is used).</summary>
		public DateTime WorkDayEndTime
		{
			get { return this.workDayEndTime; }
			set { this.workDayEndTime = new DateTime( 1, 1, 1, value.Hour, value.Minute, 0 ); this.info.NotifyPropChange( this, PropertyIds.WorkDayEndTime, null ); }
		}
	}

	/// <summary>The seven days of the week.</summary>
	public class DaysOfWeekCollection : IEnumerable
	{
		private readonly DayOfWeek[] days = new DayOfWeek[ 7 ];

		internal DaysOfWeekCollection( UltraCalendarInfo info )
		{
			for ( int i = 0; i < 7; i++ )
				this.days[ i ] = new DayOfWeek( info, (System.DayOfWeek)i );
		}

		/// <summary>Returns the object of a day of the week.</summary>
		public DayOfWeek this[ System.DayOfWeek day ] { get { return this.days[ (int)day ]; } }

		public IEnumerator GetEnumerator() { return this.days.GetEnumerator(); }
	}

	/// <summary>A list of days.</summary>
	public class CalendarDayCollection : IEnumerable
	{
		private readonly List<Day> days = new List<Day>();

		internal void Add( Day day ) { this.days.Add( day ); }

		/// <summary>The number of days.</summary>
		public int Count { get { return this.days.Count; } }

		/// <summary>Returns the day at an index.</summary>
		public Day this[ int index ] { get { return this.days[ index ]; } }

		public IEnumerator GetEnumerator() { return this.days.GetEnumerator(); }
	}

	/// <summary>A range of consecutive selected days.</summary>
	public class DateRange
	{
		private readonly UltraCalendarInfo info;
		private readonly DateTime startDate, endDate;

		internal DateRange( UltraCalendarInfo info, DateTime start, DateTime end )
		{
			this.info = info;
			this.startDate = start.Date <= end.Date ? start.Date : end.Date;
			this.endDate = start.Date <= end.Date ? end.Date : start.Date;
		}

		/// <summary>The first day of the range.</summary>
		public DateTime StartDate { get { return this.startDate; } }

		/// <summary>The last day of the range.</summary>
		public DateTime EndDate { get { return this.endDate; } }

		/// <summary>The selectable days of the range.</summary>
		public CalendarDayCollection Days
		{
			get
			{
				CalendarDayCollection days = new CalendarDayCollection();
				for ( DateTime d = this.startDate; d <= this.endDate; d = d.AddDays( 1 ) )
				{
					if ( this.info.IsDateSelectable( d ) )
						days.Add( this.info.GetDay( d, true ) );
					if ( d == DateTime.MaxValue.Date ) break;
				}
				return days;
			}
		}
	}

	/// <summary>The selected days of a calendar info, as ranges kept in date order.</summary>
	public class SelectedDateRanges : IEnumerable
	{
		private readonly UltraCalendarInfo info;
		private readonly List<DateRange> ranges = new List<DateRange>();

		internal SelectedDateRanges( UltraCalendarInfo info ) { this.info = info; }

		/// <summary>The number of ranges.</summary>
		public int Count { get { return this.ranges.Count; } }

		/// <summary>Returns the range at an index.</summary>
		public DateRange this[ int index ] { get { return this.ranges[ index ]; } }

		/// <summary>The number of selectable days in all ranges.</summary>
		public int SelectedDaysCount
		{
			get
			{
				int count = 0;
				foreach ( DateRange r in this.ranges )
					count += r.Days.Count;
				return count;
			}
		}

		internal bool Contains( DateTime date )
		{
			foreach ( DateRange r in this.ranges )
				if ( date.Date >= r.StartDate && date.Date <= r.EndDate )
					return true;
			return false;
		}

		/// <summary>Clears the selection.</summary>
		public void Clear()
		{
			if ( this.ranges.Count == 0 ) return;
			this.ranges.Clear();
			this.info.NotifyPropChange( this, PropertyIds.SelectedDays, null );
		}

		/// <summary>Adds one day to the selection.</summary>
		public void Add( DateTime date )
		{
			this.Add( date, date );
		}

		/// <summary>Adds a range of days to the selection.</summary>
		public void Add( DateTime start, DateTime end )
		{
			this.AddRange( new DateRange( this.info, start, end ) );
			this.info.NotifyPropChange( this, PropertyIds.SelectedDays, null );
		}

		private void AddRange( DateRange range )
		{
			// Merge with the ranges it overlaps or touches, so the ranges stay disjoint and ordered.
			DateTime start = range.StartDate, end = range.EndDate;
			for ( int i = this.ranges.Count - 1; i >= 0; i-- )
			{
				DateRange r = this.ranges[ i ];
				if ( r.StartDate <= end.AddDays( 1 ) && r.EndDate.AddDays( 1 ) >= start )
				{
					if ( r.StartDate < start ) start = r.StartDate;
					if ( r.EndDate > end ) end = r.EndDate;
					this.ranges.RemoveAt( i );
				}
			}
			int index = 0;
			while ( index < this.ranges.Count && this.ranges[ index ].StartDate < start )
				index++;
			this.ranges.Insert( index, new DateRange( this.info, start, end ) );
		}

		/// <summary>Returns a copy of the selection.</summary>
		public SelectedDateRanges CreateSnapShot()
		{
			SelectedDateRanges copy = new SelectedDateRanges( this.info );
			copy.ranges.AddRange( this.ranges );
			return copy;
		}

		/// <summary>
		/// Replaces the selection by the ranges of <paramref name="baseSelection"/> (none when null) plus the days from
		/// <paramref name="start"/> to <paramref name="end"/>; <paramref name="selectionChanged"/> tells whether the selection changed.
		/// </summary>
		public void ApplySelectionChange( SelectedDateRanges baseSelection, DateTime start, DateTime end, bool select, bool clearFirst, ref bool selectionChanged )
		{
			List<DateRange> old = new List<DateRange>( this.ranges );
			this.ranges.Clear();
			if ( baseSelection != null )
				foreach ( DateRange r in baseSelection.ranges )
					this.AddRange( r );
			else if ( !clearFirst )
				foreach ( DateRange r in old )
					this.AddRange( r );
			if ( select )
				this.AddRange( new DateRange( this.info, start, end ) );

			selectionChanged = old.Count != this.ranges.Count;
			for ( int i = 0; !selectionChanged && i < old.Count; i++ )
				selectionChanged = old[ i ].StartDate != this.ranges[ i ].StartDate || old[ i ].EndDate != this.ranges[ i ].EndDate;
			if ( selectionChanged )
				this.info.NotifyPropChange( this, PropertyIds.SelectedDays, null );
		}

		public IEnumerator GetEnumerator() { return this.ranges.GetEnumerator(); }
	}

	/// <summary>An appointment: a subject over a span of time.</summary>
	public class Appointment : ISelectableItem
	{
		private static Image defaultTypeImage;
		private UltraCalendarInfo info;
		private DateTime startDateTime, endDateTime;
		private string subject = string.Empty;
		private bool allDayEvent, locked, visible = true;
		private Color barColor = Color.Blue;

		internal string calendarDescription, calendarLocation;
		internal Image calendarTypeImage, calendarRecurringImage, calendarAlarmImage, calendarDetailsImage, calendarPrivateImage;
		internal bool useHashedBar;

		/// <summary>Creates an appointment from <paramref name="startDateTime"/> to <paramref name="endDateTime"/>.</summary>
		public Appointment( DateTime startDateTime, DateTime endDateTime )
		{
			if ( endDateTime < startDateTime ) throw new ArgumentException( "endDateTime" );
			this.startDateTime = startDateTime;
			this.endDateTime = endDateTime;
			if ( defaultTypeImage == null )
			{
				// The type image is a small blank bitmap: it reserves the image column of the appointment element.
				Bitmap bmp = new Bitmap( 1, 1 );
				bmp.SetPixel( 0, 0, Color.Transparent );
				defaultTypeImage = bmp;
			}
			this.calendarTypeImage = defaultTypeImage;
		}

		internal UltraCalendarInfo CalendarInfo { get { return this.info; } set { this.info = value; } }

		/// <summary>The subject.</summary>
		public string Subject
		{
			get { return this.subject; }
			set { value = value ?? string.Empty; if ( value != this.subject ) { this.subject = value; this.Notify( PropertyIds.Subject ); } }
		}

		/// <summary>The start.</summary>
		public DateTime StartDateTime
		{
			get { return this.startDateTime; }
			set
			{
				if ( value == this.startDateTime ) return;
				// Moving the start keeps the duration.
				this.endDateTime = value + ( this.endDateTime - this.startDateTime );
				this.startDateTime = value;
				this.Notify( PropertyIds.StartDateTime );
			}
		}

		/// <summary>The end; not before the start.</summary>
		public DateTime EndDateTime
		{
			get { return this.endDateTime; }
			set
			{
				if ( value == this.endDateTime ) return;
				if ( value < this.startDateTime ) throw new ArgumentOutOfRangeException( "EndDateTime" );
				this.endDateTime = value;
				this.Notify( PropertyIds.EndDateTime );
			}
		}

		internal void SetDates( DateTime start, DateTime end )
		{
			this.startDateTime = start;
			this.endDateTime = end < start ? start : end;
			this.Notify( PropertyIds.StartDateTime );
		}

		/// <summary>Whether the appointment takes whole days.</summary>
		public bool AllDayEvent
		{
			get { return this.allDayEvent; }
			set { if ( value != this.allDayEvent ) { this.allDayEvent = value; this.Notify( PropertyIds.AllDayEvent ); } }
		}

		/// <summary>Whether the appointment may not be moved, resized or edited.</summary>
		public bool Locked { get { return this.locked; } set { this.locked = value; } }

		/// <summary>Whether the appointment is shown.</summary>
		public bool Visible
		{
			get { return this.visible; }
			set { if ( value != this.visible ) { this.visible = value; this.Notify( PropertyIds.Visible ); } }
		}

		/// <summary>The color of the bar at the appointment's left edge.</summary>
		public Color BarColor
		{
			get { return this.barColor; }
			set { this.barColor = value; this.Notify( PropertyIds.AppointmentAppearance ); }
		}

		/// <summary>A description shown before the subject.</summary>
		public string Description { get { return this.calendarDescription; } set { this.calendarDescription = value; this.Notify( PropertyIds.Subject ); } }

		/// <summary>The location shown after the subject.</summary>
		public string Location { get { return this.calendarLocation; } set { this.calendarLocation = value; this.Notify( PropertyIds.Subject ); } }

		private void Notify( PropertyIds id )
		{
			if ( this.info != null )
				this.info.NotifyPropChange( this, id, null );
		}

		internal void OnMouseUp( UIElement element, MouseEventArgs e )
		{
			UltraDayView dayView = element.Control as UltraDayView;
			if ( dayView != null )
				dayView.OnAppointmentMouseUp( this, element, e );
		}

		public override string ToString() { return this.subject; }
	}

	/// <summary>The appointments of a calendar info.</summary>
	public class AppointmentsCollection : IEnumerable
	{
		private readonly UltraCalendarInfo info;
		private readonly List<Appointment> list = new List<Appointment>();

		internal AppointmentsCollection( UltraCalendarInfo info ) { this.info = info; }

		/// <summary>The number of appointments.</summary>
		public int Count { get { return this.list.Count; } }

		/// <summary>Returns the appointment at an index.</summary>
		public Appointment this[ int index ] { get { return this.list[ index ]; } }

		/// <summary>Adds an appointment.</summary>
		public Appointment Add( Appointment appointment )
		{
			appointment.CalendarInfo = this.info;
			this.list.Add( appointment );
			this.info.NotifyPropChange( this, PropertyIds.Appointments, null );
			return appointment;
		}

		/// <summary>Adds an appointment from <paramref name="start"/> to <paramref name="end"/> with a subject.</summary>
		public Appointment Add( DateTime start, DateTime end, string subject )
		{
			Appointment a = new Appointment( start, end );
			a.Subject = subject;
			return this.Add( a );
		}

		/// <summary>Removes an appointment.</summary>
		public void Remove( Appointment appointment )
		{
			if ( !this.list.Remove( appointment ) ) return;
			this.info.SelectedAppointments.Remove( appointment );
			appointment.CalendarInfo = null;
			this.info.NotifyPropChange( this, PropertyIds.Appointments, null );
		}

		/// <summary>Whether the appointment is in the collection.</summary>
		public bool Contains( Appointment appointment ) { return this.list.Contains( appointment ); }

		public IEnumerator GetEnumerator() { return this.list.GetEnumerator(); }
	}

	/// <summary>The selected appointments.</summary>
	public class SelectedAppointmentsCollection : IEnumerable
	{
		private readonly UltraCalendarInfo info;
		private readonly List<Appointment> list = new List<Appointment>();

		internal SelectedAppointmentsCollection( UltraCalendarInfo info ) { this.info = info; }

		/// <summary>The number of selected appointments.</summary>
		public int Count { get { return this.list.Count; } }

		/// <summary>Returns the selected appointment at an index.</summary>
		public Appointment this[ int index ] { get { return this.list[ index ]; } }

		/// <summary>Whether the appointment is selected.</summary>
		public bool Exists( Appointment appointment ) { return this.list.Contains( appointment ); }

		/// <summary>Selects an appointment.</summary>
		public void Add( Appointment appointment )
		{
			if ( this.list.Contains( appointment ) ) return;
			this.list.Add( appointment );
			this.info.NotifyPropChange( this, PropertyIds.Appointments, null );
		}

		/// <summary>Unselects an appointment.</summary>
		public void Remove( Appointment appointment )
		{
			if ( this.list.Remove( appointment ) )
				this.info.NotifyPropChange( this, PropertyIds.Appointments, null );
		}

		/// <summary>Unselects all appointments.</summary>
		public void Clear()
		{
			if ( this.list.Count == 0 ) return;
			this.list.Clear();
			this.info.NotifyPropChange( this, PropertyIds.Appointments, null );
		}

		public IEnumerator GetEnumerator() { return this.list.ToArray().GetEnumerator(); }
	}

	/// <summary>The appointments found in a range of time.</summary>
	public class AppointmentsSubsetCollection : IEnumerable, IDisposable
	{
		private readonly List<Appointment> list = new List<Appointment>();

		internal void Add( Appointment appointment ) { this.list.Add( appointment ); }

		/// <summary>The number of appointments.</summary>
		public int Count { get { return this.list.Count; } }

		/// <summary>Returns the appointment at an index.</summary>
		public Appointment this[ int index ] { get { return this.list[ index ]; } }

		/// <summary>Whether the appointment is in the subset.</summary>
		public bool Exists( Appointment appointment ) { return this.list.Contains( appointment ); }

		public void Dispose() { this.list.Clear(); }

		public IEnumerator GetEnumerator() { return this.list.GetEnumerator(); }
	}

	/// <summary>A holiday over one or more days.</summary>
	public class Holiday
	{
		private DateTime startDate, endDate;

		/// <summary>Creates a holiday from <paramref name="startDate"/> to <paramref name="endDate"/>.</summary>
		public Holiday( DateTime startDate, DateTime endDate, string subject )
		{
			this.startDate = startDate.Date;
			this.endDate = endDate.Date < startDate.Date ? startDate.Date : endDate.Date;
			this.Subject = subject;
		}

		/// <summary>The first day.</summary>
		public DateTime StartDate { get { return this.startDate; } }

		/// <summary>The last day.</summary>
		public DateTime EndDate { get { return this.endDate; } }

		/// <summary>The subject.</summary>
		public string Subject { get; set; }

		public override string ToString() { return this.Subject; }
	}

	/// <summary>The holidays of a calendar info.</summary>
	public class HolidaysCollection : IEnumerable
	{
		private readonly UltraCalendarInfo info;
		private readonly List<Holiday> list = new List<Holiday>();

		internal HolidaysCollection( UltraCalendarInfo info ) { this.info = info; }

		/// <summary>The number of holidays.</summary>
		public int Count { get { return this.list.Count; } }

		/// <summary>Adds a holiday.</summary>
		public Holiday Add( Holiday holiday )
		{
			this.list.Add( holiday );
			this.info.NotifyPropChange( this, PropertyIds.Holidays, null );
			return holiday;
		}

		public IEnumerator GetEnumerator() { return this.list.GetEnumerator(); }
	}

	/// <summary>The holidays found in a range of time.</summary>
	public class HolidaysSubsetCollection : IEnumerable, IDisposable
	{
		private readonly List<Holiday> list = new List<Holiday>();

		internal void Add( Holiday holiday ) { this.list.Add( holiday ); }

		/// <summary>The number of holidays.</summary>
		public int Count { get { return this.list.Count; } }

		public void Dispose() { this.list.Clear(); }

		public IEnumerator GetEnumerator() { return this.list.GetEnumerator(); }
	}

	/// <summary>A note on a day.</summary>
	public class Note : ISelectableItem
	{
		/// <summary>The text of the note.</summary>
		public string Description { get; set; }
	}

	/// <summary>The shared appearance settings of the schedule controls.</summary>
	public class UltraCalendarLook : Component
	{
		/// <summary>Occurs when a property of the look changes.</summary>
		public event CalendarLookChangedEventHandler CalendarLookChanged;

		/// <summary>Whether a day with activity has its own appearance.</summary>
		public bool HasDayWithActivityAppearance { get { return false; } }

		internal void NotifyPropChange( PropertyIds id )
		{
			CalendarLookChangedEventHandler handler = this.CalendarLookChanged;
			if ( handler != null )
				handler( this, new CalendarLookChangedEventArgs( new PropChangeInfo( this, id, null ) ) );
		}
	}
}
