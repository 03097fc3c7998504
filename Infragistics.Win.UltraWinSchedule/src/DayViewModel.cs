using System;
using System.Collections;
using System.Collections.Generic;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>One time slot of a day: a time of day and its length, with its own appearances.</summary>
	public class TimeSlot
	{
		private readonly int index;
		private readonly DateTime startTime, endTime;
		private AppearanceHolder workingHourAppearance, nonWorkingHourAppearance, selectedAppearance;

		internal TimeSlot( int index, DateTime startTime, DateTime endTime )
		{
			this.index = index;
			this.startTime = startTime;
			this.endTime = endTime;
		}

		/// <summary>The index of the slot in the day.</summary>
		public int Index { get { return this.index; } }

		/// <summary>The start (only the time of day counts).</summary>
		public DateTime StartTime { get { return this.startTime; } }

		/// <summary>The end (only the time of day counts; the last slot ends at 00:00).</summary>
		public DateTime EndTime { get { return this.endTime; } }

		/// <summary>The start of the slot on a date.</summary>
		public DateTime GetStartDateTimeOnDate( DateTime date )
		{
			return date.Date.AddTicks( this.startTime.TimeOfDay.Ticks );
		}

		/// <summary>The end of the slot on a date; the end of the last slot is midnight of the next day.</summary>
		public DateTime GetEndDateTimeOnDate( DateTime date )
		{
			DateTime end = date.Date.AddTicks( this.endTime.TimeOfDay.Ticks );
			return end <= this.GetStartDateTimeOnDate( date ) ? end.AddDays( 1 ) : end;
		}

		private static AppearanceBase Get( ref AppearanceHolder holder )
		{
			if ( holder == null ) holder = new AppearanceHolder();
			return holder.Appearance;
		}

		/// <summary>The appearance of the slot in working hours.</summary>
		public AppearanceBase WorkingHourAppearance { get { return Get( ref this.workingHourAppearance ); } }
		/// <summary>Whether a working hour appearance was created.</summary>
		public bool HasWorkingHourAppearance { get { return this.workingHourAppearance != null && this.workingHourAppearance.HasAppearance; } }
		/// <summary>The appearance of the slot outside working hours.</summary>
		public AppearanceBase NonWorkingHourAppearance { get { return Get( ref this.nonWorkingHourAppearance ); } }
		/// <summary>Whether a non-working hour appearance was created.</summary>
		public bool HasNonWorkingHourAppearance { get { return this.nonWorkingHourAppearance != null && this.nonWorkingHourAppearance.HasAppearance; } }
		/// <summary>The appearance of the slot when selected.</summary>
		public AppearanceBase SelectedAppearance { get { return Get( ref this.selectedAppearance ); } }
		/// <summary>Whether a selected appearance was created.</summary>
		public bool HasSelectedAppearance { get { return this.selectedAppearance != null && this.selectedAppearance.HasAppearance; } }
	}

	/// <summary>The time slots of a day, by the day view's interval.</summary>
	public class TimeSlotsCollection : IEnumerable
	{
		private readonly List<TimeSlot> slots = new List<TimeSlot>();
		private readonly int minutes;

		internal TimeSlotsCollection( TimeSlotInterval interval )
		{
			this.minutes = (int)interval;
			DateTime baseDate = new DateTime( 1, 1, 1 );
			for ( int i = 0; i * this.minutes < 24 * 60; i++ )
			{
				DateTime start = baseDate.AddMinutes( i * this.minutes );
				DateTime end = baseDate.AddMinutes( Math.Min( ( i + 1 ) * this.minutes, 24 * 60 ) );
				this.slots.Add( new TimeSlot( i, start, end.Day != 1 ? baseDate : end ) );
			}
		}

		/// <summary>The number of slots.</summary>
		public int Count { get { return this.slots.Count; } }

		/// <summary>Returns the slot at an index.</summary>
		public TimeSlot this[ int index ] { get { return this.slots[ index ]; } }

		/// <summary>Returns the index of the slot holding the time of day.</summary>
		public int GetTimeSlotFromTime( DateTime time )
		{
			return Math.Min( (int)( time.TimeOfDay.TotalMinutes / this.minutes ), this.slots.Count - 1 );
		}

		public IEnumerator GetEnumerator() { return this.slots.GetEnumerator(); }
	}

	/// <summary>The format of a time slot descriptor.</summary>
	public class TimeSlotDescriptorFormat
	{
		internal TimeSlotDescriptorFormat( string format ) { this.Format = format; }
		/// <summary>A sample text of the format, used to measure it.</summary>
		public string Format { get; private set; }
	}

	/// <summary>The formats of the time slot descriptors.</summary>
	public class TimeSlotDescriptorFormatsCollection
	{
		private readonly TimeSlotDescriptorFormat[] formats = { new TimeSlotDescriptorFormat( "99" ), new TimeSlotDescriptorFormat( "99" ) };

		/// <summary>Returns the format at an index.</summary>
		public TimeSlotDescriptorFormat this[ int index ] { get { return this.formats[ index ]; } }
	}

	/// <summary>A day shown by the day view.</summary>
	public class VisibleDay : ISelectableItem
	{
		internal VisibleDay( DateTime date ) { this.Date = date.Date; }
		/// <summary>The date.</summary>
		public DateTime Date { get; private set; }
	}

	/// <summary>The days shown by the day view (or the selected ones).</summary>
	public class VisibleDaysCollection : IEnumerable
	{
		/// <summary>The most days the day view shows.</summary>
		public static readonly int MAX_VISIBLE_DAYS = 14;

		private readonly UltraDayView dayView;
		private readonly List<VisibleDay> days = new List<VisibleDay>();

		internal VisibleDaysCollection( UltraDayView dayView ) { this.dayView = dayView; }

		/// <summary>The number of days.</summary>
		public int Count { get { return this.days.Count; } }

		/// <summary>Returns the day at an index.</summary>
		public VisibleDay this[ int index ] { get { return this.days[ index ]; } }

		/// <summary>Returns the day of a date, null when it is not in the collection.</summary>
		public VisibleDay this[ DateTime date ]
		{
			get
			{
				foreach ( VisibleDay d in this.days )
					if ( d.Date == date.Date )
						return d;
				return null;
			}
		}

		/// <summary>Returns the index of a day, -1 when absent.</summary>
		public int GetIndexOf( VisibleDay day ) { return this.days.IndexOf( day ); }

		/// <summary>Adds a date, kept in date order; returns its day.</summary>
		public VisibleDay Add( DateTime date )
		{
			VisibleDay existing = this[ date ];
			if ( existing != null ) return existing;
			if ( this.days.Count >= MAX_VISIBLE_DAYS ) throw new InvalidOperationException( "MAX_VISIBLE_DAYS" );
			VisibleDay day = new VisibleDay( date );
			int i = 0;
			while ( i < this.days.Count && this.days[ i ].Date < day.Date ) i++;
			this.days.Insert( i, day );
			this.dayView.OnVisibleDaysChanged( this );
			return day;
		}

		/// <summary>Removes a date.</summary>
		public void Remove( DateTime date )
		{
			VisibleDay d = this[ date ];
			if ( d == null ) return;
			this.days.Remove( d );
			this.dayView.OnVisibleDaysChanged( this );
		}

		/// <summary>Removes all days.</summary>
		public void Clear()
		{
			if ( this.days.Count == 0 ) return;
			this.days.Clear();
			this.dayView.OnVisibleDaysChanged( this );
		}

		public IEnumerator GetEnumerator() { return this.days.GetEnumerator(); }
	}

	/// <summary>The selected time slots, from the start of the first to the end of the last.</summary>
	public class SelectedTimeSlotRange
	{
		internal SelectedTimeSlotRange( DateTime start, DateTime end ) { this.StartDateTime = start; this.EndDateTime = end; }
		/// <summary>The start of the first selected slot.</summary>
		public DateTime StartDateTime { get; private set; }
		/// <summary>The end of the last selected slot.</summary>
		public DateTime EndDateTime { get; private set; }
	}

	/// <summary>A time slot as the item the mouse selects, or the slot a resize starts from.</summary>
	public class SelectableTimeSlot : ISelectableItem
	{
		public SelectableTimeSlot( UltraDayView dayView, DateTime start, DateTime end, SelectableTimeSlotType type, int overallPosition )
		{
			this.DayView = dayView;
			this.StartDateTime = start;
			this.EndDateTime = end;
			this.Type = type;
			this.OverallPosition = overallPosition;
		}
		internal UltraDayView DayView { get; private set; }
		/// <summary>The slot's start.</summary>
		public DateTime StartDateTime { get; private set; }
		/// <summary>The slot's end.</summary>
		public DateTime EndDateTime { get; private set; }
		/// <summary>What the slot is selected for.</summary>
		public SelectableTimeSlotType Type { get; private set; }
		/// <summary>The position of the slot counted over all visible days.</summary>
		public int OverallPosition { get; private set; }
	}

	/// <summary>Counts the events of a control in progress and keeps those that are disabled.</summary>
	public abstract class ScheduleEventManagerBase<TEventId>
	{
		private readonly Dictionary<TEventId, int> inProgress = new Dictionary<TEventId, int>();
		private readonly List<TEventId> disabled = new List<TEventId>();

		/// <summary>Whether the event is enabled.</summary>
		public bool IsEnabled( TEventId id ) { return !this.disabled.Contains( id ); }

		/// <summary>Enables or disables the event.</summary>
		public void SetEnabled( TEventId id, bool enabled )
		{
			this.disabled.Remove( id );
			if ( !enabled ) this.disabled.Add( id );
		}

		/// <summary>Whether the event is being raised.</summary>
		public bool InProgress( TEventId id ) { int n; return this.inProgress.TryGetValue( id, out n ) && n > 0; }

		internal bool CanFireEvent( TEventId id ) { return this.IsEnabled( id ); }
		internal void IncrementInProgress( TEventId id ) { int n; this.inProgress.TryGetValue( id, out n ); this.inProgress[ id ] = n + 1; }
		internal void DecrementInProgress( TEventId id ) { int n; this.inProgress.TryGetValue( id, out n ); this.inProgress[ id ] = Math.Max( 0, n - 1 ); }
	}

	/// <summary>The events of the day view in progress and those that are disabled.</summary>
	public class DayViewEventManager : ScheduleEventManagerBase<DayViewEventIds>
	{
		internal DayViewEventManager( UltraDayView dayView ) { }
	}
}
