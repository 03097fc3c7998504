using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinSchedule.CalendarCombo;
using Infragistics.Win.UltraWinSchedule.DayView;
using Xunit;

public class ScheduleTests
{
	class DayView : UltraDayView
	{
		public UIElement Root { get { return this.ControlUIElement; } }
		MouseEventArgs Args( Point p, int clicks ) { return new MouseEventArgs( MouseButtons.Left, clicks, p.X, p.Y, 0 ); }
		public void Drag( Point a, Point b )
		{
			OnMouseDown( Args( a, 1 ) );
			OnMouseMove( Args( new Point( b.X, ( a.Y + b.Y ) / 2 ), 0 ) );
			OnMouseMove( Args( b, 0 ) );
			OnMouseUp( Args( b, 1 ) );
		}
		public void Key( Keys k ) { OnKeyDown( new KeyEventArgs( k ) ); }
	}

	static readonly DateTime Day1 = new DateTime( 2026, 12, 14 ), Day2 = Day1.AddDays( 1 );

	// The README example's schedule, one-hour slots so that the whole day fits.
	static DayView MakeDayView( out Appointment meeting, out Appointment call, out Appointment lunch, out Appointment fair, out Appointment night )
	{
		UltraCalendarInfo info = new UltraCalendarInfo();
		meeting = info.Appointments.Add( Day1.AddHours( 9 ), Day1.AddHours( 10.5 ), "Team meeting" );
		call = info.Appointments.Add( Day1.AddHours( 10 ), Day1.AddHours( 11 ), "Call" );
		lunch = info.Appointments.Add( Day2.AddHours( 13 ), Day2.AddHours( 14 ), "Lunch" );
		fair = info.Appointments.Add( Day2, Day2.AddDays( 1 ), "Trade fair" );
		fair.AllDayEvent = true;
		night = info.Appointments.Add( Day1.AddHours( 22 ), Day2.AddHours( 2 ), "Night shift" );
		DayView dv = new DayView { Size = new Size( 600, 900 ), TimeSlotInterval = TimeSlotInterval.SixtyMinutes, CalendarInfo = info };
		dv.VisibleDays.Clear();
		dv.VisibleDays.Add( Day1 );
		dv.VisibleDays.Add( Day2 );
		return dv;
	}

	static Rectangle ApptRect( DayView dv, Appointment a ) { return dv.Root.GetDescendant( typeof( AppointmentUIElement ), a ).Rect; }

	static Rectangle SlotRect( DayView dv, DateTime date, int hour )
	{
		UIElement day = dv.Root.GetDescendant( typeof( DayUIElement ), date.Date );
		return day.GetDescendant( typeof( TimeSlotUIElement ), dv.TimeSlots[ hour ] ).Rect;
	}

	static Point Center( Rectangle r ) { return new Point( r.X + r.Width / 2, r.Y + r.Height / 2 ); }

	[Fact]
	public void DayViewLaysOutSlotsOverlapsAndTheAllDayArea()
	{
		Appointment meeting, call, lunch, fair, night;
		DayView dv = MakeDayView( out meeting, out call, out lunch, out fair, out night );

		Rectangle m = ApptRect( dv, meeting ), c = ApptRect( dv, call ), l = ApptRect( dv, lunch );
		// Overlapping appointments share the day's width side by side; a lone one takes it all.
		Assert.Equal( m.Width, c.Width );
		Assert.True( c.X >= m.Right );
		Assert.True( l.Width > 2 * m.Width - 2 );
		// An appointment covers the slots from its start to its end (10:30 ends in the 10:00 slot).
		Assert.Equal( SlotRect( dv, Day1, 9 ).Top, m.Top );
		Assert.Equal( SlotRect( dv, Day1, 10 ).Bottom, m.Bottom );
		// All-day events and those crossing midnight go to the all-day area, not to the slots.
		Assert.NotNull( dv.Root.GetDescendant( typeof( AllDayEventUIElement ), fair ) );
		Assert.NotNull( dv.Root.GetDescendant( typeof( AllDayEventUIElement ), night ) );
		Assert.Null( dv.Root.GetDescendant( typeof( AppointmentUIElement ), night ) );
		// The last slot of a day ends at midnight of the next day.
		Assert.Equal( Day2, dv.TimeSlots[ 23 ].GetEndDateTimeOnDate( Day1 ) );
		Assert.Equal( 24, dv.TimeSlots.Count );
	}

