/*
 * Models the calendar combo's date buttons, maps its keys to actions by state, and lays out the
 * elements of the combo and of its drop-down. Every DateButton setter raises a property change.
 * DateButtonsCollection subscribes to each button it creates and raises those changes again under
 * PropertyIds.DateButton, so a change to any one button reaches the collection's listeners.
 * KeyActionMappings gives each key the combo states and modifier keys it requires or forbids, and
 * its action-state mappings give the states an action needs even when no key is involved. The
 * drop-down element places months in a grid, the scroll buttons over the first row, and the
 * visible date buttons centred below the months.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule.MonthViewMulti;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>A button of the calendar combo's drop-down that picks a date (today, no date, the min or max date...).</summary>
	public class DateButton : DisposableObject
	{
		private DateButtonType type;
		private DateButtonAction action = DateButtonAction.SelectDay;
		/// <summary>
		/// Defaults to the day the button is constructed. The Date setter keeps only the date part,
		/// so a Custom button's date never carries a time of day.
		/// </summary>
		private DateTime date = DateTime.Today;
		private string caption, toolTip;
		private bool visible = true;

		public DateButton( DateButtonType type ) { this.type = type; }

		/// <summary>The date the button stands for.</summary>
		public DateButtonType Type { get { return this.type; } set { this.type = value; this.NotifyPropChange( PropertyIds.DateButtonType ); } }

		/// <summary>What a click does with the date.</summary>
		public DateButtonAction Action { get { return this.action; } set { this.action = value; this.NotifyPropChange( PropertyIds.DateButtonAction ); } }

		/// <summary>The date of a Custom button.</summary>
		public DateTime Date { get { return this.date; } set { this.date = value.Date; this.NotifyPropChange( PropertyIds.Date ); } }

		/// <summary>Whether the button is shown.</summary>
		public bool Visible { get { return this.visible; } set { this.visible = value; this.NotifyPropChange( PropertyIds.Visible ); } }

		/// <summary>The text of the button; by default the name of its type.</summary>
		public string Caption
		{
			get
			{
				// A caption that is null or empty falls back to the text of the type, so clearing
				// the caption brings back the default text instead of a blank button.
				if ( !string.IsNullOrEmpty( this.caption ) ) return this.caption;
				switch ( this.type )
				{
					case DateButtonType.Today: return "Today";
					case DateButtonType.NullDate: return "None";
					case DateButtonType.MinDate: return "Min";
					case DateButtonType.MaxDate: return "Max";
					case DateButtonType.ActiveDay: return "Active";
					// Custom, and any other type not listed, shows the button's own date in the
					// short date form of the current culture.
					default: return this.date.ToShortDateString();
				}
			}
			// Raises PropertyIds.Text, not an id of its own for the caption.
			set { this.caption = value; this.NotifyPropChange( PropertyIds.Text ); }
		}

		/// <summary>The tool tip of the button.</summary>
		public string ToolTip { get { return this.toolTip ?? string.Empty; } set { this.toolTip = value; this.NotifyPropChange( PropertyIds.ToolTip ); } }
	}

	/// <summary>The date buttons of a calendar combo.</summary>
	public class DateButtonsCollection : DisposableObject, IEnumerable
	{
		private readonly UltraCalendarCombo combo;
		private readonly List<DateButton> list = new List<DateButton>();

		internal DateButtonsCollection( UltraCalendarCombo combo ) { this.combo = combo; }

		/// <summary>The number of buttons.</summary>
		public int Count { get { return this.list.Count; } }

		/// <summary>Returns the button at an index.</summary>
		public DateButton this[ int index ] { get { return this.list[ index ]; } }

		/// <summary>Adds a button of a type.</summary>
		public DateButton Add( DateButtonType type )
		{
			DateButton button = new DateButton( type );
			// Buttons are created only here, so every button in the list is hooked to
			// OnButtonChanged and its later edits bubble up through the collection.
			button.SubObjectPropChanged += new PropChangeEventHandler( this.OnButtonChanged );
			this.list.Add( button );
			this.NotifyPropChange( PropertyIds.DateButton );
			return button;
		}

		/// <summary>Removes the buttons, leaving the default Today button.</summary>
		public void Reset()
		{
			// Clear raises no notification of its own. The single notice comes from Add, which
			// also hooks the new Today button, so Reset always ends with exactly one button.
			this.list.Clear();
			this.Add( DateButtonType.Today );
		}

		/// <summary>Whether the buttons differ from the default Today button.</summary>
		public bool ShouldSerialize()
		{
			// Short-circuit evaluation reads list[0] only when there is exactly one button. For
			// example, an empty collection (count 0) or a lone NullDate button returns true, while
			// a lone Today button returns false even if its caption was changed.
			return this.list.Count != 1 || this.list[ 0 ].Type != DateButtonType.Today;
		}

		private void OnButtonChanged( object sender, PropChangeInfo propChange )
		{
			// Passes the button's own change along as the inner information, so a listener sees
			// one id for any button edit and can still reach the property that changed.
			this.NotifyPropChange( PropertyIds.DateButton, propChange );
		}

		/// <summary>
		/// Enumerates a copy of the list, so adding buttons or calling Reset inside a foreach does
		/// not disturb the loop.
		/// </summary>
		public IEnumerator GetEnumerator() { return this.list.ToArray().GetEnumerator(); }
	}

	/// <summary>The designer of the calendar combo (the standard control designer).</summary>
	internal class UltraCalendarComboDesigner : System.Windows.Forms.Design.ControlDesigner { }

	/// <summary>The designer's editor of a nullable date value: the standard date editor.</summary>
	internal class NullableDateTimeEditor : System.ComponentModel.Design.DateTimeEditor { }
}

namespace Infragistics.Win.UltraWinSchedule.CalendarCombo
{
	/// <summary>A key mapped to an action of the calendar combo.</summary>
	public class KeyActionMapping : KeyActionMappingBase
	{
		/// <summary>
		/// The state enums are widened to long for the base class, which keeps states as flag
		/// values.
		/// </summary>
		public KeyActionMapping( Keys keyCode, CalendarComboAction actionCode, CalendarComboState stateDisallowed, CalendarComboState stateRequired,
			SpecialKeys specialKeysDisallowed, SpecialKeys specialKeysRequired )
			: base( keyCode, actionCode, (long)stateDisallowed, (long)stateRequired, specialKeysDisallowed, specialKeysRequired )
		{
		}

		/// <summary>The action.</summary>
		public new CalendarComboAction ActionCode { get { return (CalendarComboAction)base.ActionCode; } set { base.ActionCode = value; } }
	}

	/// <summary>The keys of the calendar combo: spin when closed, move the active day when dropped down.</summary>
	public class KeyActionMappings : KeyActionMappingsBase
	{
		private const CalendarComboState Dropped = CalendarComboState.DroppedDown;
		private const CalendarComboState ReadOnly = CalendarComboState.EditReadOnly;

		public KeyActionMappings() : base( 30 ) { }

		private void Map( Keys key, CalendarComboAction action, CalendarComboState disallowed, CalendarComboState required, SpecialKeys specialDisallowed, SpecialKeys specialRequired )
		{
			this.Add( new KeyActionMapping( key, action, disallowed, required, specialDisallowed, specialRequired ) );
		}

		public override void LoadDefaultMappings()
		{
			// A zero state requires no flag and forbids none.
			const CalendarComboState none = 0;
			// Plain Tab moves to the next control and Shift+Tab to the previous one, with Alt and
			// Ctrl forbidden. Both are forbidden while the calendar is dropped down.
			this.Map( Keys.Tab, CalendarComboAction.NextControl, Dropped, none, SpecialKeys.All, SpecialKeys.None );
			this.Map( Keys.Tab, CalendarComboAction.PreviousControl, Dropped, none, SpecialKeys.Alt | SpecialKeys.Ctrl, SpecialKeys.Shift );
			this.Map( Keys.F4, CalendarComboAction.ToggleDropDown, ReadOnly, none, SpecialKeys.All, SpecialKeys.None );
			// Alt+Up or Alt+Down opens or closes the drop-down in any state but read-only. The
			// spin and week mappings for the same keys forbid every modifier, so the Alt pair
			// never overlaps them.
			this.Map( Keys.Down, CalendarComboAction.ToggleDropDown, ReadOnly, none, SpecialKeys.None, SpecialKeys.Alt );
			this.Map( Keys.Up, CalendarComboAction.ToggleDropDown, ReadOnly, none, SpecialKeys.None, SpecialKeys.Alt );
			// Plain Up and Down spin the date only while closed and editable. When dropped down,
			// the same keys move by a week.
			this.Map( Keys.Up, CalendarComboAction.SpinUp, Dropped | ReadOnly, none, SpecialKeys.All, SpecialKeys.None );
			this.Map( Keys.Down, CalendarComboAction.SpinDown, Dropped | ReadOnly, none, SpecialKeys.All, SpecialKeys.None );
			// While dropped down, Escape cancels and Enter closes. While closed and editable,
			// Enter updates the value instead.
			this.Map( Keys.Escape, CalendarComboAction.CancelCloseUp, none, Dropped, SpecialKeys.All, SpecialKeys.None );
			this.Map( Keys.Enter, CalendarComboAction.CloseUp, none, Dropped, SpecialKeys.All, SpecialKeys.None );
			this.Map( Keys.Enter, CalendarComboAction.UpdateValue, Dropped | ReadOnly, none, SpecialKeys.All, SpecialKeys.None );
			// The arrow, page, Home, End and Space keys act on the month only while it is dropped
			// down. Each requires no modifier.
			this.Map( Keys.Left, CalendarComboAction.PreviousDay, none, Dropped, SpecialKeys.All, SpecialKeys.None );
			this.Map( Keys.Right, CalendarComboAction.NextDay, none, Dropped, SpecialKeys.All, SpecialKeys.None );
			this.Map( Keys.Up, CalendarComboAction.SameDayInPreviousWeek, none, Dropped, SpecialKeys.All, SpecialKeys.None );
			this.Map( Keys.Down, CalendarComboAction.SameDayInNextWeek, none, Dropped, SpecialKeys.All, SpecialKeys.None );
			this.Map( Keys.PageUp, CalendarComboAction.SameDayInPreviousMonth, none, Dropped, SpecialKeys.All, SpecialKeys.None );
			this.Map( Keys.PageDown, CalendarComboAction.SameDayInNextMonth, none, Dropped, SpecialKeys.All, SpecialKeys.None );
			this.Map( Keys.Home, CalendarComboAction.FirstDayOfMonth, none, Dropped, SpecialKeys.All, SpecialKeys.None );
			this.Map( Keys.End, CalendarComboAction.LastDayOfMonth, none, Dropped, SpecialKeys.All, SpecialKeys.None );
			this.Map( Keys.Space, CalendarComboAction.ToggleDaySelection, none, Dropped, SpecialKeys.All, SpecialKeys.None );
		}

		/// <summary>
		/// These mappings give the states an action needs no matter how it is invoked. DropDown has
		/// no key above but is still barred in read-only mode.
		/// </summary>
		protected override ActionStateMappingsCollection CreateActionStateMappingsCollection()
		{
			// Each action needs the states of its key above; the actions not listed need none.
			List<ActionStateMapping> list = new List<ActionStateMapping>();
			list.Add( new ActionStateMapping( CalendarComboAction.ToggleDropDown, (long)ReadOnly, 0 ) );
			list.Add( new ActionStateMapping( CalendarComboAction.DropDown, (long)ReadOnly, 0 ) );
			list.Add( new ActionStateMapping( CalendarComboAction.SpinUp, (long)ReadOnly, 0 ) );
			list.Add( new ActionStateMapping( CalendarComboAction.SpinDown, (long)ReadOnly, 0 ) );
			list.Add( new ActionStateMapping( CalendarComboAction.UpdateValue, (long)ReadOnly, 0 ) );
			// Closing, whether it cancels or keeps the value, needs the drop-down to be open.
			list.Add( new ActionStateMapping( CalendarComboAction.CancelCloseUp, 0, (long)Dropped ) );
			list.Add( new ActionStateMapping( CalendarComboAction.CloseUp, 0, (long)Dropped ) );
			return new ActionStateMappingsCollection( list.ToArray() );
		}

		/// <summary>Whether the combo's state allows the action.</summary>
		public bool IsActionAllowed( CalendarComboAction actionCode, CalendarComboState currentState )
		{
			// Casting to Enum and long selects the base overload rather than calling this method
			// again.
			return this.IsActionAllowed( (Enum)actionCode, (long)currentState );
		}
	}

	/// <summary>The events of the calendar combo in progress and those that are disabled.</summary>
	public class CalendarComboEventManager : ScheduleEventManagerBase<CalendarComboEventIds>
	{
		/// <summary>
		/// The combo argument is not stored; the manager keeps only its base state.
		/// </summary>
		internal CalendarComboEventManager( UltraCalendarCombo combo ) { }
	}

	/// <summary>The root element of the calendar combo: the editor's element (text, drop-down and spin buttons).</summary>
	public class UltraCalendarComboUIElement : ControlUIElementBase
	{
		private EmbeddableUIElementBase editorElement;

		public UltraCalendarComboUIElement( UltraCalendarCombo combo ) : base( combo ) { }

		internal UltraCalendarCombo CalendarCombo { get { return (UltraCalendarCombo)this.Control; } }

		protected override void PositionChildElements()
		{
			// The children are rebuilt on each layout. The last argument hands the editor the
			// element from the previous layout.
			this.childElementsCollection = null;
			UltraCalendarCombo combo = this.CalendarCombo;
			this.editorElement = combo.Editor.GetEmbeddableElement( this, combo.EmbeddableOwner, null, true, true, true, false, this.editorElement );
			// The editor's element fills the whole area inside the borders, holding the text and
			// the buttons.
			this.editorElement.Rect = this.RectInsideBorders;
			this.ChildElements.Add( this.editorElement );
		}
	}

	/// <summary>The root element of the drop-down: the month with its scroll buttons and the date button area.</summary>
	public class UltraCalendarDropDownUIElement : ControlUIElementBase
	{
		private readonly UltraCalendarCombo combo;

		public UltraCalendarDropDownUIElement( Control dropDownControl, UltraCalendarCombo combo ) : base( dropDownControl )
		{
			this.combo = combo;
		}

		internal UltraCalendarCombo CalendarCombo { get { return this.combo; } }

		public override UIElementBorderStyle BorderStyle { get { return this.combo.BorderStyleDropDownResolved; } }

		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			// The drop-down takes the combo's calendar appearance rather than one of its own.
			this.combo.ResolveCalendarAppearance( ref appearance, ref requestedProps );
		}

		protected override void PositionChildElements()
		{
			this.childElementsCollection = null;
			UltraCalendarCombo.ComboMetricsClass metrics = this.combo.ComboMonthSizeInfo;
			Rectangle r = this.RectInsideBorders;
			Size monthSize = metrics.MonthSize;
			VisibleMonthsCollection months = this.combo.VisibleMonths;
			Size dims = this.combo.MonthDimensionsResolved;
			// Months fill rows of dims.Width columns, which must be above zero. For example, with
			// 2 columns and i = 3, the month lands at column 1, row 1: x = r.X + monthSize.Width
			// and y = r.Y + monthSize.Height.
			for ( int i = 0; i < months.Count; i++ )
			{
				MonthUIElement month = new MonthUIElement( this, months[ i ].Month );
				month.Rect = new Rectangle( r.X + ( i % dims.Width ) * monthSize.Width, r.Y + ( i / dims.Width ) * monthSize.Height, monthSize.Width, monthSize.Height );
				this.ChildElements.Add( month );
			}

			// The check on the month count matters: the buttons are positioned from
			// ChildElements[0], which must be a month.
			if ( this.combo.ScrollButtonsVisible && months.Count > 0 )
			{
				// The button width is at least 12 and is square when the header is taller. A
				// header of 18 gives 18×18, while a header of 10 gives a 12-wide, 10-high button.
				int h = metrics.HeaderHeight, w = Math.Max( 12, h );
				Rectangle first = ( (UIElement)this.ChildElements[ 0 ] ).Rect;
				// The scroll buttons are not yet added at this point, so the last child is the
				// last month.
				Rectangle last = ( (UIElement)this.ChildElements[ this.ChildElements.Count - 1 ] ).Rect;
				MonthScrollButtonUIElement prev = new MonthScrollButtonUIElement( this, ScrollButton.Left );
				prev.Rect = new Rectangle( first.X + 2, first.Y, w, h );
				prev.Enabled = this.combo.CanScroll( ScrollButton.Left );
				this.ChildElements.Add( prev );
				MonthScrollButtonUIElement next = new MonthScrollButtonUIElement( this, ScrollButton.Right );
				// The x position comes from the last month's right edge and the y position from
				// the first month's row. With 3 months in 2 columns, the last month is in column
				// 0, so x falls at the first column's right edge.
				next.Rect = new Rectangle( last.Right - w - 2, first.Y, w, h );
				next.Enabled = this.combo.CanScroll( ScrollButton.Right );
				this.ChildElements.Add( next );
			}

			if ( this.combo.DateButtonAreaVisible && metrics.VisibleDateButtonCount > 0 )
			{
				Size button = metrics.DateButtonSize;
				int spacing = metrics.InterButtonSpacing;
				// Only VisibleDateButtonCount buttons are counted for centring. Three 60-wide
				// buttons with a spacing of 4 take 3*60 + 2*4 = 188, so in a 200-wide area x
				// starts at r.X + 6.
				int total = metrics.VisibleDateButtonCount * button.Width + ( metrics.VisibleDateButtonCount - 1 ) * spacing;
				// Math.Max keeps the row left-aligned, never starting left of the area, when the
				// buttons are wider than the area.
				int x = r.X + Math.Max( 0, ( r.Width - total ) / 2 );
				// The row sits below all dims.Height rows of months, whether or not every grid
				// cell holds a month.
				int y = r.Y + monthSize.Height * dims.Height + metrics.DateButtonAreaSpacing.Height;
				foreach ( DateButton db in this.combo.DateButtons )
				{
					// Hidden buttons are skipped and take no slot, so the visible ones stay
					// adjacent.
					if ( !db.Visible )
						continue;
					DateButtonUIElement element = new DateButtonUIElement( this, db );
					element.Rect = new Rectangle( x, y, button.Width, button.Height );
					this.ChildElements.Add( element );
					x += button.Width + spacing;
				}
			}
		}
	}
}
