using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinSchedule;

// A calendar combo that takes dates from a week ago to a month ahead. Open the drop-down and click a day,
// or Today (Down opens it too; Esc leaves the date as it was); type a date and leave the box; Up, the spin
// buttons and the mouse wheel step a day; clearing the text gives no date. The status line shows the value,
// the refused dates and AfterCloseUp.
static class Program
{
	[STAThread]
	static void Main()
	{
		UltraCalendarCombo combo = new UltraCalendarCombo();
		combo.CalendarInfo.MinDate = DateTime.Today.AddDays( -7 );
		combo.CalendarInfo.MaxDate = DateTime.Today.AddMonths( 1 );
		combo.SpinButtonsVisible = true;
		combo.AllowNull = true;
		combo.NullDateLabel = "(no date)";
		combo.Value = DateTime.Today;
		combo.SetBounds( 20, 20, 200, 21 );

		Label status = new Label();
		status.SetBounds( 20, 60, 360, 40 );
		Func<string> value = delegate { return combo.Value is DateTime ? ( (DateTime)combo.Value ).ToShortDateString() : "none"; };
		combo.ValueChanged += delegate { status.Text = "Value: " + value(); };
		combo.ValidationError += delegate( object s, DateValidationErrorEventArgs e ) { status.Text = "Refused (" + e.ErrorType + "): " + e.NewValue; };
		combo.AfterCloseUp += delegate { status.Text = "AfterCloseUp, value: " + value(); };

		TextBox other = new TextBox();
		other.SetBounds( 240, 20, 120, 21 );

		Form form = new Form();
		form.Text = "Calendar combo";
		form.ClientSize = new Size( 400, 260 );
		form.Controls.Add( combo );
		form.Controls.Add( other );
		form.Controls.Add( status );
		Application.Run( form );
	}
}