	[Fact]
	public void DayViewSelectsSlotsByMouseAndMovesTheSelectionByKeys()
	{
		Appointment meeting, call, lunch, fair, night;
		DayView dv = MakeDayView( out meeting, out call, out lunch, out fair, out night );

		// Dragging from the 15:00 slot up to the 13:00 slot selects 13:00 to 16:00 of that day.
		dv.Drag( Center( SlotRect( dv, Day1, 15 ) ), Center( SlotRect( dv, Day1, 13 ) ) );
		Assert.Equal( Day1.AddHours( 13 ), dv.SelectedTimeSlotRange.StartDateTime );
		Assert.Equal( Day1.AddHours( 16 ), dv.SelectedTimeSlotRange.EndDateTime );
		Assert.Equal( UltraDayViewState.TimeSlotSelected, dv.CurrentState & UltraDayViewState.TimeSlotSelected );

		dv.Key( Keys.Down );
		Assert.Equal( Day1.AddHours( 16 ), dv.SelectedTimeSlotRange.StartDateTime );
		Assert.Equal( Day1.AddHours( 17 ), dv.SelectedTimeSlotRange.EndDateTime );
		dv.Key( Keys.Right );
		Assert.Equal( Day2.AddHours( 16 ), dv.SelectedTimeSlotRange.StartDateTime );
		// There is no day after the last visible one.
		Assert.False( dv.PerformAction( UltraDayViewAction.SameTimeSlotNextDay, false, false ) );
		dv.Key( Keys.Home );
		Assert.Equal( Day2.AddHours( 8 ), dv.SelectedTimeSlotRange.StartDateTime );

		// Selecting an appointment clears the slot selection; Delete removes it.
		dv.Drag( Center( m( dv, meeting ) ), Center( m( dv, meeting ) ) );
		Assert.Equal( UltraDayViewState.None, dv.CurrentState & UltraDayViewState.TimeSlotSelected );
		dv.Key( Keys.Delete );
		Assert.False( dv.CalendarInfo.Appointments.Contains( meeting ) );
	}

	static Rectangle m( DayView dv, Appointment a ) { return ApptRect( dv, a ); }

	[Fact]
	public void DayViewMovesAnAppointmentByItsBarAndResizesItByItsEdges()
	{
		Appointment meeting, call, lunch, fair, night;
		DayView dv = MakeDayView( out meeting, out call, out lunch, out fair, out night );

		// The color bar moves the appointment slot by slot, keeping its length, also to another day.
		Rectangle r = ApptRect( dv, lunch );
		dv.Drag( new Point( r.X + 2, r.Y + 5 ), new Point( r.X + 2, SlotRect( dv, Day2, 15 ).Y + 5 ) );
		Assert.Equal( Day2.AddHours( 15 ), lunch.StartDateTime );
		Assert.Equal( Day2.AddHours( 16 ), lunch.EndDateTime );
		r = ApptRect( dv, lunch );
		dv.Drag( new Point( r.X + 2, r.Y + 5 ), new Point( SlotRect( dv, Day1, 15 ).X + 20, r.Y + 5 ) );
		Assert.Equal( Day1.AddHours( 15 ), lunch.StartDateTime );

		// The bottom edge sets the end to the end of the slot under the mouse; the top edge the start.
		r = ApptRect( dv, call );
		dv.Drag( new Point( r.X + r.Width / 2, r.Bottom - 2 ), Center( SlotRect( dv, Day1, 12 ) ) );
		Assert.Equal( Day1.AddHours( 10 ), call.StartDateTime );
		Assert.Equal( Day1.AddHours( 13 ), call.EndDateTime );
		r = ApptRect( dv, call );
		dv.Drag( new Point( r.X + r.Width / 2, r.Top + 1 ), Center( SlotRect( dv, Day1, 8 ) ) );
		Assert.Equal( Day1.AddHours( 8 ), call.StartDateTime );
		Assert.Equal( Day1.AddHours( 13 ), call.EndDateTime );
		// An edge dragged past the other one leaves one slot.
		r = ApptRect( dv, call );
		dv.Drag( new Point( r.X + r.Width / 2, r.Bottom - 2 ), Center( SlotRect( dv, Day1, 3 ) ) );
		Assert.Equal( Day1.AddHours( 9 ), call.EndDateTime );
		Assert.Equal( UltraDayViewState.None, dv.CurrentState & ( UltraDayViewState.ResizingAppointment | UltraDayViewState.DraggingAppointments ) );

		// A resize is anchored at the slot of the edge that stays: the first one for the bottom edge, the last for the top.
		r = ApptRect( dv, meeting );
		dv.Drag( new Point( r.X + 20, r.Bottom - 2 ), Center( SlotRect( dv, Day1, 10 ) ) );
		r = ApptRect( dv, meeting );
		dv.Drag( new Point( r.X + 20, r.Bottom - 2 ), new Point( r.X + 20, r.Bottom - 2 ) );
		Assert.Equal( Day1.AddHours( 9 ), ( (SelectableTimeSlot)dv.Root.GetDescendant( typeof( AppointmentUIElement ), meeting ).SelectableItem ).StartDateTime );
		r = ApptRect( dv, meeting );
		dv.Drag( new Point( r.X + 20, r.Top + 1 ), new Point( r.X + 20, r.Top + 1 ) );
		Assert.Equal( Day1.AddHours( 10 ), ( (SelectableTimeSlot)dv.Root.GetDescendant( typeof( AppointmentUIElement ), meeting ).SelectableItem ).StartDateTime );
	}

