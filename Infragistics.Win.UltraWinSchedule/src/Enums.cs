using System;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// Identifies the property that changed in a property change notification of the schedule controls and components.
	/// </summary>
	public enum PropertyIds
	{
		ActiveDay, AllDayEventAppearance, AllDayEventAreaAppearance, AllowNull, AlternateMonthAppearance, AlternateMonthDayAppearance,
		AlternateMonthHeaderAppearance, Appearance, Appearances, AppointmentAppearance, Appointments, AutoAppointmentDialog, AutoCloseUp,
		AutoSelect, AutoSelectionUpdate, AutoSize, BorderStyle, BorderStyleDropDown, CalendarInfoStreamer, CalendarLookStreamer, Date,
		DateButton, DateButtonAction, DateButtonAppearance, DateButtonAreaAppearance, DateButtonAreaVisible, DateButtonType,
		DateSelectionType, DateTimeFormatInfo, DaysOfMonth, DaysOfWeek, DaysOfYear, DropDownAlignRight, DropDownAppearance, DroppedDown,
		EditAppearance, Enabled, FirstDayOfWeek, FirstVisibleTimeSlot, Format, HeaderAppearance, HideTimeSlotDescriptorArea,
		HolidayAppearance, Holidays, IdleTimeBarColor, LongDescription, MaxDate, MinDate, MinimumVisibleTimeSlots, MonthHeaderAppearance,
		MonthPopupAppearance, MonthsOfYear, MonthsOfYearLook, NonAutoSizeHeight, NonWorkingHourTimeSlotAppearance, NoteAppearance, Notes,
		NullDateLabel, ReadOnly, ScrollButtonAppearance, ScrollbarVisible, SelectTypeDay, SelectedAppointmentAppearance, SelectedDays,
		SelectedHolidayAppearance, SelectedNoteAppearance, SelectedTimeSlotAppearance, SelectedVisibleDayAppearance, ShortDescription,
		SpinButtonIncrement, SpinButtonIncrementValue, SpinButtonsVisible, Text, TextPadding, TimeSlots, TodayAppearance, ToolTip,
		TrailingDayAppearance, UseEditContextMenu, Value, Visible, VisibleDays, WeekRule, WeeksOfYear, WorkingHourTimeSlotAppearance,
		YearLook, Subject, StartDateTime, EndDateTime, AllDayEvent, TimeSlotInterval, WorkDayStartTime, WorkDayEndTime, IsWorkDay
	}

	/// <summary>The states of an UltraDayView that its key action mappings test.</summary>
	[Flags]
	public enum UltraDayViewState : long
	{
		None = 0, AppointmentInEdit = 1, SelectingTimeSlots = 2, DraggingAppointments = 4, TimeSlotSelected = 8,
		VisibleDaySelected = 16, ResizingAppointment = 32, AppointmentsSelected = 64
	}

	/// <summary>The actions an UltraDayView performs for its key action mappings.</summary>
	public enum UltraDayViewAction
	{
		SelectNextAppointment, SameTimeSlotNextDay, SameTimeSlotPreviousDay, PreviousTimeSlot, NextTimeSlot, FirstWorkingHourTimeSlot,
		LastWorkingHourTimeSlot, PageUp, PageDown, NextVisibleDay, PreviousVisibleDay, DeleteSelectedAppointments,
		EndCurrentEditSaveChanges, EndCurrentEditDiscardChanges, EnterEditMode
	}

	/// <summary>Identifies the events of the UltraDayView.</summary>
	public enum DayViewEventIds { BeforeAppointmentEdited, AfterAppointmentEdited }

	/// <summary>The length of a time slot, in minutes.</summary>
	public enum TimeSlotInterval { FiveMinutes = 5, SixMinutes = 6, TenMinutes = 10, FifteenMinutes = 15, TwentyMinutes = 20, ThirtyMinutes = 30, SixtyMinutes = 60 }

	/// <summary>What a SelectableTimeSlot is selected for.</summary>
	public enum SelectableTimeSlotType { TimeSlotSelection, AppointmentResizing }

	/// <summary>The reason a date was refused.</summary>
	public enum DateValidationError { UnableToParseValue, NullValueNotAllowed, BeforeMinDate, AfterMaxDate }

	/// <summary>The date a DateButton stands for.</summary>
	public enum DateButtonType { Today, ActiveDay, MinDate, MaxDate, NullDate, Custom }

	/// <summary>What clicking a DateButton does.</summary>
	public enum DateButtonAction { ActivateDay, SelectDay, AddToSelection }

	/// <summary>Which selected day gives the combo's value.</summary>
	public enum DateSelectionType { EarliestSelectedDay, LatestSelectedDay }

	/// <summary>The unit of one spin step.</summary>
	public enum SpinIncrementUnit { Days, Weeks, Months, Years }

	/// <summary>The caption shown for a day of the week.</summary>
	public enum DayOfWeekCaptionStyle { ShortDescription, LongDescription }

	/// <summary>Direction searched for the nearest selectable date.</summary>
	public enum ClosestDayToReturn { OnOrAfter, OnOrBefore }

	/// <summary>How days may be selected.</summary>
	public enum CalendarSelectType { None, Single, Extended }

	/// <summary>Whether the day of week captions are shown.</summary>
	public enum DayOfWeekDisplayStyle { None, FirstMonth, AllMonths }

	/// <summary>How a month calendar resizes.</summary>
	public enum ResizeMode { Default, Proportional }

	/// <summary>Actions of the single month view.</summary>
	public enum UltraMonthViewSingleAction { ExitEditModeAndSaveChanges }

	/// <summary>Actions of the week view.</summary>
	public enum UltraWeekViewAction { ExitEditModeAndSaveChanges }
}

