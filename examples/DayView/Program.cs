using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinSchedule;

// A day view over two days: an all-day event, two overlapping appointments and one more. Drag over the
// time slots to select them, move the selection with the arrow keys, drag an appointment by its bar to
// move it or by its top or bottom edge to resize it, select one and press F2 to edit its subject.
static class Program
{
	[STAThread]
	static void Main()
	{
		DateTime today = DateTime.Today, tomorrow = today.AddDays( 1 );
		UltraCalendarInfo info = new UltraCalendarInfo();
		info.Appointments.Add( today.AddHours( 9 ), today.AddHours( 10.5 ), "Team meeting" );
		info.Appointments.Add( today.AddHours( 10 ), today.AddHours( 11 ), "Call with a customer" );
		info.Appointments.Add( tomorrow.AddHours( 13 ), tomorrow.AddHours( 14 ), "Lunch" );
		Appointment trip = info.Appointments.Add( tomorrow, tomorrow.AddDays( 1 ), "Trade fair" );
		trip.AllDayEvent = true;

		UltraDayView dayView = new UltraDayView();
		dayView.CalendarInfo = info;
		dayView.VisibleDays.Clear();
		dayView.VisibleDays.Add( today );
		dayView.VisibleDays.Add( tomorrow );
		dayView.Dock = DockStyle.Fill;

		Label status = new Label();
		status.Dock = DockStyle.Bottom;
		dayView.BeforeAppointmentEdited += delegate( object s, CancelableAppointmentEventArgs e ) { status.Text = "Editing: " + e.Appointment.Subject; };
		dayView.AfterAppointmentEdited += delegate( object s, AppointmentEventArgs e ) { status.Text = "Saved: " + e.Appointment.Subject; };

		Form form = new Form();
		form.Text = "Day view";
		form.ClientSize = new Size( 640, 480 );
		form.Controls.Add( dayView );
		form.Controls.Add( status );
		Application.Run( form );
	}
}
