using System;
using System.ComponentModel;
using System.Drawing;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// Base of the schedule controls: a control drawn by its element tree that is told when one of its
	/// sub-objects (appearances, collections) changes.
	/// </summary>
	public abstract class UltraScheduleControlBase : UltraControlBase
	{
		private static int unmanagedCodeRights = -1;

		/// <summary>Constructor: the control paints itself, double buffered.</summary>
		protected UltraScheduleControlBase()
		{
			this.SetStyle( ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw |
				ControlStyles.OptimizedDoubleBuffer | ControlStyles.Selectable, true );
		}

		private AppearancesCollection appearances;
		private UltraCalendarInfo calendarInfo;

		/// <summary>The schedule data shown (one is created when none was set).</summary>
		public UltraCalendarInfo CalendarInfo
		{
			get
			{
				if ( this.calendarInfo == null )
					this.CalendarInfo = new UltraCalendarInfo();
				return this.calendarInfo;
			}
			set
			{
				if ( value == this.calendarInfo )
					return;
				UltraCalendarInfo old = this.calendarInfo;
				if ( old != null )
					old.CalendarInfoChanged -= new CalendarInfoChangedEventHandler( this.CalendarInfoChanged );
				this.calendarInfo = value;
				if ( value != null )
					value.CalendarInfoChanged += new CalendarInfoChangedEventHandler( this.CalendarInfoChanged );
				this.OnCalendarInfoAttach( value, old );
			}
		}

		/// <summary>Called when another calendar info is attached.</summary>
		protected virtual void OnCalendarInfoAttach( UltraCalendarInfo newInfo, UltraCalendarInfo oldInfo ) { }

		/// <summary>Called when the calendar info changes.</summary>
		protected virtual void CalendarInfoChanged( object sender, CalendarInfoChangedEventArgs e ) { }

		/// <summary>Occurs when a property of the control changes.</summary>
		public event EventHandler<Infragistics.Win.PropertyChangedEventArgs> PropertyChanged;

		internal protected void NotifyPropChange( PropertyIds propId )
		{
			this.NotifyPropChange( propId, null );
		}

		internal protected void NotifyPropChange( PropertyIds propId, PropChangeInfo trigger )
		{
			EventHandler<Infragistics.Win.PropertyChangedEventArgs> handler = this.PropertyChanged;
			if ( handler != null )
				handler( this, new Infragistics.Win.PropertyChangedEventArgs( new PropChangeInfo( this, propId, trigger ) ) );
		}

		internal void SubObjectPropChangeHandler( object sender, PropChangeInfo propChange )
		{
			this.OnSubObjectPropChanged( propChange );
		}

		/// <summary>The appearances the control's appearance properties may share.</summary>
		[Browsable( false )]
		public AppearancesCollection Appearances
		{
			get
			{
				if ( this.appearances == null )
					this.appearances = new AppearancesCollection();
				return this.appearances;
			}
		}

		// The appearance of a holder made on first use, which tells the control of its changes.
		internal AppearanceBase GetAppearance( ref AppearanceHolder holder )
		{
			if ( holder == null )
			{
				holder = new AppearanceHolder();
				holder.SubObjectPropChanged += new PropChangeEventHandler( this.SubObjectPropChangeHandler );
			}
			holder.Collection = this.Appearances;
			return holder.Appearance;
		}

		// Draws a line of text in a rectangle, vertically centered, cut with an ellipsis when too long.
		internal static void DrawText( ref UIElementDrawParams drawParams, string text, Rectangle rect, Font font, Color color, StringAlignment alignment )
		{
			using ( StringFormat sf = new StringFormat() )
			using ( Brush brush = new SolidBrush( color ) )
			{
				sf.Alignment = alignment;
				sf.LineAlignment = StringAlignment.Center;
				sf.FormatFlags = StringFormatFlags.NoWrap;
				sf.Trimming = StringTrimming.EllipsisCharacter;
				drawParams.Graphics.DrawString( text, font, brush, rect, sf );
			}
		}

		/// <summary>Called when a sub-object changes: repaints the control.</summary>
		protected virtual void OnSubObjectPropChanged( PropChangeInfo propChangeInfo )
		{
			if ( this.IsHandleCreated )
				this.Invalidate();
		}

		/// <summary>Whether the code may call unmanaged code (then the in-place editors take their keys themselves).</summary>
		internal static bool HasUnmanagedCodeRights
		{
			get
			{
				if ( unmanagedCodeRights < 0 )
				{
					try
					{
						new SecurityPermission( SecurityPermissionFlag.UnmanagedCode ).Demand();
						unmanagedCodeRights = 1;
					}
					catch ( SecurityException )
					{
						unmanagedCodeRights = 0;
					}
				}
				return unmanagedCodeRights == 1;
			}
		}

		/// <summary>Whether the form is the active form of the application (or the active MDI child of it).</summary>
		internal static bool IsFormActive( Form form )
		{
			if ( form == null )
				return false;
			Form active = Form.ActiveForm;
			return active == form || ( active != null && active.IsMdiContainer && active.ActiveMdiChild == form );
		}
	}

	/// <summary>Base of the single-month view (not part of this library's controls): what its in-place editor calls.</summary>
	public abstract class UltraMonthViewSingleBase : UltraScheduleControlBase
	{
		internal bool IsInEditMode;
		internal protected abstract void OnBeforeAppointmentEdit( BeforeAppointmentEditEventArgs e );
		internal protected abstract void OnAfterAppointmentEdit( AfterAppointmentEditEventArgs e );
		internal protected abstract void OnBeforeNoteEdit( BeforeNoteEditEventArgs e );
		internal protected abstract void OnAfterNoteEdit( AfterNoteEditEventArgs e );
		internal protected abstract void ResolveAppointmentAppearance( Appointment appointment, ref AppearanceData appearance, ref AppearancePropFlags requestedProps );
		internal protected abstract void ResolveNoteAppearance( Note note, ref AppearanceData appearance, ref AppearancePropFlags requestedProps );
	}

	/// <summary>The single-month view (not part of this library's controls).</summary>
	public abstract class UltraMonthViewSingle : UltraMonthViewSingleBase
	{
		public abstract bool PerformAction( UltraMonthViewSingleAction action, bool shift, bool control );
	}

	/// <summary>The week view (not part of this library's controls).</summary>
	public abstract class UltraWeekView : UltraMonthViewSingleBase
	{
		public abstract bool PerformAction( UltraWeekViewAction action, bool shift, bool control );
	}
}

namespace Infragistics.Win.UltraWinSchedule.MonthViewSingle
{
	/// <summary>The element of a note in the month view.</summary>
	public abstract class NoteUIElement : UIElement
	{
		protected NoteUIElement( UIElement parent ) : base( parent ) { }
		public abstract Note Note { get; }
		public abstract Rectangle GetEditControlRect();
	}

	/// <summary>The element of a one-day appointment in the month view.</summary>
	public abstract class SingleDayAppointmentUIElement : UIElement
	{
		protected SingleDayAppointmentUIElement( UIElement parent ) : base( parent ) { }
		public abstract Appointment Appointment { get; }
		public abstract Rectangle GetEditControlRect();
	}
}

namespace Infragistics.Win.UltraWinSchedule.WeekView
{
	/// <summary>The element of a multi-day appointment in the week view.</summary>
	public abstract class MultiDayAppointmentUIElement : UIElement
	{
		protected MultiDayAppointmentUIElement( UIElement parent ) : base( parent ) { }
		public abstract Appointment Appointment { get; }
		public abstract Rectangle GetEditControlRect();
	}
}