	[Fact]
	public void DayViewEditsTheSubjectInPlaceWithItsEvents()
	{
		Appointment meeting, call, lunch, fair, night;
		DayView dv = MakeDayView( out meeting, out call, out lunch, out fair, out night );
		string log = "";
		bool cancel = true;
		dv.BeforeAppointmentEdited += delegate( object s, CancelableAppointmentEventArgs e ) { log += "before " + e.Appointment.Subject + ";"; e.Cancel = cancel; };
		dv.AfterAppointmentEdited += delegate( object s, AppointmentEventArgs e ) { log += "after " + e.Appointment.Subject + ";"; };

		Rectangle r = ApptRect( dv, call );
		dv.Drag( Center( r ), Center( r ) );
		dv.Key( Keys.F2 );
		Assert.Equal( "before Call;", log );
		Assert.Equal( UltraDayViewState.None, dv.CurrentState & UltraDayViewState.AppointmentInEdit );

		cancel = false;
		dv.Key( Keys.F2 );
		Assert.NotEqual( UltraDayViewState.None, dv.CurrentState & UltraDayViewState.AppointmentInEdit );
		TextBox editor = null;
		foreach ( Control c in dv.Controls )
			if ( c is TextBox ) editor = (TextBox)c;
		Assert.Equal( "Call", editor.Text );
		editor.Text = "Call back";
		Assert.True( dv.PerformAction( UltraDayViewAction.EndCurrentEditSaveChanges, false, false ) );
		Assert.Equal( "Call back", call.Subject );
		Assert.EndsWith( "after Call back;", log );

		// Escape drops the typed text.
		dv.Key( Keys.F2 );
		editor.Text = "dropped";
		dv.Key( Keys.Escape );
		Assert.Equal( "Call back", call.Subject );
		Assert.Equal( UltraDayViewState.None, dv.CurrentState & UltraDayViewState.AppointmentInEdit );
	}

	// A shown form with the combo and a text box to leave it for.
	static UltraCalendarCombo MakeCombo( out TextBox other, out Form form, out string[] log )
	{
		UltraCalendarCombo combo = new UltraCalendarCombo();
		combo.CalendarInfo.MinDate = Day1.AddDays( -7 );
		combo.CalendarInfo.MaxDate = Day1.AddMonths( 1 );
		combo.SetBounds( 10, 10, 200, 21 );
		other = new TextBox();
		other.SetBounds( 220, 10, 100, 21 );
		form = new Form();
		form.Controls.Add( combo );
		form.Controls.Add( other );
		string[] l = log = new string[] { "" };
		UltraCalendarCombo c = combo;
		combo.ValueChanged += delegate { l[ 0 ] += "value " + ( c.Value is DateTime ? ( (DateTime)c.Value ).ToString( "yyyy-MM-dd" ) : "null" ) + ";"; };
		combo.ValidationError += delegate( object s, DateValidationErrorEventArgs e ) { l[ 0 ] += e.ErrorType + ";"; };
		form.Show();
		Application.DoEvents();
		return combo;
	}

	static void Type( UltraCalendarCombo combo, TextBox other, string text )
	{
		combo.Focus();
		Application.DoEvents();
		( (EditorWithText)combo.JustGiveMeTheActualEditorAlready_Sheesh ).TextBox.Text = text;
		other.Focus();
		Application.DoEvents();
	}

	// Presses and releases the pointer's buttons on the display through xdotool, then lets the form take the events.
	static void Pointer( string xdotoolCommand )
	{
		System.Diagnostics.Process.Start( new System.Diagnostics.ProcessStartInfo( "xdotool", xdotoolCommand ) { UseShellExecute = false } ).WaitForExit();
		for ( int i = 0; i < 6; i++ )
		{
			Application.DoEvents();
			System.Threading.Thread.Sleep( 50 );
		}
	}

