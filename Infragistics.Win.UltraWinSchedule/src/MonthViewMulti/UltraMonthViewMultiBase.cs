using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win.UltraWinSchedule.MonthViewMulti;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// Base of the controls that show months of days to pick from (the calendar combo shows them in its drop-down):
	/// the calendar info and look, the visible months, their metrics, keyboard actions and change notifications.
	/// </summary>
	public abstract class UltraMonthViewMultiBase : UltraScheduleControlBase
	{
		/// <summary>The actions on the active day and the visible months.</summary>
		public enum MonthCalendarAction
		{
			PreviousControl, NextControl, FirstVisibleDay, FirstVisibleDayKeepSelection, LastVisibleDay, LastVisibleDayKeepSelection,
			FirstDayOfMonth, FirstDayOfMonthKeepSelection, LastDayOfMonth, LastDayOfMonthKeepSelection, FirstVisibleDayOfWeek,
			FirstVisibleDayOfWeekKeepSelection, LastVisibleDayOfWeek, LastVisibleDayOfWeekKeepSelection, PreviousDay, PreviousDayKeepSelection,
			NextDay, NextDayKeepSelection, SameDayInPreviousWeek, SameDayInPreviousWeekKeepSelection, SameDayInNextWeek,
			SameDayInNextWeekKeepSelection, ScrollPrevious, ScrollNext, SameDayInPreviousMonth, SameDayInPreviousMonthKeepSelection,
			SameDayInNextMonth, SameDayInNextMonthKeepSelection, CloseMonthPopup, ToggleDaySelection
		}

		private UltraCalendarLook calendarLook;
		private VisibleMonthsCollection visibleMonths;
		private MetricInfo monthSizeInfo;
		private AppearanceHolder monthPopupAppearance, scrollButtonAppearance;
		private ToolTip toolTip;
		private bool scrollButtonsVisible = true, trailingDaysVisible = true;

		#region Calendar info and look

		/// <summary>The shared look (one is created when none was set).</summary>
		public UltraCalendarLook CalendarLook
		{
			get
			{
				if ( this.calendarLook == null )
					this.CalendarLook = new UltraCalendarLook();
				return this.calendarLook;
			}
			set
			{
				if ( value == this.calendarLook )
					return;
				UltraCalendarLook old = this.calendarLook;
				if ( old != null )
					old.CalendarLookChanged -= new CalendarLookChangedEventHandler( this.CalendarLookChanged );
				this.calendarLook = value;
				if ( value != null )
					value.CalendarLookChanged += new CalendarLookChangedEventHandler( this.CalendarLookChanged );
				this.OnCalendarLookAttach( value, old );
			}
		}

		/// <summary>Called when another calendar info is attached.</summary>
		protected override void OnCalendarInfoAttach( UltraCalendarInfo newInfo, UltraCalendarInfo oldInfo )
		{
			this.MetricsChanged();
		}

		/// <summary>Called when another calendar look is attached.</summary>
		protected virtual void OnCalendarLookAttach( UltraCalendarLook newLook, UltraCalendarLook oldLook )
		{
			this.InvalidateCalendarControlUIElement();
		}

		/// <summary>Called when the calendar info changes.</summary>
		protected override void CalendarInfoChanged( object sender, CalendarInfoChangedEventArgs e )
		{
			this.InvalidateCalendarControlUIElement();
		}

		/// <summary>Called when the calendar look changes.</summary>
		protected virtual void CalendarLookChanged( object sender, CalendarLookChangedEventArgs e )
		{
			this.InvalidateCalendarControlUIElement();
		}

		#endregion Calendar info and look

		#region Notifications

		/// <summary>The appearance of the month popup.</summary>
		public AppearanceBase MonthPopupAppearance { get { return this.GetAppearance( ref this.monthPopupAppearance ); } }
		/// <summary>Whether a month popup appearance was created.</summary>
		[Browsable( false )]
		public bool HasMonthPopupAppearance { get { return this.monthPopupAppearance != null && this.monthPopupAppearance.HasAppearance; } }
		/// <summary>The appearance of the scroll buttons.</summary>
		public AppearanceBase ScrollButtonAppearance { get { return this.GetAppearance( ref this.scrollButtonAppearance ); } }
		/// <summary>Whether a scroll button appearance was created.</summary>
		[Browsable( false )]
		public bool HasScrollButtonAppearance { get { return this.scrollButtonAppearance != null && this.scrollButtonAppearance.HasAppearance; } }

		#endregion Notifications

		#region Options

		/// <summary>Whether the buttons that scroll the months are shown.</summary>
		public bool ScrollButtonsVisible
		{
			get { return this.scrollButtonsVisible; }
			set { if ( value != this.scrollButtonsVisible ) { this.scrollButtonsVisible = value; this.DirtyCalendarElements(); } }
		}

		/// <summary>Whether the days of the months before and after a month are shown in its grid.</summary>
		public bool TrailingDaysVisible
		{
			get { return this.trailingDaysVisible; }
			set { if ( value != this.trailingDaysVisible ) { this.trailingDaysVisible = value; this.InvalidateCalendarControlUIElement(); } }
		}

		/// <summary>Whether the day of week captions are the short or the long names.</summary>
		public DayOfWeekCaptionStyle DayOfWeekCaptionStyle { get; set; }

		/// <summary>Whether alternate months use other appearances (not used by this calendar).</summary>
		public bool UseAlternateMonthAppearances { get { return false; } }

		/// <summary>Whether the elements follow the operating system's theme.</summary>
		public bool SupportThemes { get { return false; } }

		/// <summary>How translucent colors are blended.</summary>
		public AlphaBlendMode AlphaBlendMode { get { return AlphaBlendMode.Optimized; } }

		/// <summary>The style of the buttons.</summary>
		public UIElementButtonStyle ButtonStyle { get { return UIElementButtonStyle.Default; } }

		/// <summary>True while painting is suspended.</summary>
		[Browsable( false )]
		public bool IsUpdating { get { return false; } }

		internal bool IsDesignMode { get { return this.DesignMode; } }

		/// <summary>The day a Shift-extended selection starts from.</summary>
		internal object PivotItem { get; set; }

		/// <summary>The rules of the mouse selection (the calendar info's day selection type rules it here).</summary>
		internal object SelectionStrategy { get; set; }

		/// <summary>The tool tip of the calendar; made again when it was disposed.</summary>
		[Browsable( false )]
		public ToolTip ToolTip
		{
			get
			{
				if ( this.toolTip == null )
				{
					this.toolTip = new ToolTip();
					this.toolTip.Disposed += delegate( object s, EventArgs e ) { if ( s == this.toolTip ) this.toolTip = null; };
				}
				return this.toolTip;
			}
		}

		/// <summary>Whether the user may select whole weeks (not in this calendar).</summary>
		protected virtual bool AllowWeekSelectionDefault { get { return false; } }

		/// <summary>Whether the user may select whole months (not in this calendar).</summary>
		protected virtual bool AllowMonthSelectionDefault { get { return false; } }

		/// <summary>Whether the calendar takes the focus on a click.</summary>
		protected virtual bool ShouldCalendarReceiveFocus() { return true; }

		/// <summary>Whether the calendar element draws the calendar border style.</summary>
		internal protected virtual bool UseCalendarBorderStyle { get { return true; } }

		#endregion Options

		#region Months

		/// <summary>The months shown.</summary>
		[Browsable( false )]
		public VisibleMonthsCollection VisibleMonths
		{
			get
			{
				if ( this.visibleMonths == null )
					this.visibleMonths = new VisibleMonthsCollection( this );
				return this.visibleMonths;
			}
		}

		/// <summary>The columns and rows of months shown.</summary>
		[Browsable( false )]
		public Size MonthDimensionsResolved { get { return new Size( 1, 1 ); } }

		/// <summary>The metrics of the months.</summary>
		internal MetricInfo MonthSizeInfo
		{
			get
			{
				if ( this.monthSizeInfo == null )
					this.monthSizeInfo = this.CreateMonthSizeInfo();
				return this.monthSizeInfo;
			}
		}

		/// <summary>Creates the metrics object.</summary>
		internal virtual MetricInfo CreateMonthSizeInfo() { return new MetricInfo( this ); }

		/// <summary>Makes the metrics be measured again.</summary>
		protected virtual void MetricsChanged()
		{
			this.MonthSizeInfo.Dirty();
		}

		/// <summary>Fits the control to its months where it can.</summary>
		protected virtual void AdjustSizeIfPossible() { }

		/// <summary>Whether the months can scroll that way within MinDate and MaxDate.</summary>
		internal bool CanScroll( ScrollButton direction )
		{
			if ( this.VisibleMonths.Count == 0 )
				return false;
			if ( direction == ScrollButton.Left || direction == ScrollButton.Up )
				return this.VisibleMonths[ 0 ].FirstDate > this.CalendarInfo.MinDate;
			VisibleMonth last = this.VisibleMonths[ this.VisibleMonths.Count - 1 ];
			return last.FirstDate.AddMonths( 1 ) <= this.CalendarInfo.MaxDate;
		}

		/// <summary>Scrolls the months; raises BeforeMonthScroll (which may cancel), VisibleMonthsChanged and AfterMonthScroll.</summary>
		internal bool ScrollMonths( int count )
		{
			if ( count == 0 || !this.CanScroll( count < 0 ? ScrollButton.Left : ScrollButton.Right ) )
				return false;
			BeforeMonthScrollEventArgs e = new BeforeMonthScrollEventArgs( count );
			this.OnBeforeMonthScroll( e );
			if ( e.Cancel || e.ScrollCount == 0 )
				return false;
			this.VisibleMonths.SetFirstMonth( this.VisibleMonths[ 0 ].FirstDate.AddMonths( e.ScrollCount ) );
			this.OnAfterMonthScroll( EventArgs.Empty );
			return true;
		}

		/// <summary>Scrolls the months so that the month is shown.</summary>
		internal void InternalEnsureVisible( Month month )
		{
			if ( month == null )
				return;
			if ( this.VisibleMonths.IndexOf( month.FirstDate ) < 0 )
				this.VisibleMonths.SetFirstMonth( month.FirstDate );
		}

		internal void InternalEnsureVisible( DateTime date )
		{
			this.InternalEnsureVisible( this.CalendarInfo.GetMonth( date.Year, date.Month ) );
		}

		internal void OnVisibleMonthsChangedInternal()
		{
			this.DirtyCalendarElements();
			this.VerifyScrollButtonsEnabled();
			this.OnVisibleMonthsChanged( EventArgs.Empty );
		}

		#endregion Months

		#region Elements

		/// <summary>The root element the months are drawn in.</summary>
		internal protected abstract ControlUIElementBase CalendarControlUIElement();

		/// <summary>The border style of the calendar element.</summary>
		protected virtual UIElementBorderStyle CalendarControlBorderStyleResolved() { return UIElementBorderStyle.Solid; }

		internal UIElementBorderStyle InternalCalendarControlBorderStyle { get { return this.CalendarControlBorderStyleResolved(); } }

		/// <summary>Repaints the calendar element.</summary>
		protected virtual void InvalidateCalendarControlUIElement() { }

		/// <summary>Lays the calendar elements out again.</summary>
		protected virtual void DirtyCalendarElements() { }

		/// <summary>Enables the scroll buttons that can scroll.</summary>
		protected virtual void VerifyScrollButtonsEnabled() { }

		/// <summary>Resolves the appearance of the calendar.</summary>
		internal protected virtual void ResolveCalendarAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			if ( ( requestedProps & AppearancePropFlags.BackColor ) != 0 && !appearance.HasPropertyBeenSet( AppearancePropFlags.BackColor ) )
				appearance.BackColor = SystemColors.Window;
			if ( ( requestedProps & AppearancePropFlags.ForeColor ) != 0 && !appearance.HasPropertyBeenSet( AppearancePropFlags.ForeColor ) )
				appearance.ForeColor = SystemColors.WindowText;
		}

		/// <summary>Sets the font of an appearance from the calendar's appearances.</summary>
		internal protected virtual void InitializeFontOverride( ref AppearanceData appearance ) { }

		/// <summary>The font the calendar is drawn with.</summary>
		internal Font CreateCalendarFont()
		{
			AppearanceData app = new AppearanceData();
			AppearancePropFlags flags = AppearancePropFlags.FontData;
			this.ResolveCalendarAppearance( ref app, ref flags );
			this.InitializeFontOverride( ref app );
			return app.CreateFont( this.Font ) ?? (Font)this.Font.Clone();
		}

		#endregion Elements

		#region Mouse selection

		/// <summary>A day was clicked: it becomes the active day and, when days may be selected, the selected day.</summary>
		internal void OnDayClicked( Day day )
		{
			if ( day == null || !day.Selectable )
				return;
			if ( this.ShouldCalendarReceiveFocus() )
				this.Focus();
			this.CalendarInfo.ActiveDay = day;
			if ( this.CalendarInfo.SelectTypeDay != CalendarSelectType.None )
			{
				bool changed = false;
				this.CalendarInfo.SelectedDateRanges.ApplySelectionChange( null, day.Date, day.Date, true, true, ref changed );
			}
			this.PivotItem = day;
			this.InternalEnsureVisible( day.Month );
		}

		internal void InternalOnSelectionMouseUp()
		{
			MouseMessageInfo info = new MouseMessageInfo();
			this.OnSelectionMouseUp( ref info );
		}

		/// <summary>The mouse button was released after a selection.</summary>
		protected virtual void OnSelectionMouseUp( ref MouseMessageInfo msginfo ) { }

		#endregion Mouse selection

		#region Actions

		/// <summary>Performs a calendar action on the active day or the visible months.</summary>
		internal bool PerformCalendarAction( MonthCalendarAction action, bool shift, bool control )
		{
			UltraCalendarInfo info = this.CalendarInfo;
			switch ( action )
			{
				case MonthCalendarAction.PreviousControl:
				case MonthCalendarAction.NextControl:
					return this.Parent != null && this.Parent.SelectNextControl( this, action == MonthCalendarAction.NextControl, true, true, true );
				case MonthCalendarAction.ScrollPrevious:
					return this.ScrollMonths( -1 );
				case MonthCalendarAction.ScrollNext:
					return this.ScrollMonths( 1 );
				case MonthCalendarAction.CloseMonthPopup:
					return false;
				case MonthCalendarAction.ToggleDaySelection:
				{
					if ( info.ActiveDay == null )
						return false;
					DateTime d = info.ActiveDay.Date;
					bool changed = false;
					if ( info.ActiveDay.Selected )
						info.SelectedDateRanges.Clear();
					else
						info.SelectedDateRanges.ApplySelectionChange( null, d, d, true, true, ref changed );
					return true;
				}
			}

			DateTime active = info.ActiveDay != null ? info.ActiveDay.Date : DateTime.Today;
			string name = action.ToString();
			bool keepSelection = name.EndsWith( "KeepSelection" );
			DateTime target;
			ClosestDayToReturn direction = ClosestDayToReturn.OnOrAfter;
			DateTime firstVisible = this.VisibleMonths.Count > 0 ? this.VisibleMonths[ 0 ].FirstDate : new DateTime( active.Year, active.Month, 1 );
			DateTime lastVisible = this.VisibleMonths.Count > 0 ? this.VisibleMonths[ this.VisibleMonths.Count - 1 ].FirstDate.AddMonths( 1 ).AddDays( -1 ) : firstVisible.AddMonths( 1 ).AddDays( -1 );
			int fromWeekStart = ( (int)active.DayOfWeek - (int)info.FirstDayOfWeek + 7 ) % 7;
			switch ( name.Replace( "KeepSelection", "" ) )
			{
				case "PreviousDay": target = active.AddDays( -1 ); direction = ClosestDayToReturn.OnOrBefore; break;
				case "NextDay": target = active.AddDays( 1 ); break;
				case "SameDayInPreviousWeek": target = active.AddDays( -7 ); direction = ClosestDayToReturn.OnOrBefore; break;
				case "SameDayInNextWeek": target = active.AddDays( 7 ); break;
				case "SameDayInPreviousMonth": target = active.AddMonths( -1 ); direction = ClosestDayToReturn.OnOrBefore; break;
				case "SameDayInNextMonth": target = active.AddMonths( 1 ); break;
				case "FirstDayOfMonth": target = new DateTime( active.Year, active.Month, 1 ); break;
				case "LastDayOfMonth": target = new DateTime( active.Year, active.Month, DateTime.DaysInMonth( active.Year, active.Month ) ); direction = ClosestDayToReturn.OnOrBefore; break;
				case "FirstVisibleDay": target = firstVisible; break;
				case "LastVisibleDay": target = lastVisible; direction = ClosestDayToReturn.OnOrBefore; break;
				case "FirstVisibleDayOfWeek": target = active.AddDays( -fromWeekStart ); break;
				case "LastVisibleDayOfWeek": target = active.AddDays( 6 - fromWeekStart ); direction = ClosestDayToReturn.OnOrBefore; break;
				default: return false;
			}
			DateTime date = target;
			if ( !info.GetClosestSelectableDate( target, direction, ref date ) )
				return false;
			Day day = info.GetDay( date, true );
			info.ActiveDay = day;
			if ( !keepSelection && info.SelectTypeDay != CalendarSelectType.None )
			{
				bool changed = false;
				info.SelectedDateRanges.ApplySelectionChange( null, date, date, true, true, ref changed );
			}
			this.InternalEnsureVisible( day.Month );
			return true;
		}

		#endregion Actions

		#region Events

		protected virtual void OnBeforeDisplayDayToolTip( DayToolTipEventArgs e ) { }
		protected virtual void OnBeforeMonthScroll( BeforeMonthScrollEventArgs e ) { }
		protected virtual void OnAfterMonthScroll( EventArgs e ) { }
		protected virtual void OnVisibleMonthsChanged( EventArgs e ) { }
		protected virtual void OnBeforeDisplayMonthPopup( BeforeDisplayMonthPopupEventArgs e ) { }
		protected virtual void OnAfterDisplayMonthPopup( AfterDisplayMonthPopupEventArgs e ) { }

		#endregion Events

		#region MetricInfo

		/// <summary>The sizes of the parts of a month: day cells, captions, header, and the size that shows all months.</summary>
		internal class MetricInfo
		{
			private readonly UltraMonthViewMultiBase control;
			private int version, cachedVersion = -1;
			private Size daySize, monthSize;
			private int headerHeight, dayOfWeekHeight;

			internal MetricInfo( UltraMonthViewMultiBase control ) { this.control = control; }

			internal void Dirty() { this.version++; }

			/// <summary>A number that changes each time the metrics must be measured again.</summary>
			internal int Version { get { return this.version; } }

			/// <summary>Measures the parts again when they are out of date.</summary>
			internal void UpdateSizeCache()
			{
				if ( this.cachedVersion == this.version )
					return;
				this.cachedVersion = this.version;
				using ( Font font = this.control.CreateCalendarFont() )
				using ( Graphics g = DrawUtility.CreateReferenceGraphics( this.control ) )
				{
					Size digits = this.MeasureString( "00", font, g );
					Size adjust = this.GetTextUIElementAdjustment( font, g );
					this.daySize = new Size( digits.Width + adjust.Width + 6, digits.Height + adjust.Height + 2 );
					this.dayOfWeekHeight = this.daySize.Height;
					this.headerHeight = digits.Height + 8;
				}
				this.monthSize = new Size( this.daySize.Width * 7 + 8, this.headerHeight + this.dayOfWeekHeight + this.daySize.Height * 6 + 6 );
			}

			internal Size DaySize { get { this.UpdateSizeCache(); return this.daySize; } }
			internal int HeaderHeight { get { this.UpdateSizeCache(); return this.headerHeight; } }
			internal int DayOfWeekHeight { get { this.UpdateSizeCache(); return this.dayOfWeekHeight; } }
			internal Size MonthSize { get { this.UpdateSizeCache(); return this.monthSize; } }

			/// <summary>The size of the calendar element that shows all visible months with its borders.</summary>
			public virtual Size SizeToShowAllMonths
			{
				get
				{
					Size dims = this.control.MonthDimensionsResolved;
					return this.GetPotentialControlSize( dims.Width, dims.Height, DayOfWeekDisplayStyle.AllMonths, ResizeMode.Default,
						UIElementBorderStyle.None, this.control.InternalCalendarControlBorderStyle );
				}
			}

			/// <summary>The size a calendar of the given columns and rows of months takes.</summary>
			public virtual Size GetPotentialControlSize( int columns, int rows, DayOfWeekDisplayStyle dayOfWeekDisplayStyle, ResizeMode resizeMode,
				UIElementBorderStyle borderStyleControl, UIElementBorderStyle borderStyleCalendar )
			{
				this.UpdateSizeCache();
				Size size = new Size( this.monthSize.Width * columns, this.monthSize.Height * rows );
				this.AdjustSizeForBorder( ref size, borderStyleCalendar, false );
				this.AdjustSizeForBorder( ref size, borderStyleControl, false );
				return size;
			}

			/// <summary>The largest month size that fits, and how many months fit across and down.</summary>
			protected virtual Size internalGetMaxMonthSize( int width, int height, out int monthsWide, out int monthsHigh )
			{
				this.UpdateSizeCache();
				monthsWide = Math.Max( 1, width / Math.Max( 1, this.monthSize.Width ) );
				monthsHigh = Math.Max( 1, height / Math.Max( 1, this.monthSize.Height ) );
				return this.monthSize;
			}

			internal Size GetMaxMonthSize( int width, int height, out int monthsWide, out int monthsHigh )
			{
				return this.internalGetMaxMonthSize( width, height, out monthsWide, out monthsHigh );
			}

			/// <summary>Grows a content size by the widths of a border style; with verticalOnly false on all four sides, else on top and bottom.</summary>
			internal void AdjustSizeForBorder( ref Size size, UIElementBorderStyle borderStyle, bool verticalOnly )
			{
				UIElementBorderWidths w = DrawUtility.CalculateBorderWidths( borderStyle, Border3DSide.All );
				size = new Size( size.Width + ( verticalOnly ? 0 : w.Left + w.Right ), size.Height + w.Top + w.Bottom );
			}

			/// <summary>The space a text element adds around its measured text.</summary>
			internal Size GetTextUIElementAdjustment( Font font, Graphics graphics )
			{
				return new Size( 4, 2 );
			}

			/// <summary>The size of a text in a font.</summary>
			internal Size MeasureString( string text, Font font, Graphics graphics )
			{
				SizeF size = graphics.MeasureString( string.IsNullOrEmpty( text ) ? " " : text, font );
				return new Size( (int)Math.Ceiling( size.Width ), (int)Math.Ceiling( size.Height ) );
			}
		}

		#endregion MetricInfo
	}

	/// <summary>A month shown by a calendar, with the element that draws it.</summary>
	public class VisibleMonth
	{
		internal VisibleMonth( Month month ) { this.Month = month; }
		/// <summary>The month.</summary>
		public Month Month { get; private set; }
		/// <summary>The first day of the month.</summary>
		public DateTime FirstDate { get { return this.Month.FirstDate; } }
		/// <summary>The element that draws the month, when drawn.</summary>
		public UIElement UIElement { get { return this.Month.UIElement; } }
	}

	/// <summary>The months a calendar shows, from its first month on.</summary>
	public class VisibleMonthsCollection : IEnumerable
	{
		private readonly UltraMonthViewMultiBase control;
		private readonly List<VisibleMonth> months = new List<VisibleMonth>();
		private DateTime firstMonth = new DateTime( DateTime.Today.Year, DateTime.Today.Month, 1 );

		internal VisibleMonthsCollection( UltraMonthViewMultiBase control ) { this.control = control; }

		/// <summary>The number of months.</summary>
		public int Count { get { this.Verify(); return this.months.Count; } }

		/// <summary>Returns the month at an index.</summary>
		public VisibleMonth this[ int index ] { get { this.Verify(); return this.months[ index ]; } }

		internal int IndexOf( DateTime firstDate )
		{
			this.Verify();
			for ( int i = 0; i < this.months.Count; i++ )
				if ( this.months[ i ].FirstDate == firstDate )
					return i;
			return -1;
		}

		/// <summary>Builds the months again from the first month for the control's columns and rows.</summary>
		public void Reset()
		{
			this.months.Clear();
		}

		private void Verify()
		{
			if ( this.months.Count > 0 )
				return;
			Size dims = this.control.MonthDimensionsResolved;
			for ( int i = 0; i < dims.Width * dims.Height; i++ )
			{
				DateTime d = this.firstMonth.AddMonths( i );
				this.months.Add( new VisibleMonth( this.control.CalendarInfo.GetMonth( d.Year, d.Month ) ) );
			}
		}

		internal void SetFirstMonth( DateTime date )
		{
			DateTime first = new DateTime( date.Year, date.Month, 1 );
			if ( first == this.firstMonth && this.months.Count > 0 )
				return;
			this.firstMonth = first;
			this.Reset();
			this.control.OnVisibleMonthsChangedInternal();
		}

		public IEnumerator GetEnumerator() { this.Verify(); return this.months.GetEnumerator(); }
	}

	/// <summary>The appearance settings of a month (a source of look notifications).</summary>
	public class MonthLook { }

	/// <summary>The mouse message a selection ended with.</summary>
	public struct MouseMessageInfo
	{
		/// <summary>The button.</summary>
		public MouseButtons Button;
		/// <summary>The point, in client coordinates.</summary>
		public Point Point;
	}
}
