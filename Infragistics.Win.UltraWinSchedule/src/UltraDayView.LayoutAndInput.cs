/*
 * Lays out, scrolls and handles the mouse and keyboard for a day view control. The control shows
 * one column per visible day, each split into fixed-length time slots, with a heading area of day
 * headers and all-day events above. Layout sizes (slot height, header height, first visible slot,
 * scroll bar settings) are cached in fields with dirty flags and recomputed lazily by their
 * getters. Setters, resizing and font changes raise those flags and dirty the root element's
 * children. A mouse press arrives through ISelectionManager and records state that the move and
 * release handlers then read: the selection pivot, the drag or resize data and the edit-on-release
 * flag. Keys go through the key action mappings to PerformAction, which moves or extends the time
 * slot selection, scrolls, changes the selected day, deletes appointments, or starts and ends
 * in-place editing.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win.UltraWinSchedule.DayView;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// The layout, selection, dragging, keyboard and editing half of the day view.
	/// </summary>
	public partial class UltraDayView
	{
		#region Constants and fields

		internal const int MAX_ALL_DAY_EVENT_ROWS = 10;
		internal const int DEFAULT_ALL_DAY_EVENT_AREA_HEIGHT = 8;

		/// <summary>
		/// Each holder stays null until its appearance property is first read through
		/// GetAppearance. The Has properties below test for null first, so reading them never
		/// creates a holder.
		/// </summary>
		private AppearanceHolder allDayEventAreaAppearanceHolder, appearanceHolder, editAppearanceHolder, nonWorkingHourTimeSlotAppearanceHolder,
			selectedTimeSlotAppearanceHolder, selectedVisibleDayAppearanceHolder, timeSlotDescriptorAppearanceHolder, workingHourTimeSlotAppearanceHolder;
		private bool scrollbarVisible = true, hideTimeSlotDescriptorArea, autoAppointmentDialog = true, isInitializingComponent;
		/// <summary>
		/// Both dirty flags start true, so the first read of TimeSlotHeight or DayHeaderHeight
		/// measures the font. selectingTimeSlots is set by a left-button press on a time slot and
		/// cleared on release, and while it is set mouse moves extend the selection.
		/// </summary>
		private bool timeSlotHeightDirty = true, dayHeaderHeightDirty = true, selectingTimeSlots;
		private UIElementBorderStyle borderStyle = UIElementBorderStyle.Default;
		private Color idleTimeBarColor = Color.White;
		private int minimumVisibleTimeSlots;
		/// <summary>
		/// A range whose start is DateTime.MinValue means no time slot is selected; see
		/// SetDefaultSelectedTimeSlotRange and IsDateTimeInSelectedTimeSlotRange.
		/// </summary>
		private SelectedTimeSlotRange selectedTimeSlotRange;
		private VisibleDaysCollection visibleDays, selectedVisibleDays;
		private DayViewEventManager eventManager;
		private UltraDayViewKeyActionMappings keyActionMappings;
		/// <summary>
		/// Non-null only from a left-button press on an unlocked appointment until the mouse is
		/// released; while it is set, mouse moves shift that appointment.
		/// </summary>
		private AppointmentDragData appointmentDragData;

		private TimeSlotInterval timeSlotInterval = TimeSlotInterval.ThirtyMinutes;
		private TimeSlotsCollection timeSlots;
		private TimeSlotDescriptorFormatsCollection timeSlotDescriptorFormats;
		/// <summary>
		/// A firstVisibleTimeSlotIndex of -1 means no scroll position has been chosen yet, and the
		/// getter then picks the start of today's working hours.
		/// </summary>
		private int timeSlotHeight, dayHeaderHeight, firstVisibleTimeSlotIndex = -1;
		private DayViewControlUIElement controlUIElement;
		private TimeSlotDescriptorAreaMetrics timeSlotDescriptorAreaMetrics;
		private AllDayEventManager allDayEventManager;
		private InPlaceApptEditManager inPlaceApptEditManager;
		private AppointmentResizeData appointmentResizeData;
		private VScrollBar scrollBar;
		private ToolTip appointmentToolTip;
		private Image moreItemsUpImage, moreItemsDownImage;
		private Shared.UltraLicense license;

		// The slot the time slot selection was started from (kept while Shift extends it).
		private DateTime selectionPivotStart, selectionPivotEnd;
		// A press on the body of an already selected appointment starts the in-place edit on release, unless it dragged.
		private bool editOnMouseUp, mouseMovedAppointment;
		/// <summary>
		/// The start time of the slot the drag last reached. Each later move shifts the appointment
		/// by the difference from this time.
		/// </summary>
		private DateTime dragLastSlotStart;
		/// <summary>
		/// Starts true so the first layout sets the scroll bar up; ResetScrollbarMetrics raises it
		/// again and VerifyScrollbarMetrics clears it.
		/// </summary>
		private bool scrollbarMetricsDirty = true;

		#endregion Constants and fields

		#region Constructor

		/// <summary>Creates a day view showing today on its own calendar info.</summary>
		public UltraDayView()
		{
			// The scroll bar is a real child control docked on the right, and MainRect takes its
			// width off the layout while it is visible.
			this.scrollBar = new VScrollBar();
			this.scrollBar.Dock = DockStyle.Right;
			this.scrollBar.Scroll += new ScrollEventHandler( this.OnScrollBarScroll );
			this.Controls.Add( this.scrollBar );
			// Adding today goes through OnVisibleDaysChanged, so the new control already has one
			// day column.
			this.VisibleDays.Add( DateTime.Today );
		}

		#endregion Constructor

		#region Events

		/// <summary>Occurs before an appointment enters in-place editing; cancel to keep it from editing.</summary>
		public event CancelableAppointmentEventHandler BeforeAppointmentEdited;

		/// <summary>Occurs after the in-place edit of an appointment's subject was saved.</summary>
		public event AppointmentEventHandler AfterAppointmentEdited;

		/// <summary>
		/// Fires only when the event manager allows this id. The in-progress count is raised around
		/// the handler call and lowered in finally, so it is restored even when a handler throws.
		/// The args must be of the type each case casts to, or the cast throws
		/// InvalidCastException.
		/// </summary>
		internal void FireEvent( DayViewEventIds id, EventArgs e )
		{
			if ( !this.EventManager.CanFireEvent( id ) )
				return;
			this.EventManager.IncrementInProgress( id );
			try
			{
				// Any other id is still counted in and out, but nothing is raised for it.
				switch ( id )
				{
					case DayViewEventIds.BeforeAppointmentEdited:
						if ( this.BeforeAppointmentEdited != null ) this.BeforeAppointmentEdited( this, (CancelableAppointmentEventArgs)e );
						break;
					case DayViewEventIds.AfterAppointmentEdited:
						if ( this.AfterAppointmentEdited != null ) this.AfterAppointmentEdited( this, (AppointmentEventArgs)e );
						break;
				}
			}
			finally
			{
				this.EventManager.DecrementInProgress( id );
			}
		}

		#endregion Events

		#region Calendar info

		/// <summary>A new calendar info is shown.</summary>
		protected override void OnCalendarInfoAttach( UltraCalendarInfo newInfo, UltraCalendarInfo oldInfo )
		{
			this.OnLayoutChanged();
		}

		/// <summary>The calendar info changed: appointments moving between the all-day area and the day area change both layouts.</summary>
		protected override void CalendarInfoChanged( object sender, CalendarInfoChangedEventArgs e )
		{
			this.OnLayoutChanged();
		}

		/// <summary>
		/// Marks the all-day layout for rebuilding and repaints. The root element's children are
		/// dirtied only if that element already exists, because reading ControlUIElement would
		/// create it.
		/// </summary>
		private void OnLayoutChanged()
		{
			this.AllDayEventManager.Dirty = true;
			if ( this.controlUIElement != null )
				this.controlUIElement.DirtyChildElements();
			this.Invalidate();
		}

		/// <summary>
		/// A change to any other collection, such as the selected visible days, only repaints. A
		/// change to the visible days themselves relayouts and raises the property change.
		/// </summary>
		internal void OnVisibleDaysChanged( VisibleDaysCollection days )
		{
			if ( days != this.visibleDays )
			{
				this.Invalidate();
				return;
			}
			this.OnLayoutChanged();
			this.NotifyPropChange( PropertyIds.VisibleDays );
		}

		/// <summary>The days shown, side by side in date order.</summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public VisibleDaysCollection VisibleDays
		{
			get
			{
				if ( this.visibleDays == null )
					this.visibleDays = new VisibleDaysCollection( this );
				return this.visibleDays;
			}
		}

		#endregion Calendar info

		#region Appearances

		/// <summary>The appearance of the time slot descriptors (the time labels).</summary>
		public AppearanceBase TimeSlotDescriptorAppearance { get { return this.GetAppearance( ref this.timeSlotDescriptorAppearanceHolder ); } }

		/// <summary>Whether a descriptor appearance was created.</summary>
		[Browsable( false )]
		public bool HasTimeSlotDescriptorAppearance { get { return this.timeSlotDescriptorAppearanceHolder != null && this.timeSlotDescriptorAppearanceHolder.HasAppearance; } }

		/// <summary>The appearance of the time slots in working hours.</summary>
		public AppearanceBase WorkingHourTimeSlotAppearance { get { return this.GetAppearance( ref this.workingHourTimeSlotAppearanceHolder ); } }

		/// <summary>Whether a working hour appearance was created.</summary>
		[Browsable( false )]
		public bool HasWorkingHourTimeSlotAppearance { get { return this.workingHourTimeSlotAppearanceHolder != null && this.workingHourTimeSlotAppearanceHolder.HasAppearance; } }

		// Fills what no appearance set: the colors given and the control's font.
		private void ResolveDefaults( ref AppearanceData appearance, ref AppearancePropFlags requestedProps, Color backColor, Color foreColor )
		{
			// The specific resolvers merge their own appearance before calling this, so the
			// control-wide Appearance comes after it in precedence and the system colors come
			// last.
			if ( this.HasAppearance )
				this.Appearance.MergeData( ref appearance, ref requestedProps );

			// The back color is filled only when a non-empty default is passed. Clearing the flag
			// marks the property as resolved for later merges.
			if ( ( requestedProps & AppearancePropFlags.BackColor ) != 0 && !appearance.HasPropertyBeenSet( AppearancePropFlags.BackColor ) && !backColor.IsEmpty )
			{
				appearance.BackColor = backColor;
				requestedProps &= ~AppearancePropFlags.BackColor;
			}
			// Unlike the back color, the fore color default is applied even when it is
			// Color.Empty.
			if ( ( requestedProps & AppearancePropFlags.ForeColor ) != 0 && !appearance.HasPropertyBeenSet( AppearancePropFlags.ForeColor ) )
			{
				appearance.ForeColor = foreColor;
				requestedProps &= ~AppearancePropFlags.ForeColor;
			}
			// Only a missing font name or a non-positive size is filled from the control's font.
			// Bold and the other font settings are kept, and the FontData flag stays requested.
			if ( ( requestedProps & AppearancePropFlags.FontData ) != 0 )
			{
				if ( string.IsNullOrEmpty( appearance.FontData.Name ) )
					appearance.FontData.Name = this.Font.Name;
				if ( appearance.FontData.SizeInPoints <= 0 )
					appearance.FontData.SizeInPoints = this.Font.SizeInPoints;
			}
		}

		internal void ResolveTimeSlotDescriptorAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			if ( this.HasTimeSlotDescriptorAppearance )
				this.TimeSlotDescriptorAppearance.MergeData( ref appearance, ref requestedProps );
			// Descriptors default to the system control colors.
			this.ResolveDefaults( ref appearance, ref requestedProps, SystemColors.Control, SystemColors.ControlText );
		}

		/// <summary>
		/// Minute elements use exactly the descriptor appearance chain.
		/// </summary>
		internal void ResolveMinuteElementAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			this.ResolveTimeSlotDescriptorAppearance( ref appearance, ref requestedProps );
		}

		/// <summary>
		/// Day headers have no appearance of their own here: only the control appearance and the
		/// system colors apply.
		/// </summary>
		internal void ResolveDayHeaderAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			this.ResolveDefaults( ref appearance, ref requestedProps, SystemColors.Control, SystemColors.ControlText );
		}

		/// <summary>
		/// A selected header layers the selected-day appearance over the highlight colors.
		/// </summary>
		internal void ResolveSelectedDayHeaderAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			if ( this.HasSelectedVisibleDayAppearance )
				this.SelectedVisibleDayAppearance.MergeData( ref appearance, ref requestedProps );
			this.ResolveDefaults( ref appearance, ref requestedProps, SystemColors.Highlight, SystemColors.HighlightText );
		}

		internal void ResolveAllDayEventAreaAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			if ( this.HasAllDayEventAreaAppearance )
				this.AllDayEventAreaAppearance.MergeData( ref appearance, ref requestedProps );
			this.ResolveDefaults( ref appearance, ref requestedProps, SystemColors.ControlDark, SystemColors.ControlText );
		}

		/// <summary>
		/// Selection is taken from the calendar's selected appointments, so a selected appointment
		/// is drawn with a black border and a bold font in every view of it.
		/// </summary>
		internal void ResolveAppointmentAppearance( Appointment appointment, ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			bool selected = appointment != null && this.CalendarInfo.SelectedAppointments.Exists( appointment );
			if ( ( requestedProps & AppearancePropFlags.BorderColor ) != 0 && !appearance.HasPropertyBeenSet( AppearancePropFlags.BorderColor ) )
			{
				appearance.BorderColor = selected ? Color.Black : SystemColors.ControlDarkDark;
				requestedProps &= ~AppearancePropFlags.BorderColor;
			}
			// A font already set to bold False stays as it is; only Default is turned into True.
			if ( selected && ( requestedProps & AppearancePropFlags.FontData ) != 0 && appearance.FontData.Bold == DefaultableBoolean.Default )
				appearance.FontData.Bold = DefaultableBoolean.True;
			this.ResolveDefaults( ref appearance, ref requestedProps, SystemColors.Window, SystemColors.WindowText );
		}

		internal void ResolveAllDayEventAppearance( object eventReference, ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			// Events that are not Appointment objects get a fixed pale yellow back color instead
			// of the appointment defaults.
			if ( eventReference is Appointment )
				this.ResolveAppointmentAppearance( (Appointment)eventReference, ref appearance, ref requestedProps );
			else
				this.ResolveDefaults( ref appearance, ref requestedProps, Color.FromArgb( 255, 255, 213 ), SystemColors.WindowText );
		}

		#endregion Appearances

		#region Metrics

		/// <summary>
		/// Created on first use with this control as its owner. Callers set its WidthDirty and
		/// HeightDirty flags when the font, interval or size changes.
		/// </summary>
		internal TimeSlotDescriptorAreaMetrics TimeSlotDescriptorAreaMetrics
		{
			get
			{
				if ( this.timeSlotDescriptorAreaMetrics == null )
					this.timeSlotDescriptorAreaMetrics = new TimeSlotDescriptorAreaMetrics( this );
				return this.timeSlotDescriptorAreaMetrics;
			}
		}

		/// <summary>
		/// Created on first use; OnLayoutChanged sets its Dirty flag whenever appointments or days
		/// change.
		/// </summary>
		internal AllDayEventManager AllDayEventManager
		{
			get
			{
				if ( this.allDayEventManager == null )
					this.allDayEventManager = new AllDayEventManager( this );
				return this.allDayEventManager;
			}
		}

		/// <summary>
		/// Created on first use. Dispose tells it only if it was created, so disposing never
		/// creates one.
		/// </summary>
		internal InPlaceApptEditManager InPlaceApptEditManager
		{
			get
			{
				if ( this.inPlaceApptEditManager == null )
					this.inPlaceApptEditManager = new InPlaceApptEditManager( this );
				return this.inPlaceApptEditManager;
			}
		}

		/// <summary>
		/// Created on first use. Its Resizing flag drives the resize branch of OnMouseMove, and
		/// EndResize is called on release.
		/// </summary>
		internal AppointmentResizeData AppointmentResizeData
		{
			get
			{
				if ( this.appointmentResizeData == null )
					this.appointmentResizeData = new AppointmentResizeData();
				return this.appointmentResizeData;
			}
		}

		/// <summary>The length of each time slot.</summary>
		public TimeSlotInterval TimeSlotInterval
		{
			get { return this.timeSlotInterval; }
			// An equal value returns before validation. A new value drops the slot collection so
			// the next TimeSlots read rebuilds it with the new interval. The scroll position goes
			// back to unset, and the time slot selection is cleared because the slot boundaries
			// change. The slot height and descriptor width are then measured again.
			set
			{
				if ( value == this.timeSlotInterval ) return;
				if ( !Enum.IsDefined( typeof( TimeSlotInterval ), value ) ) throw new ArgumentOutOfRangeException( "value" );
				this.timeSlotInterval = value;
				this.timeSlots = null;
				this.firstVisibleTimeSlotIndex = -1;
				this.SetDefaultSelectedTimeSlotRange();
				this.timeSlotHeightDirty = true;
				this.TimeSlotDescriptorAreaMetrics.WidthDirty = true;
				this.OnLayoutChanged();
				this.NotifyPropChange( PropertyIds.TimeSlotInterval );
			}
		}

		/// <summary>The time slots of a day.</summary>
		[Browsable( false )]
		public TimeSlotsCollection TimeSlots
		{
			get
			{
				if ( this.timeSlots == null )
					this.timeSlots = new TimeSlotsCollection( this.timeSlotInterval );
				return this.timeSlots;
			}
		}

		internal TimeSlotDescriptorFormatsCollection TimeSlotDescriptorFormats
		{
			get
			{
				if ( this.timeSlotDescriptorFormats == null )
					this.timeSlotDescriptorFormats = new TimeSlotDescriptorFormatsCollection();
				return this.timeSlotDescriptorFormats;
			}
		}

		/// <summary>
		/// Constant settings that the layout elements read; no code here changes them.
		/// </summary>
		internal int Hour1Format { get { return 0; } }
		internal int Minute1Format { get { return 1; } }
		internal TextOrientation Hour1TextOrientation { get { return TextOrientation.Horizontal; } }
		internal TextOrientation Minute1TextOrientation { get { return TextOrientation.Horizontal; } }
		internal Color TimeSlotDescriptorAreaDividerLineColor { get { return SystemColors.ControlDark; } }
		internal bool FlatMode { get { return false; } }
		internal bool UseAsTimeSelectionComboControl { get { return false; } }
		/// <summary>
		/// Plain fields with no logic here; they are read and written from elsewhere.
		/// </summary>
		internal bool ShowMoreItemsUpIndicator, ShowMoreItemsDownIndicator;
		internal Rectangle HeaderRect, TimeSlotDescriptorRect;

		/// <summary>
		/// Another name for the root element; reading it creates the element if needed.
		/// </summary>
		internal UIElement UIElement { get { return this.ControlUIElement; } }

		internal Control ScrollBarControl { get { return this.scrollBar; } }

		/// <summary>The root element of the control.</summary>
		protected override ControlUIElementBase ControlUIElement
		{
			get
			{
				if ( this.controlUIElement == null )
					this.controlUIElement = new DayViewControlUIElement( this );
				return this.controlUIElement;
			}
		}

		internal int TotalTimeSlots { get { return this.TimeSlots.Count; } }

		/// <summary>
		/// The enum value is used as minutes. A 30-minute interval gives 60 / 30 = 2 slots per hour
		/// label, and 15 minutes gives 4. An interval of 60 minutes or more gives 0 or 1, which Max
		/// raises to 1.
		/// </summary>
		internal int TimeSlotsPerDescriptor { get { return Math.Max( 1, 60 / (int)this.timeSlotInterval ); } }

		internal int TimeSlotHeight
		{
			get
			{
				// The height is measured again when it is dirty or non-positive. "Wy" covers both
				// ascender and descender height, and 6 pixels of padding are added; for example,
				// text 13 pixels high gives 19.
				if ( this.timeSlotHeightDirty || this.timeSlotHeight <= 0 )
				{
					this.timeSlotHeightDirty = false;
					AppearanceData app = new AppearanceData();
					AppearancePropFlags flags = AppearancePropFlags.FontData;
					this.ResolveTimeSlotDescriptorAppearance( ref app, ref flags );
					this.timeSlotHeight = this.MeasureString( app, "Wy" ).Height + 6;
				}
				return this.timeSlotHeight;
			}
		}

		/// <summary>
		/// The height of one hour label, for example 19 × 2 = 38 pixels with 30-minute slots.
		/// </summary>
		internal int TimeSlotDescriptorHeight { get { return this.TimeSlotHeight * this.TimeSlotsPerDescriptor; } }

		internal int DayHeaderHeight
		{
			get
			{
				// Measured the same way as the slot height, but with the day header's font.
				if ( this.dayHeaderHeightDirty || this.dayHeaderHeight <= 0 )
				{
					this.dayHeaderHeightDirty = false;
					AppearanceData app = new AppearanceData();
					AppearancePropFlags flags = AppearancePropFlags.FontData;
					this.ResolveDayHeaderAppearance( ref app, ref flags );
					this.dayHeaderHeight = this.MeasureString( app, "Wy" ).Height + 6;
				}
				return this.dayHeaderHeight;
			}
		}

		/// <summary>
		/// The day headers plus the all-day event rows above the time slots.
		/// </summary>
		internal int HeadingAreaHeight { get { return this.DayHeaderHeight + this.AllDayEventManager.AllDayEventAreaHeight; } }

		internal int HeadingAreaWidth { get { return this.DayAreaWidth; } }

		/// <summary>
		/// The client area inside the borders, less the scroll bar width while that bar is visible,
		/// never below zero.
		/// </summary>
		private Rectangle MainRect
		{
			get
			{
				Rectangle r = this.ControlUIElement.RectInsideBorders;
				if ( this.scrollBar.Visible )
					r.Width = Math.Max( 0, r.Width - this.scrollBar.Width );
				return r;
			}
		}

		/// <summary>
		/// Everything right of the time label column; the day area height likewise excludes the
		/// heading area.
		/// </summary>
		internal int DayAreaWidth { get { return Math.Max( 0, this.MainRect.Width - this.TimeSlotDescriptorAreaMetrics.Width ); } }

		internal int DayAreaHeight { get { return Math.Max( 0, this.MainRect.Height - this.HeadingAreaHeight ); } }

		/// <summary>
		/// The count is floored at 1, so an empty day list does not divide by zero. With 3 days in
		/// 200 pixels, each day is 66 wide and the last one takes 200 − 132 = 68.
		/// </summary>
		internal int GetVisibleDayWidth( int index )
		{
			int count = Math.Max( 1, this.VisibleDays.Count );
			int width = this.DayAreaWidth / count;
			// The last day takes the pixels the division leaves over.
			if ( index == count - 1 )
				width = this.DayAreaWidth - width * ( count - 1 );
			return width;
		}

		/// <summary>
		/// The preceding width uses the even share, so with the example above day 2 starts at 132,
		/// matching the wider last day.
		/// </summary>
		internal int GetWidthOfPreceedingVisibleDays( int index )
		{
			return ( this.DayAreaWidth / Math.Max( 1, this.VisibleDays.Count ) ) * index;
		}

		/// <summary>The number of slots that fit in the day area, a partly shown last slot included.</summary>
		internal int TotalVisibleTimeSlots
		{
			get
			{
				int h = this.TimeSlotHeight;
				// Rounds up so that a partly shown slot is counted: a 100-pixel area with 19-pixel
				// slots gives (100 + 18) / 19 = 6. The result is capped by the slots left below
				// the first visible one.
				int fit = ( this.DayAreaHeight + h - 1 ) / h;
				return Math.Max( 0, Math.Min( fit, this.TotalTimeSlots - this.FirstVisibleTimeSlotIndex ) );
			}
		}

		internal int FirstVisibleTimeSlotIndex
		{
			get
			{
				// The default start comes from today's weekday in the calendar's day settings, not
				// from the days on screen.
				if ( this.firstVisibleTimeSlotIndex < 0 )
				{
					// Start at the beginning of the working hours of today.
					DayOfWeek dow = this.CalendarInfo.DaysOfWeek[ DateTime.Today.DayOfWeek ];
					this.firstVisibleTimeSlotIndex = this.TimeSlots.GetTimeSlotFromTime( dow.WorkDayStartTime );
				}
				// Clamped on every read, because the area height can change after the index was
				// stored.
				return this.ClampFirstVisible( this.firstVisibleTimeSlotIndex );
			}
			// The setter clamps before comparing. Only a real change resets the scroll bar and
			// dirties the layout.
			set
			{
				int index = this.ClampFirstVisible( value );
				if ( index == this.firstVisibleTimeSlotIndex ) return;
				this.firstVisibleTimeSlotIndex = index;
				this.ResetScrollbarMetrics();
				if ( this.controlUIElement != null )
					this.controlUIElement.DirtyChildElements();
			}
		}

		/// <summary>
		/// Keeps the last slot at the bottom with no empty space below it. With 48 slots and 5
		/// fully visible, the largest first index is 43. When all slots fit, the result is 0.
		/// </summary>
		private int ClampFirstVisible( int index )
		{
			int h = this.TimeSlotHeight;
			int fullyVisible = Math.Max( 1, this.DayAreaHeight / h );
			return Math.Max( 0, Math.Min( index, this.TotalTimeSlots - fullyVisible ) );
		}

		internal int LastVisibleTimeSlotIndex
		{
			// Never less than the first visible index, even when no slot fits in the area.
			get { return Math.Max( this.FirstVisibleTimeSlotIndex, Math.Min( this.TotalTimeSlots - 1, this.FirstVisibleTimeSlotIndex + this.TotalVisibleTimeSlots - 1 ) ); }
		}

		/// <summary>
		/// With 2 slots per hour label, slot 17 gives 1, the second half of its hour.
		/// </summary>
		internal int GetTimeSlotPositionInDescriptor( int timeSlotIndex )
		{
			return timeSlotIndex % this.TimeSlotsPerDescriptor;
		}

		internal int TotalVisibleTimeSlotDescriptors
		{
			get
			{
				// Counts the hour labels that touch the visible slots. With first 17, last 22 and
				// 2 slots per label: 22 / 2 − 17 / 2 + 1 = 11 − 8 + 1 = 4.
				if ( this.TotalVisibleTimeSlots < 1 ) return 0;
				int per = this.TimeSlotsPerDescriptor;
				return this.LastVisibleTimeSlotIndex / per - this.FirstVisibleTimeSlotIndex / per + 1;
			}
		}

		/// <summary>Scrolls the time slots by a number of slots (negative scrolls up).</summary>
		public void ScrollBy( int timeSlots )
		{
			// The FirstVisibleTimeSlotIndex setter clamps the result, so scrolling past either end
			// stops there.
			this.FirstVisibleTimeSlotIndex = this.FirstVisibleTimeSlotIndex + timeSlots;
		}

		// The scroll bar is set up at the next layout: the layout metrics may be in the middle of being measured now.
		internal void ResetScrollbarMetrics()
		{
			this.scrollbarMetricsDirty = true;
			if ( this.controlUIElement != null )
				this.controlUIElement.DirtyChildElements();
		}

		internal void VerifyScrollbarMetrics()
		{
			// Does its work only once after each reset. It reads the field rather than the
			// property, so an unset position shows as 0 without choosing the default start.
			if ( !this.scrollbarMetricsDirty || this.scrollBar == null ) return;
			this.scrollbarMetricsDirty = false;
			this.scrollBar.Visible = this.scrollbarVisible;
			int fullyVisible = Math.Max( 1, this.DayAreaHeight / this.TimeSlotHeight );
			this.scrollBar.Minimum = 0;
			// A page is the number of fully visible slots, and the maximum is the last slot index.
			this.scrollBar.LargeChange = fullyVisible;
			this.scrollBar.SmallChange = 1;
			this.scrollBar.Maximum = Math.Max( 0, this.TotalTimeSlots - 1 );
			int first = this.firstVisibleTimeSlotIndex < 0 ? 0 : this.ClampFirstVisible( this.firstVisibleTimeSlotIndex );
			// A Windows scroll bar can be dragged only up to Maximum − LargeChange + 1, so the
			// value is capped the same way. With 48 slots and 5 visible, that is 47 − 5 + 1 = 43,
			// the same limit as ClampFirstVisible.
			this.scrollBar.Value = Math.Min( first, Math.Max( 0, this.scrollBar.Maximum - this.scrollBar.LargeChange + 1 ) );
		}

		private void OnScrollBarScroll( object sender, ScrollEventArgs e )
		{
			// The setter clamps the scroll bar's value and resets the scroll bar metrics.
			if ( e.NewValue != this.FirstVisibleTimeSlotIndex )
				this.FirstVisibleTimeSlotIndex = e.NewValue;
		}

		internal Size MeasureString( AppearanceData appearance, string text )
		{
			return this.MeasureString( appearance, null, text, 0 );
		}

		internal Size MeasureString( AppearanceData appearance, string text, int width, bool singleLine )
		{
			return this.MeasureString( appearance, null, text, width );
		}

		internal Size MeasureString( AppearanceData appearance, Font font, string text )
		{
			return this.MeasureString( appearance, font, text, 0 );
		}

		/// <summary>
		/// Uses the given font, or else a font created from the appearance; the created font is
		/// disposed after measuring. A positive width wraps the text to that width. Sizes are
		/// rounded up to whole pixels, so 12.3 becomes 13.
		/// </summary>
		private Size MeasureString( AppearanceData appearance, Font font, string text, int width )
		{
			Font created = null;
			if ( font == null )
				font = created = appearance.CreateFont( this.Font );
			if ( font == null )
				font = this.Font;
			using ( Graphics g = DrawUtility.CreateReferenceGraphics( this ) )
			{
				SizeF size = width > 0 ? g.MeasureString( text, font, width ) : g.MeasureString( text, font );
				if ( created != null ) created.Dispose();
				return new Size( (int)Math.Ceiling( size.Width ), (int)Math.Ceiling( size.Height ) );
			}
		}

		internal Image MoreItemsUpImage { get { if ( this.moreItemsUpImage == null ) this.moreItemsUpImage = CreateArrow( true ); return this.moreItemsUpImage; } }

		internal Image MoreItemsDownImage { get { if ( this.moreItemsDownImage == null ) this.moreItemsDownImage = CreateArrow( false ); return this.moreItemsDownImage; } }

		/// <summary>
		/// Draws a black triangle on a transparent 9 × 6 bitmap, pointing up or down. The two
		/// properties above cache the result.
		/// </summary>
		private static Image CreateArrow( bool up )
		{
			Bitmap bmp = new Bitmap( 9, 6 );
			using ( Graphics g = Graphics.FromImage( bmp ) )
			{
				g.Clear( Color.Transparent );
				Point[] pts = up ? new Point[] { new Point( 0, 5 ), new Point( 8, 5 ), new Point( 4, 0 ) }
								 : new Point[] { new Point( 0, 0 ), new Point( 8, 0 ), new Point( 4, 5 ) };
				g.FillPolygon( Brushes.Black, pts );
			}
			return bmp;
		}

		#endregion Metrics

		#region Appointment placement

		/// <summary>Whether the appointment is shown in the all-day area: all-day events and those that cross midnight.</summary>
		internal bool DisplayAppointmentInAllDayEventArea( Appointment appointment )
		{
			// Shown in the all-day area when flagged as all-day, or when its last moment falls on
			// a later date than its start. An appointment from 10:00 to the next midnight ends at
			// 23:59:59.9999999 the same day and stays in the day area. One from 22:00 to 02:00 the
			// next day goes to the all-day area. A zero-length appointment is tested at its end
			// itself.
			if ( appointment.AllDayEvent )
				return true;
			DateTime lastMoment = appointment.EndDateTime > appointment.StartDateTime ? appointment.EndDateTime.AddTicks( -1 ) : appointment.EndDateTime;
			return lastMoment.Date != appointment.StartDateTime.Date;
		}

		internal DateTime GetStartingDateTimeForAppointmentOnDay( Appointment appointment, DateTime date )
		{
			// Clips the start to the date's midnight. For a Monday 22:00 to Tuesday 02:00
			// appointment, on Tuesday this gives Tuesday 00:00.
			return appointment.StartDateTime < date.Date ? date.Date : appointment.StartDateTime;
		}

		internal DateTime GetEndingDateTimeForAppointmentOnDay( Appointment appointment, DateTime date )
		{
			DateTime endOfDay = date.Date.AddDays( 1 );
			// Clips the end to the next midnight, so for the same appointment on Monday it gives
			// Tuesday 00:00.
			return appointment.EndDateTime > endOfDay ? endOfDay : appointment.EndDateTime;
		}

		internal int GetStartingTimeSlotIndexForAppointmentOnDate( Appointment appointment, DateTime date )
		{
			// An appointment that starts on an earlier date begins in the first slot.
			if ( appointment.StartDateTime.Date < date.Date )
				return 0;
			return this.TimeSlots.GetTimeSlotFromTime( appointment.StartDateTime );
		}

		internal int GetEndingTimeSlotIndexForAppointmentOnDate( Appointment appointment, DateTime date )
		{
			// An appointment that ends at or after the next midnight runs to the last slot. With
			// 30-minute slots, 9:00 to 10:00 gives start slot 18 and an end of 09:59:59.9999999 in
			// slot 19. Max keeps a zero-length appointment on its start slot.
			if ( appointment.EndDateTime >= date.Date.AddDays( 1 ) )
				return this.TotalTimeSlots - 1;
			int start = this.GetStartingTimeSlotIndexForAppointmentOnDate( appointment, date );
			// The end is exclusive: an appointment ending at 10:00 ends in the slot before 10:00.
			DateTime end = appointment.EndDateTime > appointment.StartDateTime ? appointment.EndDateTime.AddTicks( -1 ) : appointment.EndDateTime;
			return Math.Max( start, this.TimeSlots.GetTimeSlotFromTime( end ) );
		}

		internal UIElement GetUIElementFromAppointment( Appointment appointment, DateTime date )
		{
			// The all-day area is searched first, for the appointment alone regardless of date.
			// Only then is the column for the date searched; null means neither holds an element
			// for it.
			UIElement area = this.ControlUIElement.GetDescendant( typeof( AllDayEventAreaUIElement ) );
			UIElement element = area != null ? area.GetDescendant( typeof( AllDayEventUIElement ), appointment ) : null;
			if ( element != null )
				return element;
			foreach ( UIElement day in this.DayElements )
				if ( ( (DayUIElement)day ).Date == date.Date )
					return day.GetDescendant( typeof( AppointmentUIElement ), appointment );
			return null;
		}

		private ArrayList DayElements
		{
			get
			{
				// A new list on each read, holding only the DayUIElement children of the day area,
				// in child order.
				ArrayList list = new ArrayList();
				UIElement area = this.ControlUIElement.GetDescendant( typeof( DayAreaUIElement ) );
				if ( area != null )
					foreach ( UIElement e in area.ChildElements )
						if ( e is DayUIElement )
							list.Add( e );
				return list;
			}
		}

		/// <summary>The time slot element nearest the point (client coordinates); with restrictToDayArea a point outside the days
		/// takes the nearest day and slot, else it gives null.</summary>
		internal TimeSlotUIElement TimeSlotNearestPoint( Point point, bool restrictToDayArea )
		{
			ArrayList days = this.DayElements;
			if ( days.Count == 0 )
				return null;
			DayUIElement day = null;
			// The day is chosen by X alone. If day rectangles overlapped, the last match would
			// win.
			foreach ( DayUIElement d in days )
				if ( point.X >= d.Rect.Left && point.X < d.Rect.Right )
					day = d;
			if ( day == null )
			{
				if ( !restrictToDayArea )
				{
					// The descriptor column maps to the first day.
					if ( point.X >= this.TimeSlotDescriptorRect.Left && point.X < this.TimeSlotDescriptorRect.Right )
						day = (DayUIElement)days[ 0 ];
					else
						return null;
				}
				else
					day = point.X < ( (DayUIElement)days[ 0 ] ).Rect.Left ? (DayUIElement)days[ 0 ] : (DayUIElement)days[ days.Count - 1 ];
			}
			// Makes sure the day's slot children exist before they are searched.
			day.VerifyChildElements();
			TimeSlotUIElement nearest = null;
			int best = int.MaxValue;
			foreach ( UIElement e in day.ChildElements )
			{
				TimeSlotUIElement slot = e as TimeSlotUIElement;
				if ( slot == null ) continue;
				// A slot containing Y is returned at once. Otherwise the slot whose top or bottom
				// edge is nearest wins, and on a tie the earlier slot is kept.
				if ( point.Y >= slot.Rect.Top && point.Y < slot.Rect.Bottom )
					return slot;
				int distance = Math.Min( Math.Abs( point.Y - slot.Rect.Top ), Math.Abs( point.Y - slot.Rect.Bottom ) );
				if ( distance < best ) { best = distance; nearest = slot; }
			}
			return nearest;
		}

		#endregion Appointment placement

		#region Selection

		internal void SetDefaultSelectedTimeSlotRange()
		{
			// Both ends at DateTime.MinValue means no time slot selection.
			this.selectedTimeSlotRange = new SelectedTimeSlotRange( DateTime.MinValue, DateTime.MinValue );
		}

		internal bool IsDateTimeInSelectedTimeSlotRange( DateTime dateTime )
		{
			SelectedTimeSlotRange range = this.SelectedTimeSlotRange;
			// The range is half-open: its end time itself is not inside.
			return range.StartDateTime.Date > DateTime.MinValue && dateTime >= range.StartDateTime && dateTime < range.EndDateTime;
		}

		/// <summary>Selects the time slots from <paramref name="start"/> to <paramref name="end"/> (both rounded out to slots of one day).</summary>
		public void SelectTimeSlots( DateTime start, DateTime end )
		{
			// Reversed bounds are swapped. The end is exclusive, and both slots are placed on the
			// start's date, so the end's date is ignored. With 30-minute slots, 9:10 to 10:00
			// gives first slot 9:00 and last slot 9:30 (from 09:59:59.9999999), selecting 9:00 to
			// 10:00. The first slot becomes the pivot for Shift extensions.
			if ( end < start ) { DateTime t = start; start = end; end = t; }
			TimeSlot first = this.TimeSlots[ this.TimeSlots.GetTimeSlotFromTime( start ) ];
			TimeSlot last = this.TimeSlots[ this.TimeSlots.GetTimeSlotFromTime( end > start ? end.AddTicks( -1 ) : end ) ];
			this.selectionPivotStart = first.GetStartDateTimeOnDate( start );
			this.selectionPivotEnd = first.GetEndDateTimeOnDate( start );
			this.SetSelectedRange( first.GetStartDateTimeOnDate( start ), last.GetEndDateTimeOnDate( start ) );
		}

		private void SetSelectedRange( DateTime start, DateTime end )
		{
			// A time slot selection replaces any selected days, so the two never hold at the same
			// time.
			this.selectedTimeSlotRange = new SelectedTimeSlotRange( start, end );
			if ( this.selectedVisibleDays != null )
				this.selectedVisibleDays.Clear();
			if ( this.controlUIElement != null )
				this.controlUIElement.Invalidate();
		}

		// Extends the selection from the pivot slot to the slot starting at slotStart, on the pivot's day.
		private void ExtendSelectionTo( DateTime slotStart, DateTime slotEnd )
		{
			// The range always keeps the pivot slot. With pivot 10:00–10:30, extending to 9:00
			// gives 9:00–10:30, and extending to 11:00–11:30 gives 10:00–11:30.
			if ( slotStart < this.selectionPivotStart )
				this.SetSelectedRange( slotStart, this.selectionPivotEnd );
			else
				this.SetSelectedRange( this.selectionPivotStart, slotEnd );
		}

		private void ClearAppointmentSelection()
		{
			this.CalendarInfo.SelectedAppointments.Clear();
		}

		bool ISelectionManager.OnMouseDown( UIElement element, ISelectableItem item, MouseEventArgs e, bool adjustableArea )
		{
			if ( !this.Focused )
				this.Focus();
			// Both flags are reset on every press; only an appointment press can set editOnMouseUp
			// again.
			this.editOnMouseUp = false;
			this.mouseMovedAppointment = false;

			SelectableTimeSlot slot = item as SelectableTimeSlot;
			if ( slot != null )
			{
				// A resize press saves any in-place edit and makes the resized appointment the
				// only selected one.
				if ( slot.Type == SelectableTimeSlotType.AppointmentResizing )
				{
					// The appointment element started the resize when it handed this item over.
					this.InPlaceApptEditManager.EndCurrentEdit( true );
					this.SelectAppointment( this.AppointmentResizeData.Appointment, false );
					return true;
				}

				this.InPlaceApptEditManager.EndCurrentEdit( true );
				this.ClearAppointmentSelection();
				// Shift extends only when a time slot selection is current and the pivot is on the
				// pressed slot's day. Otherwise the pressed slot becomes both the selection and
				// the new pivot.
				if ( ( Control.ModifierKeys & Keys.Shift ) != 0 && this.CurrentState.HasFlag( UltraDayViewState.TimeSlotSelected ) &&
					this.selectionPivotStart.Date == slot.StartDateTime.Date )
					this.ExtendSelectionTo( slot.StartDateTime, slot.EndDateTime );
				else
				{
					this.selectionPivotStart = slot.StartDateTime;
					this.selectionPivotEnd = slot.EndDateTime;
					this.SetSelectedRange( slot.StartDateTime, slot.EndDateTime );
				}
				// Only a left-button press goes on to select by dragging.
				this.selectingTimeSlots = e.Button == MouseButtons.Left;
				return true;
			}

			Appointment appointment = item as Appointment;
			if ( appointment != null )
			{
				// Whether the appointment was already selected is read before any change, because
				// editing on release needs a second click on a selected appointment.
				bool wasSelected = this.CalendarInfo.SelectedAppointments.Exists( appointment );
				bool toggle = ( Control.ModifierKeys & Keys.Control ) != 0;
				// An edit of a different appointment is saved. An edit of this same appointment
				// continues.
				if ( this.InPlaceApptEditManager.EditInProgress && this.InPlaceApptEditManager.Appointment != appointment )
					this.InPlaceApptEditManager.EndCurrentEdit( true );
				// Ctrl toggles the appointment in or out of the selection; without Ctrl it becomes
				// the only selection.
				if ( toggle && wasSelected )
					this.CalendarInfo.SelectedAppointments.Remove( appointment );
				else
					this.SelectAppointment( appointment, toggle );

				if ( e.Button == MouseButtons.Left && !toggle )
				{
					AppointmentUIElement apptElement = element as AppointmentUIElement;
					// Editing on release needs a left press without Ctrl, on an appointment that
					// was already selected, in its body area. When the element is not an
					// AppointmentUIElement, the body test is skipped.
					this.editOnMouseUp = wasSelected && ( apptElement == null || apptElement.PointInBodyArea( e.Location ) );
					// A locked appointment can still be selected and edited, but no drag starts.
					if ( !appointment.Locked )
					{
						this.appointmentDragData = new AppointmentDragData();
						this.appointmentDragData.PrimaryAppointment = appointment;
						TimeSlotUIElement under = this.TimeSlotNearestPoint( e.Location, true );
						// If no slot is found under the press, the appointment's start time is
						// used as the drag reference.
						this.dragLastSlotStart = under != null ? under.StartDateTime : appointment.StartDateTime;
					}
				}
				return true;
			}

			// Pressing a day header clears appointments and the time slot selection and selects
			// that day alone.
			VisibleDay visibleDay = item as VisibleDay;
			if ( visibleDay != null )
			{
				this.InPlaceApptEditManager.EndCurrentEdit( true );
				this.ClearAppointmentSelection();
				this.SetDefaultSelectedTimeSlotRange();
				this.SelectedVisibleDays.Clear();
				this.SelectedVisibleDays.Add( visibleDay.Date );
				this.ControlUIElement.Invalidate();
				return true;
			}
			return false;
		}

		private void SelectAppointment( Appointment appointment, bool addToSelection )
		{
			if ( appointment == null ) return;
			// Without addToSelection, every other selected appointment is removed first.
			if ( !addToSelection )
			{
				foreach ( Appointment a in this.CalendarInfo.SelectedAppointments )
					if ( a != appointment )
						this.CalendarInfo.SelectedAppointments.Remove( a );
			}
			this.CalendarInfo.SelectedAppointments.Add( appointment );
			// Selecting an appointment clears both the time slot selection and the selected days.
			this.SetDefaultSelectedTimeSlotRange();
			if ( this.selectedVisibleDays != null )
				this.selectedVisibleDays.Clear();
		}

		void ISelectionManager.OnMouseMove( MouseEventArgs e )
		{
			// Only a drag with the left button changes anything. Slot selection is checked first,
			// then resizing, then moving.
			if ( e.Button != MouseButtons.Left )
				return;

			if ( this.selectingTimeSlots )
			{
				// Slots are taken by Y alone and placed on the pivot's date, so a drag selection
				// stays within one day.
				TimeSlot slot = this.SlotAtY( e.Y );
				if ( slot != null )
					this.ExtendSelectionTo( slot.GetStartDateTimeOnDate( this.selectionPivotStart ), slot.GetEndDateTimeOnDate( this.selectionPivotStart ) );
				return;
			}

			AppointmentResizeData resize = this.AppointmentResizeData;
			if ( resize.Resizing )
			{
				Appointment appt = resize.Appointment;
				TimeSlot slot = this.SlotAtY( e.Y );
				if ( slot == null ) return;
				// An appointment is never resized below one slot length.
				TimeSpan minimum = TimeSpan.FromMinutes( (int)this.timeSlotInterval );
				if ( resize.ResizingFromBottom )
				{
					// The bottom edge stays on the day of the appointment's last moment. With
					// 30-minute slots, dragging 9:00–10:00 down to the 11:00 slot gives an end of
					// 11:30; an end before start plus one slot is raised to it.
					DateTime day = appt.EndDateTime > appt.StartDateTime ? appt.EndDateTime.AddTicks( -1 ).Date : appt.EndDateTime.Date;
					DateTime end = slot.GetEndDateTimeOnDate( day );
					if ( end < appt.StartDateTime + minimum ) end = appt.StartDateTime + minimum;
					if ( end != appt.EndDateTime ) { appt.EndDateTime = end; this.mouseMovedAppointment = true; }
				}
				else
				{
					// The top edge stays on the start's date and is held at least one slot before
					// the end. SetDates changes the start while keeping the given end.
					DateTime start = slot.GetStartDateTimeOnDate( appt.StartDateTime.Date );
					if ( start > appt.EndDateTime - minimum ) start = appt.EndDateTime - minimum;
					if ( start != appt.StartDateTime ) { appt.SetDates( start, appt.EndDateTime ); this.mouseMovedAppointment = true; }
				}
				return;
			}

			AppointmentDragData drag = this.appointmentDragData;
			if ( drag != null )
			{
				TimeSlotUIElement slot = this.TimeSlotNearestPoint( e.Location, true );
				// The appointment moves only when the pointer reaches a different slot. With a
				// last slot of 9:00 and a new one of 10:30, the start moves forward 1:30.
				if ( slot == null || slot.StartDateTime == this.dragLastSlotStart ) return;
				// Moving keeps the duration. The slot is kept as a time, since the elements are rebuilt after the move.
				drag.PrimaryAppointment.StartDateTime = drag.PrimaryAppointment.StartDateTime + ( slot.StartDateTime - this.dragLastSlotStart );
				this.dragLastSlotStart = slot.StartDateTime;
				this.mouseMovedAppointment = true;
			}
		}

		// The time slot at a vertical position of the day area, clamped to the visible slots.
		private TimeSlot SlotAtY( int y )
		{
			// Probes just inside the left edge of the first day column, so only Y matters and a
			// point outside the slots takes the nearest slot.
			TimeSlotUIElement element = this.TimeSlotNearestPoint( new Point( this.DayAreaLeft, y ), true );
			return element != null ? element.TimeSlot : null;
		}

		/// <summary>
		/// The first pixel right of the time label column.
		/// </summary>
		private int DayAreaLeft { get { return this.MainRect.Left + this.TimeSlotDescriptorAreaMetrics.Width + 1; } }

		void ISelectionManager.OnMouseUp( MouseEventArgs e )
		{
			// Ends slot selection, resizing and dragging together, then repaints.
			this.selectingTimeSlots = false;
			if ( this.AppointmentResizeData.Resizing )
				this.AppointmentResizeData.EndResize();
			this.appointmentDragData = null;
			this.ControlUIElement.Invalidate();
		}

		internal void OnTimeSlotMouseUp()
		{
			this.selectingTimeSlots = false;
		}

		internal void OnAppointmentMouseUp( Appointment appointment, UIElement element, MouseEventArgs e )
		{
			// Edits only when the press set editOnMouseUp, the appointment did not move or resize
			// since, and the left button is released. The flag is cleared either way.
			bool edit = this.editOnMouseUp && !this.mouseMovedAppointment && e.Button == MouseButtons.Left;
			this.editOnMouseUp = false;
			if ( edit )
			{
				// The date comes from the element's DateTime context when there is one, else from
				// the appointment's start date.
				DateTime date = (DateTime)( element.GetContext( typeof( DateTime ) ) ?? appointment.StartDateTime.Date );
				this.InPlaceApptEditManager.StartEdit( appointment, date, true );
			}
		}

		internal void HideAppointmentToolTip()
		{
			if ( this.appointmentToolTip != null )
				this.appointmentToolTip.Hide( this );
		}

		/// <summary>Creates an appointment at the date for one time slot (or a whole day), shows the appointment dialog and adds it when accepted.</summary>
		internal void DisplayAppointmentDialog( bool allDayEvent, DateTime startDateTime )
		{
			// An all-day appointment runs to the midnight after the start's date. Otherwise it
			// lasts one slot, so 9:00 with 30-minute slots ends at 9:30.
			Appointment appointment = new Appointment( startDateTime, allDayEvent ? startDateTime.Date.AddDays( 1 ) : startDateTime.AddMinutes( (int)this.timeSlotInterval ) );
			appointment.AllDayEvent = allDayEvent;
			this.CalendarInfo.DisplayAppointmentDialog( appointment );
		}

		#endregion Selection

		#region Keyboard

		/// <summary>Arrow keys and the other mapped keys go to the control.</summary>
		protected override bool IsInputKey( Keys keyData )
		{
			// Returning true for keys mapped in the current state makes Windows Forms pass them to
			// OnKeyDown instead of using them for dialog navigation, such as the arrow keys moving
			// the focus.
			if ( this.KeyActionMappings.IsKeyMapped( keyData, (long)this.CurrentState ) )
				return true;
			return base.IsInputKey( keyData );
		}

		/// <summary>Performs the actions mapped to the key.</summary>
		protected override void OnKeyDown( KeyEventArgs e )
		{
			// The base call runs the KeyDown handlers first, so a handler that sets Handled stops
			// the mapped actions.
			base.OnKeyDown( e );
			if ( !e.Handled )
				this.ProcessMappedKey( e );
		}

		private void ProcessMappedKey( KeyEventArgs e )
		{
			// The modifiers are turned into SpecialKeys so the mappings can tell Ctrl, Shift and
			// Alt combinations apart. Every returned mapping runs, and the key is marked handled
			// if at least one does.
			SpecialKeys special = SpecialKeys.None;
			if ( e.Control ) special |= SpecialKeys.Ctrl;
			if ( e.Shift ) special |= SpecialKeys.Shift;
			if ( e.Alt ) special |= SpecialKeys.Alt;
			// The state is taken once, so an action that changes it does not start the next mapping of the key.
			KeyActionMappingBase[] mappings = this.KeyActionMappings.GetActionMappings( e.KeyCode, (long)this.CurrentState, special );
			foreach ( UltraDayViewKeyActionMapping mapping in mappings )
			{
				this.PerformAction( mapping.ActionCode, e.Shift, e.Control );
				e.Handled = true;
			}
		}

		/// <summary>Performs an action when the current state allows it; returns whether it was performed.</summary>
		public bool PerformAction( UltraDayViewAction action, bool shift, bool control )
		{
			// Returns false without acting when the mappings do not allow the action in the
			// current state.
			if ( !this.KeyActionMappings.IsActionAllowed( action, (long)this.CurrentState ) )
				return false;

			SelectedTimeSlotRange range = this.SelectedTimeSlotRange;
			int slotCount = this.TotalTimeSlots;
			switch ( action )
			{
				case UltraDayViewAction.NextTimeSlot:
				case UltraDayViewAction.PreviousTimeSlot:
				{
					bool next = action == UltraDayViewAction.NextTimeSlot;
					// Shift moves the far end of the selection, away from the pivot.
					DateTime moving = shift ? ( range.StartDateTime < this.selectionPivotStart ? range.StartDateTime : range.EndDateTime.AddTicks( -1 ) )
											: ( next ? range.EndDateTime.AddTicks( -1 ) : range.StartDateTime );
					int index = this.TimeSlots.GetTimeSlotFromTime( moving ) + ( next ? 1 : -1 );
					// The selection does not move past the first or last slot of the day.
					if ( index < 0 || index >= slotCount ) return false;
					TimeSlot slot = this.TimeSlots[ index ];
					DateTime date = moving.Date;
					if ( shift )
						this.ExtendSelectionTo( slot.GetStartDateTimeOnDate( date ), slot.GetEndDateTimeOnDate( date ) );
					else
						this.SelectTimeSlots( slot.GetStartDateTimeOnDate( date ), slot.GetEndDateTimeOnDate( date ) );
					this.EnsureTimeSlotVisible( index );
					return true;
				}
				case UltraDayViewAction.SameTimeSlotNextDay:
				case UltraDayViewAction.SameTimeSlotPreviousDay:
				{
					// The whole range moves by the number of days between its date and the next or
					// previous visible day, keeping its times.
					int dayIndex = this.VisibleDays.GetIndexOf( this.VisibleDays[ range.StartDateTime.Date ] );
					dayIndex += action == UltraDayViewAction.SameTimeSlotNextDay ? 1 : -1;
					if ( dayIndex < 0 || dayIndex >= this.VisibleDays.Count ) return false;
					TimeSpan shiftBy = this.VisibleDays[ dayIndex ].Date - range.StartDateTime.Date;
					this.SelectTimeSlots( range.StartDateTime + shiftBy, range.EndDateTime + shiftBy );
					return true;
				}
				case UltraDayViewAction.FirstWorkingHourTimeSlot:
				case UltraDayViewAction.LastWorkingHourTimeSlot:
				{
					// The day is the selected slot's day, else the first selected day, else the
					// first visible day.
					DateTime date = range.StartDateTime.Date > DateTime.MinValue ? range.StartDateTime.Date
						: ( this.SelectedVisibleDays.Count > 0 ? this.SelectedVisibleDays[ 0 ].Date : this.VisibleDays[ 0 ].Date );
					DayOfWeek dow = this.CalendarInfo.DaysOfWeek[ date.DayOfWeek ];
					int index = action == UltraDayViewAction.FirstWorkingHourTimeSlot
						? this.TimeSlots.GetTimeSlotFromTime( dow.WorkDayStartTime )
						: this.TimeSlots.GetTimeSlotFromTime( dow.WorkDayEndTime.AddMinutes( -1 ) );
					TimeSlot slot = this.TimeSlots[ index ];
					this.ClearAppointmentSelection();
					this.SelectTimeSlots( slot.GetStartDateTimeOnDate( date ), slot.GetEndDateTimeOnDate( date ) );
					this.EnsureTimeSlotVisible( index );
					return true;
				}
				case UltraDayViewAction.PageUp:
					// A page is the number of fully visible slots, at least 1.
					this.ScrollBy( -Math.Max( 1, this.DayAreaHeight / this.TimeSlotHeight ) );
					return true;
				case UltraDayViewAction.PageDown:
					this.ScrollBy( Math.Max( 1, this.DayAreaHeight / this.TimeSlotHeight ) );
					return true;
				case UltraDayViewAction.NextVisibleDay:
				case UltraDayViewAction.PreviousVisibleDay:
				{
					// Steps from the first selected day to the next or previous visible day and
					// selects that day only.
					int dayIndex = this.VisibleDays.GetIndexOf( this.VisibleDays[ this.SelectedVisibleDays[ 0 ].Date ] );
					dayIndex += action == UltraDayViewAction.NextVisibleDay ? 1 : -1;
					if ( dayIndex < 0 || dayIndex >= this.VisibleDays.Count ) return false;
					this.SelectedVisibleDays.Clear();
					this.SelectedVisibleDays.Add( this.VisibleDays[ dayIndex ].Date );
					this.ControlUIElement.Invalidate();
					return true;
				}
				case UltraDayViewAction.DeleteSelectedAppointments:
					// Removes each selected appointment from the calendar's appointments.
					foreach ( Appointment a in this.CalendarInfo.SelectedAppointments )
						this.CalendarInfo.Appointments.Remove( a );
					return true;
				case UltraDayViewAction.EndCurrentEditSaveChanges:
				case UltraDayViewAction.EndCurrentEditDiscardChanges:
					// Ends the edit, saving or discarding according to the action.
					this.InPlaceApptEditManager.EndCurrentEdit( action == UltraDayViewAction.EndCurrentEditSaveChanges );
					return true;
				case UltraDayViewAction.EnterEditMode:
				{
					// Edits the first selected appointment. When its start date is not shown, it
					// is edited in the first visible day's column.
					Appointment appt = this.CalendarInfo.SelectedAppointments[ 0 ];
					DateTime date = appt.StartDateTime.Date;
					if ( this.VisibleDays[ date ] == null && this.VisibleDays.Count > 0 )
						date = this.VisibleDays[ 0 ].Date;
					this.InPlaceApptEditManager.StartEdit( appt, date, false, false );
					return true;
				}
				case UltraDayViewAction.SelectNextAppointment:
					return this.SelectNextAppointment( shift );
			}
			return false;
		}

		// Selects the visible appointment after the selected one (or after the selected slots), by start time; Shift goes back.
		private bool SelectNextAppointment( bool backwards )
		{
			// Appointments spanning several days are found once per day, so duplicates are
			// skipped. Only visible appointments are collected.
			ArrayList list = new ArrayList();
			foreach ( VisibleDay day in this.VisibleDays )
			{
				AppointmentsSubsetCollection subset = this.CalendarInfo.GetAppointmentsInRange( day.Date, UltraCalendarInfo.ForceLatestTimeOfDay( day.Date ) );
				foreach ( Appointment a in subset )
					if ( a.Visible && !list.Contains( a ) )
						list.Add( a );
				subset.Dispose();
			}
			if ( list.Count == 0 ) return false;
			// Sorted by start time only; the order of appointments with equal starts is not fixed.
			list.Sort( new AppointmentStartComparer() );
			int index;
			if ( this.CalendarInfo.SelectedAppointments.Count > 0 )
				index = list.IndexOf( this.CalendarInfo.SelectedAppointments[ 0 ] ) + ( backwards ? -1 : 1 );
			else
			{
				// With no selected appointment, forwards picks the first one starting at or after
				// the selected slot, and backwards picks the last one.
				DateTime from = this.SelectedTimeSlotRange.StartDateTime;
				index = backwards ? list.Count - 1 : 0;
				while ( !backwards && index < list.Count && ( (Appointment)list[ index ] ).StartDateTime < from ) index++;
			}
			if ( index < 0 || index >= list.Count ) return false;
			this.SelectAppointment( (Appointment)list[ index ], false );
			this.ControlUIElement.Invalidate();
			return true;
		}

		/// <summary>
		/// Compares by StartDateTime alone; both arguments must be Appointment objects.
		/// </summary>
		private class AppointmentStartComparer : IComparer
		{
			public int Compare( object x, object y ) { return ( (Appointment)x ).StartDateTime.CompareTo( ( (Appointment)y ).StartDateTime ); }
		}

		/// <summary>
		/// Scrolls only as far as needed. With first 10 and 5 visible slots, index 16 becomes the
		/// bottom row at first 12, and index 8 becomes the top row.
		/// </summary>
		private void EnsureTimeSlotVisible( int index )
		{
			int fullyVisible = Math.Max( 1, this.DayAreaHeight / this.TimeSlotHeight );
			if ( index < this.FirstVisibleTimeSlotIndex )
				this.FirstVisibleTimeSlotIndex = index;
			else if ( index >= this.FirstVisibleTimeSlotIndex + fullyVisible )
				this.FirstVisibleTimeSlotIndex = index - fullyVisible + 1;
		}

		#endregion Keyboard

		#region Base overrides

		/// <summary>Lays the control out again at its new size.</summary>
		protected override void OnResize( EventArgs e )
		{
			base.OnResize( e );
			// A new size changes how many slots fit, so the descriptor height and the scroll bar
			// settings are recomputed at the next layout.
			this.TimeSlotDescriptorAreaMetrics.HeightDirty = true;
			this.ResetScrollbarMetrics();
			if ( this.controlUIElement != null )
				this.controlUIElement.DirtyChildElements();
		}

		/// <summary>Measures the text again with the new font.</summary>
		protected override void OnFontChanged( EventArgs e )
		{
			base.OnFontChanged( e );
			// Both measured heights and the descriptor width depend on the font.
			this.timeSlotHeightDirty = true;
			this.dayHeaderHeightDirty = true;
			this.TimeSlotDescriptorAreaMetrics.WidthDirty = true;
			this.OnLayoutChanged();
		}

		/// <summary>Sets up the scroll bar once the control exists.</summary>
		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			// The scroll bar is set up once the window handle exists.
			this.ResetScrollbarMetrics();
		}

		/// <summary>Scrolls the time slots by the mouse wheel.</summary>
		protected override void OnMouseWheel( MouseEventArgs e )
		{
			base.OnMouseWheel( e );
			// Each wheel event scrolls three slots in its direction, whatever the size of the
			// delta.
			this.ScrollBy( e.Delta > 0 ? -3 : 3 );
		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				// Only when disposing: the edit manager is told only if it was created, and the
				// calendar info is dropped before the base disposal.
				if ( this.inPlaceApptEditManager != null )
					this.inPlaceApptEditManager.OnDispose();
				this.CalendarInfo = null;
			}
			base.Dispose( disposing );
		}

		#endregion Base overrides

		#region Interfaces

		Shared.UltraLicense Shared.IUltraLicensedComponent.License { get { return this.license; } }

		void ISupportInitialize.BeginInit() { this.isInitializingComponent = true; }

		/// <summary>
		/// Ending initialization runs one full relayout.
		/// </summary>
		void ISupportInitialize.EndInit()
		{
			this.isInitializingComponent = false;
			this.OnLayoutChanged();
		}

		bool IInPlaceTextBoxOwner.OnGotFocus() { return false; }

		bool IInPlaceTextBoxOwner.OnLostFocus()
		{
			// Leaving the editor (for another control) saves the edit.
			if ( this.InPlaceApptEditManager.EditInProgress && !this.ContainsFocus )
				this.InPlaceApptEditManager.EndCurrentEdit( true );
			return false;
		}

		/// <summary>
		/// The editor's key presses go through the same mappings, so mapped actions such as ending
		/// the edit work while typing.
		/// </summary>
		void ISilentTextBoxOwner.OnKeyDown( KeyEventArgs e ) { this.ProcessMappedKey( e ); }
		void ISilentTextBoxOwner.OnKeyPress( KeyPressEventArgs e ) { }
		void ISilentTextBoxOwner.OnKeyUp( KeyEventArgs e ) { }

		bool ISilentTextBoxOwner.ShouldProcessDialogKey( Keys keyData )
		{
			// Enter and Escape end the edit through the mappings; the other keys edit the text.
			Keys key = keyData & Keys.KeyCode;
			return key != Keys.Enter && key != Keys.Escape;
		}

		#endregion Interfaces
	}

	/// <summary>The owner of an in-place text box: told when the box gets and loses the focus (true suppresses the box's own notification).</summary>
	public interface IInPlaceTextBoxOwner
	{
		bool OnGotFocus();
		bool OnLostFocus();
	}

	/// <summary>An owner that takes the keys of its in-place text box.</summary>
	public interface ISilentTextBoxOwner
	{
		void OnKeyDown( KeyEventArgs e );
		void OnKeyPress( KeyPressEventArgs e );
		void OnKeyUp( KeyEventArgs e );
		bool ShouldProcessDialogKey( Keys keyData );
	}
}
