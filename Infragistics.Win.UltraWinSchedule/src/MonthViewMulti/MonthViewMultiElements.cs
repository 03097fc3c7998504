/*
 * Draws the parts of a multi-month calendar and of the calendar combo's drop-down, and handles
 * their mouse input: the combo's drop-down button, the month scroll arrows, each month with its
 * header and day grid, each day cell, and the date buttons. Each element finds its owning calendar
 * through MonthElementHelper.Calendar. MonthUIElement rebuilds its DayUIElement children on every
 * layout from the calendar's MonthSizeInfo metrics. Day and button elements keep their Day or
 * DateButton as PrimaryContext and pass clicks to the calendar or combo, which carries out the
 * selection, scrolling or date-button action.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule.CalendarCombo;

namespace Infragistics.Win.UltraWinSchedule.MonthViewMulti
{
	/// <summary>Helpers of the month elements.</summary>
	internal static class MonthElementHelper
	{
		/// <summary>The calendar control that a month element belongs to.</summary>
		internal static UltraMonthViewMultiBase Calendar( UIElement element )
		{
			// Under the combo's drop-down, the root element is an UltraCalendarDropDownUIElement
			// and the combo it holds is returned. Otherwise the element's control is cast, which
			// gives null when that control is of another type.
			UltraCalendarDropDownUIElement root = element.ControlElement as UltraCalendarDropDownUIElement;
			return root != null ? root.CalendarCombo : element.Control as UltraMonthViewMultiBase;
		}
	}

	/// <summary>The drop-down button of the calendar combo's edit portion: a press opens or closes the calendar.</summary>
	public class CalendarDropDownButtonUIElement : UIElement
	{
		private UIElementButtonState buttonState = UIElementButtonState.Normal;

		public CalendarDropDownButtonUIElement( UIElement parent ) : base( parent ) { }

		/// <summary>Pressed (Checked) while the calendar opens.</summary>
		public UIElementButtonState ButtonState
		{
			get { return this.buttonState; }
			// Invalidating only on a real change keeps repeated sets of the same state from
			// repainting.
			set { if ( value != this.buttonState ) { this.buttonState = value; this.Invalidate(); } }
		}

		/// <summary>
		/// The editor comes from the parent embeddable element. It is null when the button is not
		/// hosted in one, and OnMouseDown then ignores the press.
		/// </summary>
		private EmbeddableEditorBase Editor { get { EmbeddableUIElementBase p = this.Parent as EmbeddableUIElementBase; return p != null ? p.Editor : null; } }

		/// <summary>
		/// This override and the empty DrawBorders below draw nothing, so only the combo button
		/// that ControlPaint draws in DrawForeground is visible.
		/// </summary>
		protected override void DrawBackColor( ref UIElementDrawParams drawParams ) { }

		protected override void DrawBorders( ref UIElementDrawParams drawParams ) { }

		protected override void DrawForeground( ref UIElementDrawParams drawParams )
		{
			// Checked is drawn as Pushed. A disabled element is drawn Inactive whatever its state.
			ButtonState state = this.buttonState == UIElementButtonState.Checked ? System.Windows.Forms.ButtonState.Pushed : System.Windows.Forms.ButtonState.Normal;
			if ( !this.Enabled )
				state = System.Windows.Forms.ButtonState.Inactive;
			ControlPaint.DrawComboButton( drawParams.Graphics, this.Rect, state );
		}

		protected override bool OnMouseDown( MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement )
		{
			EmbeddableEditorBase editor = this.Editor;
			EmbeddableUIElementBase owner = this.Parent as EmbeddableUIElementBase;
			// Returning false leaves the press unhandled when it is not a left click or when the
			// owner is disabled for its context.
			if ( e.Button != MouseButtons.Left || editor == null || owner == null || !owner.Owner.IsEnabled( owner.OwnerContext ) )
				return false;
			// A press while the calendar is open closes it, so the button toggles the drop-down.
			if ( editor.IsDroppedDown )
			{
				editor.CloseUp();
				return true;
			}
			// The calendar drops down only in edit mode, so edit mode is entered first. The second
			// test skips DropDown if entering edit mode failed, yet the press is still reported as
			// handled.
			if ( !editor.IsInEditMode )
				editor.EnterEditMode( owner );
			if ( editor.IsInEditMode )
				editor.DropDown();
			return true;
		}
	}

	/// <summary>A button that scrolls the months back (Left) or on (Right).</summary>
	public class MonthScrollButtonUIElement : UIElement
	{
		public MonthScrollButtonUIElement( UIElement parent, ScrollButton direction ) : base( parent )
		{
			// The direction is stored as PrimaryContext and read back by the Direction property.
			this.PrimaryContext = direction;
		}

		private ScrollButton Direction { get { return (ScrollButton)this.PrimaryContext; } }

		protected override void DrawBackColor( ref UIElementDrawParams drawParams ) { }

		protected override void DrawForeground( ref UIElementDrawParams drawParams )
		{
			Rectangle r = this.Rect;
			// s is a quarter of the shorter side, never less than 2. Example: for a 16x12 rect at
			// the origin, cx=8, cy=6 and s=3, so the Left arrow is (9,3), (9,9) and a tip at
			// (6,6).
			int cx = r.X + r.Width / 2, cy = r.Y + r.Height / 2, s = Math.Max( 2, Math.Min( r.Width, r.Height ) / 4 );
			Point[] pts = this.Direction == ScrollButton.Left
				? new Point[] { new Point( cx + s / 2, cy - s ), new Point( cx + s / 2, cy + s ), new Point( cx - s / 2 - 1, cy ) }
				: new Point[] { new Point( cx - s / 2, cy - s ), new Point( cx - s / 2, cy + s ), new Point( cx + s / 2 + 1, cy ) };
			drawParams.Graphics.FillPolygon( this.Enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText, pts );
		}

		protected override bool OnMouseDown( MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement )
		{
			if ( e.Button != MouseButtons.Left )
				return false;
			UltraMonthViewMultiBase calendar = MonthElementHelper.Calendar( this );
			// Left scrolls to the previous months; any other direction scrolls to the next.
			calendar.PerformCalendarAction( this.Direction == ScrollButton.Left ? UltraMonthViewMultiBase.MonthCalendarAction.ScrollPrevious
				: UltraMonthViewMultiBase.MonthCalendarAction.ScrollNext, false, false );
			return true;
		}
	}

	/// <summary>One month: its caption, the day-of-week captions and the grid of its days.</summary>
	public class MonthUIElement : UIElement
	{
		public MonthUIElement( UIElement parent, Month month ) : base( parent )
		{
			this.PrimaryContext = month;
			// The back link lets the Month reach the element that draws it.
			month.UIElement = this;
		}

		internal Month Month { get { return (Month)this.PrimaryContext; } }

		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			MonthElementHelper.Calendar( this ).ResolveCalendarAppearance( ref appearance, ref requestedProps );
		}

		protected override void DrawBackColor( ref UIElementDrawParams drawParams ) { }

		protected override void PositionChildElements()
		{
			// Dropping the old collection makes each layout create new day elements instead of
			// keeping stale ones.
			this.childElementsCollection = null;
			UltraMonthViewMultiBase calendar = MonthElementHelper.Calendar( this );
			UltraMonthViewMultiBase.MetricInfo metrics = calendar.MonthSizeInfo;
			UltraCalendarInfo info = calendar.CalendarInfo;
			Size cell = metrics.DaySize;
			Rectangle r = this.RectInsideBorders;
			// This centres the seven-column grid. Math.Max keeps left at r.X when the month is
			// narrower than seven cells.
			int left = r.X + Math.Max( 0, ( r.Width - cell.Width * 7 ) / 2 );
			int top = r.Y + metrics.HeaderHeight + metrics.DayOfWeekHeight;

			DateTime first = this.Month.FirstDate;
			// offset counts the grid cells before the 1st; the +7 keeps the value non-negative
			// before the modulo. Example: a month that starts on a Sunday (0) with Monday (1) as
			// the first day of the week gives (0-1+7)%7 = 6 leading days.
			int offset = ( (int)first.DayOfWeek - (int)info.FirstDayOfWeek + 7 ) % 7;
			DateTime start = first.AddDays( -offset );
			// 42 cells (6 rows of 7) cover any month. A 31-day month with offset 6 needs 37 cells.
			for ( int i = 0; i < 42; i++ )
			{
				DateTime date = start.AddDays( i );
				bool trailing = date.Month != first.Month;
				// Hidden trailing days leave empty cells, because positions come from i and not
				// from a count of added days.
				if ( trailing && !calendar.TrailingDaysVisible )
					continue;
				DayUIElement day = new DayUIElement( this, info.GetDay( date, true ), trailing );
				// Column is i%7 and row is i/7. Example: i=10 is column 3, row 1.
				day.Rect = new Rectangle( left + ( i % 7 ) * cell.Width, top + ( i / 7 ) * cell.Height, cell.Width, cell.Height );
				this.ChildElements.Add( day );
			}
		}

		protected override void DrawForeground( ref UIElementDrawParams drawParams )
		{
			UltraMonthViewMultiBase calendar = MonthElementHelper.Calendar( this );
			UltraMonthViewMultiBase.MetricInfo metrics = calendar.MonthSizeInfo;
			Rectangle r = this.RectInsideBorders;
			using ( Font font = calendar.CreateCalendarFont() )
			using ( Font bold = new Font( font, FontStyle.Bold ) )
			{
				Rectangle header = new Rectangle( r.X, r.Y, r.Width, metrics.HeaderHeight );
				drawParams.Graphics.FillRectangle( SystemBrushes.Control, header );
				// The month caption is formatted with the current culture.
				UltraScheduleControlBase.DrawText( ref drawParams, this.Month.FirstDate.ToString( "MMMM yyyy" ), header, bold, SystemColors.ControlText, StringAlignment.Center );

				Size cell = metrics.DaySize;
				int left = r.X + Math.Max( 0, ( r.Width - cell.Width * 7 ) / 2 );
				int y = r.Y + metrics.HeaderHeight;
				string[] names = CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames;
				int firstDay = (int)calendar.CalendarInfo.FirstDayOfWeek;
				for ( int i = 0; i < 7; i++ )
				{
					// AbbreviatedDayNames starts at Sunday, so the index is rotated by
					// FirstDayOfWeek. With Monday first, i=6 gives (1+6)%7 = 0, so Sunday is the
					// last column. Names longer than two characters are cut to two.
					string name = names[ ( firstDay + i ) % 7 ];
					Rectangle c = new Rectangle( left + i * cell.Width, y, cell.Width, metrics.DayOfWeekHeight );
					UltraScheduleControlBase.DrawText( ref drawParams, name.Length > 2 ? name.Substring( 0, 2 ) : name, c, font, drawParams.AppearanceData.ForeColor, StringAlignment.Center );
				}
				// The separator is drawn on the bottom pixel row of the day-of-week band, just
				// above the first row of days.
				int lineY = y + metrics.DayOfWeekHeight - 1;
				drawParams.Graphics.DrawLine( SystemPens.ControlDark, left, lineY, left + cell.Width * 7, lineY );
			}
		}
	}

	/// <summary>One day of a month grid: its number, marked when selected, active or today; a click picks it.</summary>
	public class DayUIElement : UIElement
	{
		private readonly bool trailing;

		public DayUIElement( UIElement parent, Day day, bool trailing ) : base( parent )
		{
			this.PrimaryContext = day;
			this.trailing = trailing;
		}

		internal Day Day { get { return (Day)this.PrimaryContext; } }

		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			// Only days of the month itself show the selection. Trailing days stay grey even when
			// selected. Clearing the flags from requestedProps keeps ResolveCalendarAppearance
			// from replacing the colours set here.
			if ( this.Day.Selected && !this.trailing )
			{
				appearance.BackColor = SystemColors.Highlight;
				appearance.ForeColor = SystemColors.HighlightText;
				requestedProps &= ~( AppearancePropFlags.BackColor | AppearancePropFlags.ForeColor );
			}
			else if ( this.trailing || !this.Day.Selectable )
			{
				appearance.ForeColor = SystemColors.GrayText;
				requestedProps &= ~AppearancePropFlags.ForeColor;
			}
			MonthElementHelper.Calendar( this ).ResolveCalendarAppearance( ref appearance, ref requestedProps );
		}

		protected override void DrawBackColor( ref UIElementDrawParams drawParams )
		{
			// Only selected, non-trailing days paint a back colour; on other days the month's
			// background shows through.
			if ( this.Day.Selected && !this.trailing )
				base.DrawBackColor( ref drawParams );
		}

		protected override void DrawForeground( ref UIElementDrawParams drawParams )
		{
			UltraMonthViewMultiBase calendar = MonthElementHelper.Calendar( this );
			Rectangle r = this.Rect;
			using ( Font font = calendar.CreateCalendarFont() )
				UltraScheduleControlBase.DrawText( ref drawParams, this.Day.Date.Day.ToString(), r, font, drawParams.AppearanceData.ForeColor, StringAlignment.Center );
			// The red outline for today takes the place of the focus rectangle, so an active day
			// that is today shows only the red outline.
			if ( this.Day.Date == DateTime.Today )
				drawParams.Graphics.DrawRectangle( Pens.Red, r.X, r.Y, r.Width - 1, r.Height - 1 );
			else if ( calendar.CalendarInfo.ActiveDay == this.Day )
				ControlPaint.DrawFocusRectangle( drawParams.Graphics, Rectangle.Inflate( r, -1, -1 ) );
		}

		protected override bool OnMouseDown( MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement )
		{
			if ( e.Button != MouseButtons.Left )
				return false;
			// Every left press is passed on, including presses on trailing or unselectable days.
			// OnMouseUp completes the selection only for selectable days.
			MonthElementHelper.Calendar( this ).OnDayClicked( this.Day );
			return true;
		}

		protected override bool OnMouseUp( MouseEventArgs e )
		{
			if ( e.Button != MouseButtons.Left || !this.Day.Selectable )
				return false;
			MonthElementHelper.Calendar( this ).InternalOnSelectionMouseUp();
			return true;
		}
	}

	/// <summary>A date button of the calendar combo (Today, None...): a click applies its date.</summary>
	public class DateButtonUIElement : UIElement
	{
		private bool pressed;

		public DateButtonUIElement( UIElement parent, DateButton button ) : base( parent )
		{
			this.PrimaryContext = button;
		}

		internal DateButton DateButton { get { return (DateButton)this.PrimaryContext; } }

		private UltraCalendarCombo Combo { get { return (UltraCalendarCombo)MonthElementHelper.Calendar( this ); } }

		/// <summary>
		/// The border is inset while pressed and raised otherwise. The mouse handlers invalidate
		/// the element so the change is redrawn.
		/// </summary>
		public override UIElementBorderStyle BorderStyle { get { return this.pressed ? UIElementBorderStyle.Inset : UIElementBorderStyle.Raised; } }

		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			this.Combo.ResolveDateButtonAppearace( ref appearance, ref requestedProps );
			// Control is used as the back colour only when it is requested and the combo's
			// resolved appearance left it unset.
			if ( ( requestedProps & AppearancePropFlags.BackColor ) != 0 && !appearance.HasPropertyBeenSet( AppearancePropFlags.BackColor ) )
				appearance.BackColor = SystemColors.Control;
		}

		protected override void DrawForeground( ref UIElementDrawParams drawParams )
		{
			UltraCalendarCombo combo = this.Combo;
			Color color = combo.IsDateButtonEnabled( this.DateButton ) ? drawParams.AppearanceData.ForeColor : SystemColors.GrayText;
			using ( Font font = combo.CreateCalendarFont() )
				UltraScheduleControlBase.DrawText( ref drawParams, this.DateButton.Caption, this.RectInsideBorders, font, color, StringAlignment.Center );
		}

		protected override bool OnMouseDown( MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement )
		{
			// A disabled button takes no press, so it neither captures the mouse nor shows as
			// pressed.
			if ( e.Button != MouseButtons.Left || !this.Combo.IsDateButtonEnabled( this.DateButton ) )
				return false;
			this.pressed = true;
			// Capturing the mouse sends the release to this element even when the pointer has left
			// it. OnMouseUp then treats the release as a click only if it falls inside Rect, so
			// dragging off the button before releasing cancels the click.
			captureMouseForElement = this;
			this.Invalidate();
			return true;
		}

		protected override bool OnMouseUp( MouseEventArgs e )
		{
			// pressed is cleared on every release, so a release with no matching press never
			// counts as a click.
			bool click = this.pressed && this.Rect.Contains( e.Location );
			this.pressed = false;
			this.Invalidate();
			if ( click )
				this.Combo.HandleDateButtonAction( this.DateButton );
			return click;
		}

		protected override void OnMouseEnter()
		{
			// The tool tip is shown when the pointer enters and removed in OnMouseLeave, so it
			// stays only while the pointer is over the button.
			this.Combo.DisplayButtonToolTip( this.DateButton );
		}

		protected override void OnMouseLeave()
		{
			this.Combo.HideButtonToolTip();
		}
	}
}
