using System;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinSchedule
{
	public delegate void CalendarInfoChangedEventHandler( object sender, CalendarInfoChangedEventArgs e );
	public delegate void CalendarLookChangedEventHandler( object sender, CalendarLookChangedEventArgs e );
	public delegate void AppointmentEventHandler( object sender, AppointmentEventArgs e );
	public delegate void CancelableAppointmentEventHandler( object sender, CancelableAppointmentEventArgs e );
	public delegate void BeforeSpinEventHandler( object sender, BeforeSpinEventArgs e );
	public delegate void AfterSpinEventHandler( object sender, AfterSpinEventArgs e );
	public delegate void ValidationErrorEventHandler( object sender, DateValidationErrorEventArgs e );
	public delegate void BeforeDisplayDayToolTipEventHandler( object sender, DayToolTipEventArgs e );
	public delegate void BeforeMonthScrollEventHandler( object sender, BeforeMonthScrollEventArgs e );
	public delegate void BeforeDisplayMonthPopupEventHandler( object sender, BeforeDisplayMonthPopupEventArgs e );
	public delegate void AfterDisplayMonthPopupEventHandler( object sender, AfterDisplayMonthPopupEventArgs e );

	/// <summary>Data of a change of the calendar info.</summary>
	public class CalendarInfoChangedEventArgs : EventArgs
	{
		public CalendarInfoChangedEventArgs( PropChangeInfo propChangeInfo ) { this.PropChangeInfo = propChangeInfo; }
		/// <summary>What changed.</summary>
		public PropChangeInfo PropChangeInfo { get; private set; }
	}

	/// <summary>Data of a change of the calendar look.</summary>
	public class CalendarLookChangedEventArgs : EventArgs
	{
		public CalendarLookChangedEventArgs( PropChangeInfo propChangeInfo ) { this.PropChangeInfo = propChangeInfo; }
		/// <summary>What changed.</summary>
		public PropChangeInfo PropChangeInfo { get; private set; }
	}

	/// <summary>Data of an event about an appointment.</summary>
	public class AppointmentEventArgs : EventArgs
	{
		public AppointmentEventArgs( Appointment appointment ) { this.Appointment = appointment; }
		/// <summary>The appointment.</summary>
		public Appointment Appointment { get; private set; }
	}

	/// <summary>Data of a cancelable event about an appointment.</summary>
	public class CancelableAppointmentEventArgs : CancelEventArgs
	{
		public CancelableAppointmentEventArgs( Appointment appointment ) { this.Appointment = appointment; }
		/// <summary>The appointment.</summary>
		public Appointment Appointment { get; private set; }
	}

	/// <summary>Data of the event raised before an appointment is edited in a month view.</summary>
	public class BeforeAppointmentEditEventArgs : CancelableAppointmentEventArgs
	{
		public BeforeAppointmentEditEventArgs( Control control, Appointment appointment ) : base( appointment ) { }
	}

	/// <summary>Data of the event raised after an appointment was edited in a month view.</summary>
	public class AfterAppointmentEditEventArgs : AppointmentEventArgs
	{
		public AfterAppointmentEditEventArgs( Control control, Appointment appointment, object oldValue ) : base( appointment ) { this.OldValue = oldValue; }
		/// <summary>The value before the edit.</summary>
		public object OldValue { get; private set; }
	}

	/// <summary>Data of the event raised before a note is edited.</summary>
	public class BeforeNoteEditEventArgs : CancelEventArgs
	{
		public BeforeNoteEditEventArgs( Control control, Note note ) { this.Note = note; }
		/// <summary>The note.</summary>
		public Note Note { get; private set; }
	}

	/// <summary>Data of the event raised after a note was edited.</summary>
	public class AfterNoteEditEventArgs : EventArgs
	{
		public AfterNoteEditEventArgs( Control control, Note note, object oldValue ) { this.Note = note; this.OldValue = oldValue; }
		/// <summary>The note.</summary>
		public Note Note { get; private set; }
		/// <summary>The value before the edit.</summary>
		public object OldValue { get; private set; }
	}

	/// <summary>Data of the event raised before the combo's value is spun.</summary>
	public class BeforeSpinEventArgs : CancelEventArgs
	{
		public BeforeSpinEventArgs( object currentValue, DateTime newValue, ScrollButton direction )
		{
			this.CurrentValue = currentValue;
			this.NewValue = newValue;
			this.Direction = direction;
		}
		/// <summary>The value before the spin.</summary>
		public object CurrentValue { get; private set; }
		/// <summary>The value the spin gives.</summary>
		public DateTime NewValue { get; private set; }
		/// <summary>The spin direction.</summary>
		public ScrollButton Direction { get; private set; }
	}

	/// <summary>Data of the event raised after the combo's value was spun.</summary>
	public class AfterSpinEventArgs : EventArgs
	{
		public AfterSpinEventArgs( ScrollButton direction ) { this.Direction = direction; }
		/// <summary>The spin direction.</summary>
		public ScrollButton Direction { get; private set; }
	}

	/// <summary>Data of the event raised when a date is refused.</summary>
	public class DateValidationErrorEventArgs : EventArgs
	{
		public DateValidationErrorEventArgs( object control, object previousValue, object newValue, DateValidationError errorType )
		{
			this.PreviousValue = previousValue;
			this.NewValue = newValue;
			this.ErrorType = errorType;
		}
		/// <summary>The value before.</summary>
		public object PreviousValue { get; private set; }
		/// <summary>The refused value; a handler may replace it by a valid one.</summary>
		public object NewValue { get; set; }
		/// <summary>Why the value was refused.</summary>
		public DateValidationError ErrorType { get; private set; }
	}

	/// <summary>Data of the event raised before a day's tool tip is shown.</summary>
	public class DayToolTipEventArgs : CancelEventArgs
	{
		public DayToolTipEventArgs( Day day, string toolTipText ) { this.Day = day; this.ToolTipText = toolTipText; }
		/// <summary>The day.</summary>
		public Day Day { get; private set; }
		/// <summary>The text to show.</summary>
		public string ToolTipText { get; set; }
	}

	/// <summary>Data of the event raised before the months scroll.</summary>
	public class BeforeMonthScrollEventArgs : CancelEventArgs
	{
		public BeforeMonthScrollEventArgs( int scrollCount ) { this.ScrollCount = scrollCount; }
		/// <summary>The number of months to scroll; negative scrolls back.</summary>
		public int ScrollCount { get; set; }
	}

	/// <summary>Data of the event raised before the month popup is shown.</summary>
	public class BeforeDisplayMonthPopupEventArgs : CancelEventArgs
	{
		public BeforeDisplayMonthPopupEventArgs( Month month ) { this.Month = month; }
		/// <summary>The month clicked.</summary>
		public Month Month { get; private set; }
	}

	/// <summary>Data of the event raised after the month popup was shown.</summary>
	public class AfterDisplayMonthPopupEventArgs : EventArgs
	{
		public AfterDisplayMonthPopupEventArgs( Month month ) { this.Month = month; }
		/// <summary>The month clicked.</summary>
		public Month Month { get; private set; }
	}
}