	[Fact]
	public void CalendarComboTakesDaysPickedInTheDropDownParsesTypedDatesAndRefusesThoseOutsideMinMax()
	{
		TextBox other; Form form; string[] log;
		UltraCalendarCombo combo = MakeCombo( out other, out form, out log );
		// The drop-down stays open only on the active form, which a window manager reports.
		System.Diagnostics.Process wm = System.Diagnostics.Process.Start( new System.Diagnostics.ProcessStartInfo( "openbox" ) { UseShellExecute = false } );
		try
		{
			for ( int i = 0; i < 100 && Form.ActiveForm != form; i++ )
			{
				form.Activate();
				Application.DoEvents();
				System.Threading.Thread.Sleep( 50 );
			}
			combo.AfterCloseUp += delegate { log[ 0 ] += "closed;"; };
			combo.Value = Day1;
			combo.Focus();
			Application.DoEvents();
			EmbeddableEditorBase editor = combo.JustGiveMeTheActualEditorAlready_Sheesh;
			// Down opens the drop-down on the value's day, Right moves to the next, Enter takes it.
			log[ 0 ] = "";
			editor.RaiseKeyDownEvent( new KeyEventArgs( Keys.Down ) );
			Assert.True( combo.DroppedDown );
			Assert.Equal( Day1, combo.CalendarInfo.ActiveDay.Date );
			editor.RaiseKeyDownEvent( new KeyEventArgs( Keys.Right ) );
			editor.RaiseKeyDownEvent( new KeyEventArgs( Keys.Enter ) );
			Assert.False( combo.DroppedDown );
			Assert.Equal( Day1.AddDays( 1 ), combo.Value );
			Assert.Equal( "value 2026-12-15;closed;", log[ 0 ] );
			// Esc gives back the date it had.
			log[ 0 ] = "";
			editor.RaiseKeyDownEvent( new KeyEventArgs( Keys.Down ) );
			editor.RaiseKeyDownEvent( new KeyEventArgs( Keys.Right ) );
			editor.RaiseKeyDownEvent( new KeyEventArgs( Keys.Escape ) );
			Assert.Equal( Day1.AddDays( 1 ), combo.Value );
			Assert.Equal( "closed;", log[ 0 ] );
			// A press held on a day, as a person makes it, leaves the drop-down open; the release takes the day.
			log[ 0 ] = "";
			editor.RaiseKeyDownEvent( new KeyEventArgs( Keys.Down ) );
			Control dropDown = Application.OpenForms[ Application.OpenForms.Count - 1 ].Controls[ 0 ];
			Rectangle day = ( (IUltraControlElement)dropDown ).MainUIElement.GetDescendant( typeof( Infragistics.Win.UltraWinSchedule.MonthViewMulti.DayUIElement ), combo.CalendarInfo.GetDay( Day1.AddDays( 2 ), true ) ).Rect;
			Point p = dropDown.PointToScreen( new Point( day.X + day.Width / 2, day.Y + day.Height / 2 ) );
			Pointer( "mousemove " + p.X + " " + p.Y + " mousedown 1" );
			Assert.True( combo.DroppedDown );
			Pointer( "mouseup 1" );
			Assert.False( combo.DroppedDown );
			Assert.Equal( "value 2026-12-16;closed;", log[ 0 ] );
			// Aligned left, the drop-down opens below the editor's left edge, also where that is not the owner's left edge.
			combo.DropDownAlignRight = false;
			UIElement edit = editor.ElementBeingEdited;
			edit.Rect = new Rectangle( 40, edit.Rect.Y, edit.Rect.Width - 40, edit.Rect.Height );
			editor.DropDown();
			Assert.Equal( combo.PointToScreen( new Point( 40, 0 ) ).X, Application.OpenForms[ Application.OpenForms.Count - 1 ].Left );
			editor.RaiseKeyDownEvent( new KeyEventArgs( Keys.Escape ) );
			combo.DropDownAlignRight = true;
			// A drop-down that BeforeDropDown cancels leaves the button up, and a date typed then is taken on leaving.
			combo.BeforeDropDown += delegate( object s, System.ComponentModel.CancelEventArgs e ) { e.Cancel = true; };
			editor.RaiseKeyDownEvent( new KeyEventArgs( Keys.Down ) );
			Assert.False( combo.DroppedDown );
			UIElement button = editor.ElementBeingEdited.GetDescendant( typeof( Infragistics.Win.UltraWinSchedule.MonthViewMulti.CalendarDropDownButtonUIElement ) );
			Assert.Equal( UIElementButtonState.Normal, ( (Infragistics.Win.UltraWinSchedule.MonthViewMulti.CalendarDropDownButtonUIElement)button ).ButtonState );
			Type( combo, other, Day1.AddDays( 3 ).ToString( "d" ) );
			Assert.Equal( Day1.AddDays( 3 ), combo.Value );
			wm.Kill();
			wm.WaitForExit();

			log[ 0 ] = "";
			Type( combo, other, Day1.AddDays( 6 ).ToString( "d" ) );
			Assert.Equal( Day1.AddDays( 6 ), combo.Value );
			Assert.Equal( "value 2026-12-20;", log[ 0 ] );

			log[ 0 ] = "";
			Type( combo, other, Day1.AddMonths( 2 ).ToString( "d" ) );
			Type( combo, other, Day1.AddDays( -8 ).ToString( "d" ) );
			Type( combo, other, "no date here" );
			Assert.Equal( "AfterMaxDate;BeforeMinDate;UnableToParseValue;", log[ 0 ] );
			Assert.Equal( Day1.AddDays( 6 ), combo.Value );

			// A handler may replace the refused date by a valid one.
			combo.ValidationError += delegate( object s, DateValidationErrorEventArgs e ) { e.NewValue = Day1; };
			combo.Value = Day1.AddYears( 1 );
			Assert.Equal( Day1, combo.Value );
		}
		finally
		{
			form.Dispose();
			if ( !wm.HasExited )
				wm.Kill();
		}
	}

