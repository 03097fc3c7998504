using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Infragistics.Win;

namespace Infragistics.Win.UltraWinSchedule.CalendarCombo
{
	/// <summary>
	/// Dropdown window control for the calendar combo editor.
	/// </summary>
	[ToolboxItem(false)]
	public class UltraCalendarDropDownControl : System.Windows.Forms.Control, 
		Infragistics.Win.IUltraControlElement
	{
		#region Class Variables

		private UltraCalendarCombo calendarComboControl		= null;

		#endregion Class Variables

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="UltraCalendarDropDownControl"/> class.
		/// </summary>
		/// <param name="owningControl"></param>
		internal UltraCalendarDropDownControl( UltraCalendarCombo owningControl )
		{
			// make sure the owner isn't null
			if ( owningControl == null )
				throw new System.ArgumentNullException();

			// Set the default for the back color here to avoid resolving
			// appearances when the back color is requested.
			//
			this.BackColor = SystemColors.Window;

			// cache off the calendarComboControl reference for easy access.
			this.calendarComboControl = owningControl;

			// Background erasing is suppressed in OnPaintBackground and all drawing goes through
			// the drop-down element.
			this.SetStyle( ControlStyles.AllPaintingInWmPaint, true );
			this.SetStyle( ControlStyles.ResizeRedraw, true );
			// Not selectable, so opening the popup does not move focus into it.
			this.SetStyle( ControlStyles.Selectable, false );
			// Double buffering is off, and Draw is told to buffer itself because of the inverted
			// style flag.
			this.SetStyle( ControlStyles.DoubleBuffer, false );
			this.SetStyle( ControlStyles.StandardClick, true );
			this.SetStyle( ControlStyles.StandardDoubleClick, false );
			this.SetStyle( ControlStyles.ContainerControl, false );
			this.SetStyle( ControlStyles.CacheText, false );
		}
		#endregion //Constructor

		#region Base Class Overrides
		/// <summary>
		/// Called to raise the OnPaint event for this control.
		/// </summary>
		/// <param name="pe"></param>
		protected override void OnPaint( System.Windows.Forms.PaintEventArgs pe )
		{
			if ( null == this.calendarComboControl )
				return;

			// Painting is skipped while the control is updating; later invalidation repaints.
			if ( this.calendarComboControl.IsUpdating )
				return;

			// Just call the drawing function on the MainUIElement
			//
			this.calendarComboControl.CalendarDropDownUIElement.Draw( pe.Graphics, pe.ClipRectangle, !this.GetStyle( ControlStyles.DoubleBuffer ), this.calendarComboControl.AlphaBlendMode, true );
		}


		/// <summary>
		/// Prevents the UI Element from erasing the background.
		/// </summary>
		/// <param name="pe"></param>
		protected override void OnPaintBackground( System.Windows.Forms.PaintEventArgs pe )
		{
			// To prevent back ground erasing we have to override this
			// method.
			//
		}


		/// <summary>
		/// Gets or sets the cursor that is displayed when the mouse pointer is over the control.
		/// </summary>
		public override Cursor Cursor
		{
			get
			{
				if ( null != this.calendarComboControl )
				{
					// The element's current cursor is used when it has one, otherwise the base
					// cursor is used.
					Cursor ret = this.calendarComboControl.CalendarDropDownUIElement.CurrentCursor;
					if ( null != ret )
						return ret;
				}

				return base.Cursor;
			}
			set
			{	
				base.Cursor = value;
			}
		}

		/// <summary>
		/// Indicates the cursor to use when over the control. This does not take into
		/// account derived cursors such as when the mouse is aligned with a border and
		/// thus the cursor may display resize arrows.
		/// </summary>
		[BrowsableAttribute( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ), EditorBrowsable( EditorBrowsableState.Advanced )]
		public Cursor BaseCursor
		{
			get
			{
				// The base cursor, without the element's override.
				return base.Cursor;
			}
		}

		#endregion Base Class Overrides

		#region IUltraControlElement Members
		ControlUIElementBase IUltraControlElement.MainUIElement
		{
			get
			{
				// Return the drop down element so the autosizing support for
				// the calendar combo gets the preferred size of that element.
				//
				return this.calendarComboControl.CalendarDropDownUIElement;
			}
		}
		#endregion
	}
}