namespace Infragistics.Win.UltraWinSchedule.CalendarCombo
{
	/// <summary>The actions an UltraCalendarCombo performs for its key action mappings.</summary>
	public enum CalendarComboAction
	{
		CloseUp, DropDown, SpinDown, SpinUp, ToggleDropDown, UpdateValue, CancelCloseUp, PreviousControl, NextControl,
		FirstVisibleDay, FirstVisibleDayKeepSelection, LastVisibleDay, LastVisibleDayKeepSelection, FirstDayOfMonth,
		FirstDayOfMonthKeepSelection, LastDayOfMonth, LastDayOfMonthKeepSelection, FirstVisibleDayOfWeek,
		FirstVisibleDayOfWeekKeepSelection, LastVisibleDayOfWeek, LastVisibleDayOfWeekKeepSelection, PreviousDay,
		PreviousDayKeepSelection, NextDay, NextDayKeepSelection, SameDayInPreviousWeek, SameDayInPreviousWeekKeepSelection,
		SameDayInNextWeek, SameDayInNextWeekKeepSelection, ScrollPrevious, ScrollNext, SameDayInPreviousMonth,
		SameDayInPreviousMonthKeepSelection, SameDayInNextMonth, SameDayInNextMonthKeepSelection, CloseMonthPopup, ToggleDaySelection
	}

	/// <summary>Identifies the events of the UltraCalendarCombo.</summary>
	public enum CalendarComboEventIds
	{
		AfterCloseUp, AfterDisplayMonthPopup, AfterDropDown, AfterMonthScroll, BeforeDisplayDayToolTip, BeforeDisplayMonthPopup,
		BeforeDropDown, BeforeMonthScroll, ValidationError, VisibleMonthsChanged, BeforeSpin, AfterSpin, ValueChanged, TextChanged
	}

	/// <summary>The states of an UltraCalendarCombo that its key action mappings test.</summary>
	[Flags]
	public enum CalendarComboState : long
	{
		EditReadOnly = 1, DroppedDown = 2, AutoCloseUp = 4, MonthPopupDisplayed = 8, VisibleMonths = 16, ActiveDay = 32,
		ActiveDayIsFirstVisibleDayInMonth = 64, ActiveDayIsLastVisibleDayInMonth = 128
	}
}
