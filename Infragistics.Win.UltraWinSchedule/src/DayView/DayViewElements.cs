/*
 * Lays out and draws the day view's elements. The root element sets the main element beside the
 * scroll bar, and the heading area stacks the day headers over the all-day event area. All-day
 * events are placed by day widths and rows, and each day stacks its visible time slots and places
 * its timed appointments in side-by-side columns. Slot, header and main elements are taken back
 * from the previous layout with ExtractExistingElement and updated, while event and appointment
 * elements are made new on each layout. Appearances come from the UltraDayView resolve methods.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinSchedule.DayView
{
	/// <summary>The root element of the day view: its border and the main element beside the scroll bar.</summary>
	public class DayViewControlUIElement : ControlUIElementBase
	{
		public DayViewControlUIElement( UltraDayView dayView ) : base( dayView ) { }

		internal UltraDayView DayView { get { return (UltraDayView)this.Control; } }

		public override UIElementBorderStyle BorderStyle
		{
			// Default is shown as Solid; any other style is passed through unchanged.
			get { return this.DayView.BorderStyle == UIElementBorderStyle.Default ? UIElementBorderStyle.Solid : this.DayView.BorderStyle; }
		}

		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			this.DayView.ResolveDayHeaderAppearance( ref appearance, ref requestedProps );
		}

		protected override void PositionChildElements()
		{
			// A new layout of the control lays out every element again: the elements keep their rectangles
			// when only the schedule changed.
			DirtyDescendants( this );
			// The scroll bar metrics are verified before its visibility and width are read below.
			this.DayView.VerifyScrollbarMetrics();

			UIElementsCollection old = this.ChildElements;
			this.childElementsCollection = null;
			// Reusing the previous main element keeps its state across layouts; a new one is made
			// only on the first layout.
			MainUIElement main = (MainUIElement)UIElement.ExtractExistingElement( old, typeof( MainUIElement ), true );
			if ( main == null )
				main = new MainUIElement( this );
			Rectangle r = this.RectInsideBorders;
			Control scrollBar = this.DayView.ScrollBarControl;
			// The width is clamped at zero. A 10-wide area with a 17-wide scroll bar gives 0
			// rather than -7.
			if ( scrollBar.Visible )
				r.Width = Math.Max( 0, r.Width - scrollBar.Width );
			main.Rect = r;
			this.ChildElements.Add( main );
		}

		/// <summary>
		/// Marks every descendant, but not the element itself, by walking the tree depth first.
		/// </summary>
		private static void DirtyDescendants( UIElement element )
		{
			foreach ( UIElement child in element.ChildElements )
			{
				child.DirtyChildElements( false );
				DirtyDescendants( child );
			}
		}
	}

	/// <summary>Base of the time slot descriptor elements.</summary>
	public abstract class DescriptorUIElementBase : UIElement
	{
		/// <summary>The space left beside the descriptor text.</summary>
		public const int DESCRIPTOR_HORIZONTAL_PADDING = 30;

		protected DescriptorUIElementBase( UIElement parent ) : base( parent ) { }
	}

	/// <summary>The hour text of a time slot descriptor.</summary>
	public class HourUIElement : TextUIElement
	{
		public HourUIElement( UIElement parent ) : base( parent, string.Empty ) { }

		private UltraDayView DayView { get { return (UltraDayView)this.Control; } }

		// With several slots an hour the hour is drawn large at the top left of its descriptor, beside the minutes.
		private bool Large { get { return this.DayView.TimeSlotsPerDescriptor > 1 && this.Parent != null; } }

		/// <summary>
		/// A large hour spans the parent from its left edge to 8 pixels short of the minute text,
		/// and is at most the slot height plus 6 tall. With the parent at X 0 and Right 60, and
		/// minutes 20 wide, the width is 60 - 20 - 8 = 32. A slot height of 20 gives a height of
		/// min(parent height, 26).
		/// </summary>
		public override Rectangle RectInsideBorders
		{
			get
			{
				Rectangle r = base.RectInsideBorders;
				if ( !this.Large )
					return r;
				Rectangle p = this.Parent.RectInsideBorders;
				int right = p.Right - this.DayView.TimeSlotDescriptorAreaMetrics.MinuteSize.Width - 8;
				return new Rectangle( p.X, p.Y, Math.Max( 0, right - p.X ), Math.Min( p.Height, this.DayView.TimeSlotHeight + 6 ) );
			}
		}

		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			// The flag is read before the resolve call, which takes requestedProps by reference
			// and may change it. An 8-point font grows to 12.8 points when large.
			bool font = ( requestedProps & AppearancePropFlags.FontData ) != 0;
			this.DayView.ResolveTimeSlotDescriptorAppearance( ref appearance, ref requestedProps );
			if ( font && this.Large )
				appearance.FontData.SizeInPoints = appearance.FontData.SizeInPoints * 1.6f;
			base.InitAppearance( ref appearance, ref requestedProps );
		}
	}

	/// <summary>The empty corner above the time slot descriptors.</summary>
	public class TopLeftAreaUIElement : UIElement
	{
		public TopLeftAreaUIElement( UIElement parent ) : base( parent ) { }

		/// <summary>
		/// The corner always has a raised border, whatever the control's settings.
		/// </summary>
		public override UIElementBorderStyle BorderStyle { get { return UIElementBorderStyle.RaisedSoft; } }

		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			( (UltraDayView)this.Control ).ResolveDayHeaderAppearance( ref appearance, ref requestedProps );
		}
	}

	/// <summary>The heading above the days: the day headers and the all-day event area.</summary>
	public class HeadingAreaUIElement : UIElement
	{
		public HeadingAreaUIElement( UIElement parent ) : base( parent ) { }

		internal UltraDayView DayView { get { return (UltraDayView)this.Control; } }

		protected override void PositionChildElements()
		{
			// Both children are taken back from the old collection when present, so they survive a
			// new layout.
			UIElementsCollection old = this.ChildElements;
			this.childElementsCollection = null;

			DayHeaderAreaUIElement headers = (DayHeaderAreaUIElement)UIElement.ExtractExistingElement( old, typeof( DayHeaderAreaUIElement ), true );
			if ( headers == null )
				headers = new DayHeaderAreaUIElement( this );
			Rectangle r = this.RectInsideBorders;
			r.Height = this.DayView.DayHeaderHeight;
			headers.Rect = r;
			this.ChildElements.Add( headers );

			AllDayEventAreaUIElement allDay = (AllDayEventAreaUIElement)UIElement.ExtractExistingElement( old, typeof( AllDayEventAreaUIElement ), true );
			if ( allDay == null )
				allDay = new AllDayEventAreaUIElement( this );
			// The all-day area takes what is left below the headers. An area 60 high with headers
			// of 20 gives y + 20 and a height of 40. Headers taller than the area give a height of
			// 0.
			r = this.RectInsideBorders;
			r.Y += this.DayView.DayHeaderHeight;
			r.Height = Math.Max( 0, r.Height - this.DayView.DayHeaderHeight );
			allDay.Rect = r;
			this.ChildElements.Add( allDay );
		}
	}

	/// <summary>The header of one visible day: its date; a click selects the day.</summary>
	public class DayHeaderUIElement : UIElement
	{
		private int visibleDayIndex;

		public DayHeaderUIElement( UIElement parent, int visibleDayIndex ) : base( parent )
		{
			this.visibleDayIndex = visibleDayIndex;
		}

		internal UltraDayView DayView { get { return (UltraDayView)this.Control; } }

		internal int VisibleDayIndex { get { return this.visibleDayIndex; } set { this.visibleDayIndex = value; } }

		/// <summary>
		/// An index past the current days, for example after days are removed, gives null.
		/// Selection, appearance and drawing then treat the header as having no day.
		/// </summary>
		internal VisibleDay VisibleDay { get { return this.visibleDayIndex < this.DayView.VisibleDays.Count ? this.DayView.VisibleDays[ this.visibleDayIndex ] : null; } }

		/// <summary>
		/// Selection is looked up by the day's date in SelectedVisibleDays.
		/// </summary>
		private bool IsSelected { get { return this.VisibleDay != null && this.DayView.SelectedVisibleDays[ this.VisibleDay.Date ] != null; } }

		public override ISelectableItem SelectableItem { get { return this.VisibleDay; } }

		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			if ( this.IsSelected )
				this.DayView.ResolveSelectedDayHeaderAppearance( ref appearance, ref requestedProps );
			else
				this.DayView.ResolveDayHeaderAppearance( ref appearance, ref requestedProps );
		}

		protected override void DrawForeground( ref UIElementDrawParams drawParams )
		{
			VisibleDay day = this.VisibleDay;
			if ( day == null )
				return;
			Rectangle r = this.RectInsideBorders;
			Font baseFont = this.DayView.Font;
			// CreateFont may return null, in which case the control's font is used. Only a font
			// created here is disposed afterwards.
			Font font = drawParams.AppearanceData.CreateFont( baseFont );
			Font drawFont = font ?? baseFont;
			// The longest form that fits the header's width is shown.
			string text = null;
			// The formats are tried from longest to shortest. If none fits, the loop ends on the
			// last, shortest form, and that text is still drawn.
			foreach ( string format in new string[] { "D", "ddd, MMM d", "M/d" } )
			{
				text = day.Date.ToString( format );
				if ( drawParams.Graphics.MeasureString( text, drawFont ).Width <= r.Width )
					break;
			}
			UltraScheduleControlBase.DrawText( ref drawParams, text, r, drawFont, drawParams.AppearanceData.ForeColor, StringAlignment.Center );
			if ( font != null )
				font.Dispose();
		}
	}

	/// <summary>The area of the events that take whole days (all-day appointments, holidays, appointments over midnight).</summary>
	public class AllDayEventAreaUIElement : UIElement
	{
		/// <summary>The space above and below each row of events.</summary>
		public const int ALLDAYEVENT_VERTICAL_PADDING = 2;

		public AllDayEventAreaUIElement( UIElement parent ) : base( parent ) { }

		internal UltraDayView DayView { get { return (UltraDayView)this.Control; } }

		protected override bool ClipChildren { get { return true; } }

		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			this.DayView.ResolveAllDayEventAreaAppearance( ref appearance, ref requestedProps );
		}

		protected override void PositionChildElements()
		{
			this.childElementsCollection = null;
			UltraDayView dayView = this.DayView;
			foreach ( AllDayEvent ev in dayView.AllDayEventManager.Events )
			{
				// Events with a negative row have no row in the area and get no element.
				if ( ev.Row < 0 )
					continue;
				Rectangle r = this.RectInsideBorders;
				// Each event is inset 2 pixels on each side. With days 100 wide, an event from day
				// 1 to day 2 starts at r.X + 100 + 2. Its width is 200 + 100 - 100 - 4 = 196.
				r.X += dayView.GetWidthOfPreceedingVisibleDays( ev.StartDay ) + 2;
				r.Width = dayView.GetWidthOfPreceedingVisibleDays( ev.EndDay ) + dayView.GetVisibleDayWidth( ev.EndDay ) - dayView.GetWidthOfPreceedingVisibleDays( ev.StartDay ) - 4;
				// The y position is the sum of the heights of the rows above; the height is that
				// of the event's own row.
				r.Y += dayView.AllDayEventManager.GetHeightOfPreceedingRows( ev.Row );
				r.Height = dayView.AllDayEventManager.GetRowHeight( ev.Row );
				AllDayEventUIElement element = new AllDayEventUIElement( this, ev.EventReference );
				element.Rect = r;
				this.ChildElements.Add( element );
			}
		}

		protected override void OnDoubleClick( bool adjustableArea )
		{
			UltraDayView dayView = this.DayView;
			if ( !dayView.AutoAppointmentDialog || dayView.VisibleDays.Count == 0 )
				return;
			// Steps right while the cursor is at or past the next day's left edge; the last day
			// catches any point further right. With days 100 wide, an area X of 50 and a cursor X
			// of 170, the index stops at 1, since 170 ≥ 150 but 170 < 250.
			Point p = dayView.PointToClient( Cursor.Position );
			int index = 0;
			while ( index < dayView.VisibleDays.Count - 1 && p.X >= this.RectInsideBorders.X + dayView.GetWidthOfPreceedingVisibleDays( index + 1 ) )
				index++;
			// Any in-place edit is ended before the dialog opens for the chosen day.
			dayView.InPlaceApptEditManager.EndCurrentEdit( true );
			dayView.DisplayAppointmentDialog( true, dayView.VisibleDays[ index ].Date );
		}
	}

	/// <summary>One event of the all-day area.</summary>
	public class AllDayEventUIElement : UIElement
	{
		internal static readonly string FONT_NAME = "Tahoma";
		internal static readonly int FONT_SIZE = 8;

		public AllDayEventUIElement( UIElement parent, object eventReference ) : base( parent )
		{
			this.PrimaryContext = eventReference;
		}

		internal UltraDayView DayView { get { return (UltraDayView)this.Control; } }

		public override UIElementBorderStyle BorderStyle { get { return UIElementBorderStyle.Solid; } }

		/// <summary>
		/// Only appointments are selectable. Other event contexts give null.
		/// </summary>
		public override ISelectableItem SelectableItem { get { return this.PrimaryContext as Appointment; } }

		internal Rectangle InPlaceEditorBounds
		{
			get
			{
				Rectangle r = this.RectInsideBorders;
				// The editor sits 1 pixel inside the event's borders on every side.
				r.Inflate( -1, -1 );
				return r;
			}
		}

		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			this.DayView.ResolveAllDayEventAppearance( this.PrimaryContext, ref appearance, ref requestedProps );
		}

		protected override void DrawForeground( ref UIElementDrawParams drawParams )
		{
			Appointment appointment = this.PrimaryContext as Appointment;
			// While this appointment is being edited in place, no text is drawn under the editor.
			if ( appointment != null && this.DayView.InPlaceApptEditManager.EditInProgress && this.DayView.InPlaceApptEditManager.Appointment == appointment )
				return;
			// The text comes from the context's ToString, whatever kind of event it holds.
			string text = this.PrimaryContext.ToString();
			Font font = drawParams.AppearanceData.CreateFont( this.DayView.Font );
			UltraScheduleControlBase.DrawText( ref drawParams, text, this.RectInsideBorders, font ?? this.DayView.Font, drawParams.AppearanceData.ForeColor, StringAlignment.Center );
			if ( font != null )
				font.Dispose();
		}

		protected override bool OnMouseUp( MouseEventArgs e )
		{
			Appointment appointment = this.PrimaryContext as Appointment;
			// The appointment gets the mouse-up first; the base handling then decides the return
			// value.
			if ( appointment != null )
				appointment.OnMouseUp( this, e );
			return base.OnMouseUp( e );
		}

		protected override void OnDoubleClick( bool adjustableArea )
		{
			Appointment appointment = this.PrimaryContext as Appointment;
			// Only appointments open the dialog, and only when AutoAppointmentDialog is set.
			if ( appointment != null && this.DayView.AutoAppointmentDialog )
			{
				this.DayView.InPlaceApptEditManager.EndCurrentEdit( true );
				this.DayView.CalendarInfo.DisplayAppointmentDialog( appointment );
			}
		}
	}

	/// <summary>One visible day: its time slots and the appointments over them, overlapping ones side by side.</summary>
	public class DayUIElement : UIElement
	{
		private bool isFirstVisibleDay;

		public DayUIElement( UIElement parent, bool isFirstVisibleDay, DateTime date ) : base( parent )
		{
			this.isFirstVisibleDay = isFirstVisibleDay;
			// Only the date part is kept, so the context compares by day.
			this.PrimaryContext = date.Date;
		}

		internal UltraDayView DayView { get { return (UltraDayView)this.Control; } }

		internal DateTime Date
		{
			get { return (DateTime)this.PrimaryContext; }
			// Only a move to another day marks the children for a new layout. The same day at
			// another time changes nothing.
			set { if ( value.Date != this.Date ) { this.PrimaryContext = value.Date; this.DirtyChildElements( false ); } }
		}

		internal bool IsFirstVisibleDay { get { return this.isFirstVisibleDay; } set { this.isFirstVisibleDay = value; } }

		protected override bool ClipChildren { get { return true; } }

		protected override void PositionChildElements()
		{
			UltraDayView dayView = this.DayView;
			UIElementsCollection old = this.ChildElements;
			this.childElementsCollection = null;

			int first = dayView.FirstVisibleTimeSlotIndex;
			int last = dayView.LastVisibleTimeSlotIndex;
			int h = dayView.TimeSlotHeight;
			Rectangle area = this.RectInsideBorders;
			// With no visible slots, the day is left with no children.
			if ( dayView.TotalVisibleTimeSlots < 1 )
				return;

			for ( int i = first; i <= last; i++ )
			{
				// Old slot elements are taken back one by one and updated. A new one is created
				// only when the old collection runs out.
				TimeSlotUIElement slot = (TimeSlotUIElement)UIElement.ExtractExistingElement( old, typeof( TimeSlotUIElement ), true );
				if ( slot == null )
					slot = new TimeSlotUIElement( this, i, i == first, this.isFirstVisibleDay );
				else
				{
					slot.TimeSlotIndex = i;
					slot.IsFirstTimeSlot = i == first;
					slot.InFirstVisibleDay = this.isFirstVisibleDay;
				}
				// Slots stack from the first visible one. With first = 16, h = 20 and i = 18, the
				// slot's y is area.Y + 40.
				slot.Rect = new Rectangle( area.X, area.Y + ( i - first ) * h, area.Width, h );
				this.ChildElements.Add( slot );
			}

			// Appointments are added after the slots, so they follow them in the child collection.
			this.PositionAppointments( first, last, h, area );
		}

		/// <summary>
		/// Holds an appointment's inclusive first and last slot indexes, its column, and the number
		/// of columns in its cluster.
		/// </summary>
		private class Placed
		{
			internal Appointment Appointment;
			internal int Start, End, Column, Columns;
		}

		// Places the appointments of the day: each takes the first column free at its start, and the appointments
		// that overlap one another, directly or through others, share the width among their columns.
		private void PositionAppointments( int first, int last, int h, Rectangle area )
		{
			UltraDayView dayView = this.DayView;
			DateTime date = this.Date;
			ArrayList placed = new ArrayList();
			// The range runs from the day's start to its latest time of day.
			AppointmentsSubsetCollection appointments = dayView.CalendarInfo.GetAppointmentsInRange( date, UltraCalendarInfo.ForceLatestTimeOfDay( date ) );
			foreach ( Appointment appt in appointments )
			{
				// Hidden appointments and those shown in the all-day area are left out here.
				if ( !appt.Visible || dayView.DisplayAppointmentInAllDayEventArea( appt ) )
					continue;
				Placed p = new Placed();
				p.Appointment = appt;
				p.Start = dayView.GetStartingTimeSlotIndexForAppointmentOnDate( appt, date );
				p.End = dayView.GetEndingTimeSlotIndexForAppointmentOnDate( appt, date );
				placed.Add( p );
			}
			appointments.Dispose();
			// Sorts by start slot, then longer first at the same start, then by start time.
			placed.Sort( new PlacedComparer() );

			ArrayList columnEnds = new ArrayList();
			ArrayList cluster = new ArrayList();
			int clusterEnd = -1;
			foreach ( Placed p in placed )
			{
				// An appointment that starts after every end seen so far begins a new cluster, and
				// the previous cluster gets its column count. On the first pass, clusterEnd is -1,
				// so an empty cluster is closed.
				if ( p.Start > clusterEnd )
				{
					CloseCluster( cluster, columnEnds.Count );
					cluster.Clear();
					columnEnds.Clear();
				}
				int column = 0;
				// Takes the first column whose last end is before this start. For example, A from
				// 0 to 3 goes to column 0. B from 2 to 5 goes to column 1, since 3 ≥ 2. C from 4
				// to 6 reuses column 0, since 3 < 4. D from 7 to 8 starts a new cluster, since 7 >
				// 6, which closes A, B and C with 2 columns.
				while ( column < columnEnds.Count && (int)columnEnds[ column ] >= p.Start )
					column++;
				if ( column == columnEnds.Count )
					columnEnds.Add( p.End );
				else
					columnEnds[ column ] = p.End;
				p.Column = column;
				cluster.Add( p );
				clusterEnd = Math.Max( clusterEnd, p.End );
			}
			// The last cluster is closed here, because no later start would close it.
			CloseCluster( cluster, columnEnds.Count );

			int left = area.X + TimeSlotUIElement.COLOR_BAR_WIDTH + 1;
			// A strip at the right stays free, so a time slot can be clicked beside its appointments.
			int width = Math.Max( 0, area.Right - left - 8 );
			foreach ( Placed p in placed )
			{
				// Appointments wholly above or below the visible slots only set the more-items
				// indicators. They are never cleared here.
				if ( p.End < first )
				{
					dayView.ShowMoreItemsUpIndicator = true;
					continue;
				}
				if ( p.Start > last )
				{
					dayView.ShowMoreItemsDownIndicator = true;
					continue;
				}
				// Appointments are clipped to the visible slots. A start of 14 with first = 16
				// gives top = 16.
				int top = Math.Max( p.Start, first ), bottom = Math.Min( p.End, last );
				// The cluster's width is shared evenly. A width of 200 with 2 columns gives 100
				// per column, so column 1 starts at left + 100 and is 99 wide, leaving a 1-pixel
				// gap.
				int columnWidth = width / p.Columns;
				AppointmentUIElement element = new AppointmentUIElement( this, p.Appointment );
				element.Rect = new Rectangle( left + p.Column * columnWidth, area.Y + ( top - first ) * h, Math.Max( 1, columnWidth - 1 ), ( bottom - top + 1 ) * h );
				this.ChildElements.Add( element );
			}
		}

		/// <summary>
		/// Math.Max keeps Columns at least 1, so the division by Columns never sees zero.
		/// </summary>
		private static void CloseCluster( ArrayList cluster, int columns )
		{
			foreach ( Placed p in cluster )
				p.Columns = Math.Max( 1, columns );
		}

		private class PlacedComparer : IComparer
		{
			public int Compare( object x, object y )
			{
				Placed a = (Placed)x, b = (Placed)y;
				// Earlier start first. At the same start the later end comes first, then the
				// earlier exact start time.
				if ( a.Start != b.Start ) return a.Start.CompareTo( b.Start );
				if ( a.End != b.End ) return b.End.CompareTo( a.End );
				return a.Appointment.StartDateTime.CompareTo( b.Appointment.StartDateTime );
			}
		}
	}
}