	[Fact]
	public void CalendarComboSpinsByItsIncrementWithinMinMax()
	{
		TextBox other; Form form; string[] log;
		UltraCalendarCombo combo = MakeCombo( out other, out form, out log );
		try
		{
			combo.SpinButtonIncrement = SpinIncrementUnit.Weeks;
			combo.Value = Day1;
			combo.Focus();
			Application.DoEvents();
			Assert.True( combo.PerformAction( CalendarComboAction.SpinUp ) );
			Assert.Equal( Day1.AddDays( 7 ), combo.Value );
			combo.PerformAction( CalendarComboAction.SpinDown );
			combo.PerformAction( CalendarComboAction.SpinDown );
			Assert.Equal( Day1.AddDays( -7 ), combo.Value );
			// At MinDate there is nothing below.
			combo.PerformAction( CalendarComboAction.SpinDown );
			Assert.Equal( Day1.AddDays( -7 ), combo.Value );
			combo.SpinButtonIncrement = SpinIncrementUnit.Months;
			combo.PerformAction( CalendarComboAction.SpinUp );
			Assert.Equal( Day1.AddDays( -7 ).AddMonths( 1 ), combo.Value );
		}
		finally { form.Dispose(); }
	}

	[Fact]
	public void CalendarComboValueFollowsTheSelectedDays()
	{
		TextBox other; Form form; string[] log;
		UltraCalendarCombo combo = MakeCombo( out other, out form, out log );
		try
		{
			combo.AutoSelectionUpdate = true;
			combo.DateSelectionType = DateSelectionType.LatestSelectedDay;
			combo.Value = Day1;
			// A selection from the value's day on gives its last day.
			combo.CalendarInfo.SelectedDateRanges.Add( Day1, Day1.AddDays( 2 ) );
			other.Focus();
			Application.DoEvents();
			Assert.Equal( Day1.AddDays( 2 ), combo.Value );
		}
		finally { form.Dispose(); }
	}

	[Fact]
	public void CalendarComboTakesNoDateOnlyWithAllowNull()
	{
		TextBox other; Form form; string[] log;
		UltraCalendarCombo combo = MakeCombo( out other, out form, out log );
		try
		{
			combo.NullDateLabel = "(no date)";
			combo.Value = Day1;
			Type( combo, other, "" );
			Assert.Equal( DBNull.Value, combo.Value );
			Assert.Equal( "(no date)", combo.Text );

			combo.Value = Day1;
			combo.AllowNull = false;
			log[ 0 ] = "";
			Type( combo, other, "" );
			Assert.Equal( Day1, combo.Value );
			Assert.Contains( "NullValueNotAllowed;", log[ 0 ] );

			// Resetting goes back to no date (refused here) and the date buttons to the Today button.
			combo.ResetValue();
			combo.ResetDateButtons();
			Assert.Equal( 1, combo.DateButtons.Count );
			Assert.Equal( DateButtonType.Today, combo.DateButtons[ 0 ].Type );
		}
		finally { form.Dispose(); }
	}
}
