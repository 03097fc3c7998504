using System;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using Infragistics.Shared;

namespace Infragistics.Win.UltraWinSchedule
{
	using Infragistics.Win.UltraWinSchedule.DayView;


	/// <summary>
	/// This class encapsulates the logic of an in place appointment editor.
	/// </summary>
	internal class InPlaceApptEditManager
	{
		#region Private Variables
		#region References

		private UltraDayView				dayView = null;

		/// <summary>
		/// Created on first use of Editor and added to the day view's controls.
		/// </summary>
		private InPlaceTextBoxBase			editor = null;

		private Appointment					appointment = null;
		/// <summary>
		/// Created on first use of EditorDelayTimer; its tick turns a pending edit into a real one.
		/// </summary>
		private System.Windows.Forms.Timer	editorDelayTimer = null;

		/// <summary>
		/// The last edited appointment and its date and caret are kept so a new edit of the same
		/// appointment can resume at the same caret spot.
		/// </summary>
		private Appointment					lastEditAppointment = null;

		#endregion //References
		#region Primitives

		private System.DateTime	appointmentDate;
		private System.DateTime	lastEditAppointmentDate;
		/// <summary>
		/// -1 means no caret position is saved.
		/// </summary>
		private int				lastEditCaretPosition = -1;
		
		private bool			restoreLastCaretPosition = false;
		/// <summary>
		/// True only while the editor is shown; a pending edit counts only as the timer being
		/// enabled.
		/// </summary>
		private bool			editInProgress = false;

		#endregion //Primitives
		#endregion //Private Variables

		#region Constructor

		/// <summary>
		/// Initializes a new InPlaceApptEditManager instance.
		/// </summary>
		internal InPlaceApptEditManager( UltraDayView dayView )
		{
			this.dayView = dayView;
		}

		#endregion //Constructor

		#region Public Properties
		#region Editor

		/// <summary>
		/// Returns the InPlaceTextBoxBase instance the manager is using to allow the user
		/// to edit an appointment.
		/// </summary>
		internal InPlaceTextBoxBase Editor
		{
			get
			{
				if ( null == editor ) 
				{
					// The richer InPlaceTextBox is used only when unmanaged code rights are
					// present.
					if ( UltraScheduleControlBase.HasUnmanagedCodeRights )
						editor = new InPlaceTextBox( this.dayView );
					else
						editor = new InPlaceTextBoxBase( this.dayView );
				
					// The editor starts hidden and is shown only by EnterEditMode.
					editor.Hide();
					editor.SelectTextOnGotFocus = false;
					editor.Multiline = true;
					this.dayView.Controls.Add( editor );
				}

				return editor;
			}
		}

		#endregion //Editor
		#region EditInProgress

		/// <summary>
		/// Returns true if an edit is in progress.
		/// </summary>
		internal bool EditInProgress
		{
			get
			{
				return editInProgress;
			}
		}

		#endregion //EditInProgress
		#region EditIsPending

		/// <summary>
		/// Returns true if an edit is pending.
		/// </summary>
		internal bool EditIsPending
		{
			get
			{
				// An edit counts as pending while the delay timer runs, before the editor appears.
				return this.EditorDelayTimer.Enabled;
			}
		}

		#endregion //EditIsPending
		#region Appointment

		/// <summary>
		/// Returns the appointment object the manager is currently editing.
		/// </summary>
		internal Appointment Appointment
		{
			get
			{
				return appointment;
			}
		}

		#endregion //Appointment
		#region AppointmentDate

		/// <summary>
		/// Returns the date of the appointment the manager is currently editing.
		/// </summary>
		internal DateTime AppointmentDate
		{
			get
			{
				return this.appointmentDate;
			}
		}

		#endregion //AppointmentDate
		#region EditorDelayTimer

		/// <summary>
		/// Returns a general purpose timer class.
		/// </summary>
		private System.Windows.Forms.Timer EditorDelayTimer
		{
			get
			{
				if ( null == editorDelayTimer ) 
				{
					editorDelayTimer = Utilities.CreateTimer();
					editorDelayTimer.Enabled = false;
					editorDelayTimer.Tick += new EventHandler( this.EditorDelayExpired );
				}

				return editorDelayTimer;
			}
		}

		#endregion //EditorDelayTimer
		#endregion //Public Properties

		#region Internal Methods
		#region StartEdit

		/// <summary>
		/// Begins editing the appointment at the specified date.
		/// </summary>
		/// <param name="appt">The Appointment object associated with the appointment to edit.</param>
		/// <param name="date">The date of the appointment.</param>
		/// <param name="restoreLastCaretPosition">If true, will restore the caret position if the appointment was being edited.</param>
		internal void StartEdit( Appointment appt, DateTime date, bool restoreLastCaretPosition )
		{
			this.StartEdit( appt, date, restoreLastCaretPosition, true );
		}

		/// <summary>
		/// Begins editing the appointment at the specified date.
		/// </summary>
		/// <param name="appt">The Appointment object associated with the appointment to edit.</param>
		/// <param name="date">The date of the appointment.</param>
		/// <param name="restoreLastCaretPosition">If true, will restore the caret position if the appointment was being edited.</param>
		/// <param name="delayEnterEditMode">If true, edit mode is entered after a slight delay.</param>
		internal void StartEdit( Appointment appt, DateTime date, bool restoreLastCaretPosition, bool delayEnterEditMode )
		{
			if ( null == appt )
				throw new ArgumentNullException( SR.GetString("LE_ArgumentNullException_83") );

			// Locked appointments can never be edited, and no BeforeAppointmentEdited event is
			// raised for them.
			if ( appt.Locked )
				return;

			// Fire a BeforeAppointmentEdited event before starting an edit.
			// Listeners can optionally cancel the event, which cancels the edit.
			CancelableAppointmentEventArgs e = new CancelableAppointmentEventArgs( appt );
			this.dayView.FireEvent( DayViewEventIds.BeforeAppointmentEdited, e );
			if ( e.Cancel == true )
				return;

			// If we had previously started an edit, kill it.
			if ( this.EditorDelayTimer.Enabled )
			{
				// Stops an earlier pending edit from firing for the old appointment.
				this.EditorDelayTimer.Enabled = false;
			}

			if ( this.EditInProgress )
			{
				// A running edit is committed, not discarded, before the new appointment takes its
				// place.
				this.EndCurrentEdit( true );
			}

			appointment = appt;
			appointmentDate = date;
			this.restoreLastCaretPosition = restoreLastCaretPosition;

			if ( delayEnterEditMode )
			{
				// The 400 ms delay lets a click that starts a drag cancel the edit before the
				// editor appears.
				this.EditorDelayTimer.Interval = 400;

				this.EditorDelayTimer.Enabled = true;
			}
			else
			{
				// The timer is stopped even on the immediate path so a leftover tick cannot enter
				// edit mode a second time.
				this.EditorDelayTimer.Enabled = false;
				this.EnterEditMode();
			}
		}

		#endregion //StartEdit
		#region EndCurrentEdit

		/// <summary>
		/// Ends an edit that is currently active or pending.
		/// </summary>
		/// <param name="commitChanges">If true, changes made to the appointment will be applied.</param>
		internal void EndCurrentEdit( bool commitChanges )
		{
			// If an edit is not in progress, kill the current timer, if one is running.
			if ( !this.EditInProgress )
			{
				// A pending edit is only cancelled; the appointment is not changed and nothing is
				// saved for resuming.
				if ( this.EditorDelayTimer.Enabled )
				{
					this.EditorDelayTimer.Enabled = false;
				}
				return;
			}

			// Cleared before focus returns to the view, so focus events do not treat the edit as
			// still running.
			this.editInProgress = false;
			Editor.Hide();
			System.Security.Permissions.UIPermission uiPermission = null;

			try
			{
				// Attempt to assert the permission if the assembly shares the public key
				// of the control.
				if ( DisposableObject.HasSamePublicKey( this.dayView.GetType() ) )
				{
					// Focus is asserted only when the caller shares the control's public key; any
					// failure is ignored.
					uiPermission = new UIPermission( System.Security.Permissions.UIPermissionWindow.AllWindows );
					uiPermission.Assert();
				}

				dayView.Focus(); // Set focus back to mainform.

				if ( null != uiPermission )
					UIPermission.RevertAssert();
			}
			catch { }


			if ( null != appointment ) 
			{
				// Commit changes if the user didn't hit escape.
				if ( commitChanges ) 
				{
					// The subject is taken from the editor only when committing, and
					// AfterAppointmentEdited is raised only then.
					appointment.Subject = Editor.Text;
					AppointmentEventArgs e = new AppointmentEventArgs( appointment );
					dayView.FireEvent( DayViewEventIds.AfterAppointmentEdited, e );
				}
			}

			// save the state info so that we can restore it if the appointment gets edited again
			lastEditAppointment = appointment;
			lastEditAppointmentDate = appointmentDate;
			// The caret is saved before appointment is cleared so the next edit of the same
			// appointment can restore it.
			lastEditCaretPosition = Editor.SelectionStart;
			appointment = null;

			// Repainting is skipped if the appointment was removed from the calendar during the
			// edit.
			if ( null != lastEditAppointment && this.dayView.CalendarInfo.Appointments.Contains( lastEditAppointment ) )
			{
				UIElement element = dayView.GetUIElementFromAppointment( lastEditAppointment, lastEditAppointmentDate );

				if ( null != element )
				{
					element.DirtyChildElements( false );
					element.Invalidate( true );
				}
			}
		}

		#endregion //EndCurrentEdit
		#region OnDispose

		/// <summary>
		/// Called during the dispose of the dayview.
		/// </summary>
		internal void OnDispose()
		{
			if ( null!= this.editorDelayTimer ) 
			{
				this.editorDelayTimer.Enabled = false;
				// The handler is removed before disposing so a late tick cannot reach a disposed
				// manager.
				this.editorDelayTimer.Tick -= new EventHandler(this.EditorDelayExpired);
				this.editorDelayTimer.Dispose();
			}
		}

		#endregion //OnDispose
		#endregion //Internal Methods

		#region Private Methods
		#region EditorDelayExpired

		/// <summary>
		/// Called when the delay between selecting an appointment and editing it expires.
		/// </summary>
		/// <param name="source">The source of the event.</param>
		/// <param name="e">The event arguments.</param>
		private void EditorDelayExpired( object source, EventArgs e )
		{
			// A tick can come after the timer was stopped, so the enabled state is checked first.
			if ( !this.EditorDelayTimer.Enabled )
			{
				// The timer was already stopped, so there is nothing to do.
				return;
			}

			// Turn off the timer
			this.EditorDelayTimer.Enabled = false;

			// Now allow the user to edit the appointment.
			this.EnterEditMode();
		}

		#endregion //EditorDelayExpired
		#region EnterEditMode

		/// <summary>
		/// Enters edit mode.
		/// </summary>
		private void EnterEditMode()
		{
			// Bail if the manager is no longer tracking the appointment object.
			// This can happen in the following situation
			// User clicks the mouse to select an appointment 
			// User drags the mouse causing a drag operation to start
			// The formerly selected appointment object is no longer selected,
			// and so we abort this edit.
			if ( !this.dayView.CalendarInfo.SelectedAppointments.Exists( appointment ) )
				return;

			// First, set the text.
			Editor.Text = appointment.Subject;

			// Now, position/size the editor.
			UIElement element = dayView.GetUIElementFromAppointment( appointment, appointmentDate );

			// When no element shows the appointment on that date the editor stays hidden and
			// editInProgress stays false.
			if ( null != element ) 
			{
				if ( element is AppointmentUIElement )
				{
					// Size the editor.
					Editor.Bounds = ((AppointmentUIElement)element).InPlaceEditorBounds;

					// Set the appearance based on the appointment appearance.
					AppearanceData appData = new AppearanceData();
					// The edit appearance is merged first so its values win over the appointment's
					// resolved appearance.
					AppearancePropFlags flags = AppearancePropFlags.AllRender;
					if ( dayView.HasEditAppearance )
						dayView.EditAppearance.MergeData( ref appData, ref flags );

					dayView.ResolveAppointmentAppearance( appointment, ref appData, ref flags );

					Editor.ForeColor = appData.ForeColor;
					Editor.BackColor = appData.BackColor;

					// Shrinks the font before it is built so the text fits the editor's bounds.
					this.EnsureFontFitsInEditor( ref appData );

					Font font = new Font( appData.FontData.Name, appData.FontData.SizeInPoints, this.FontStyleFromAppearance( appData ) );

					Editor.Font = font;
					font.Dispose();
				}
				else
				{
					// Size the editor.
					Editor.Bounds = ((AllDayEventUIElement)element).InPlaceEditorBounds;

					// Set the appearance based on the appointment appearance.
					AppearanceData appData = new AppearanceData();
					AppearancePropFlags flags = AppearancePropFlags.AllRender;
					if ( dayView.HasEditAppearance )
						dayView.EditAppearance.MergeData( ref appData, ref flags );

					dayView.ResolveAllDayEventAppearance( appointment, ref appData, ref flags );

					Editor.ForeColor = appData.ForeColor;
					Editor.BackColor = appData.BackColor;

					AppearanceData appDataAllDayEvent = new AppearanceData();
					AppearancePropFlags flagsAllDayEvent = AppearancePropFlags.FontData;
					dayView.ResolveAllDayEventAppearance( appointment, ref appDataAllDayEvent, ref flagsAllDayEvent );

					// The smaller of the two resolved sizes is used, so the editor font is never
					// bigger than the all-day event's own font.
					Font font = new Font( appData.FontData.Name, Math.Min( appData.FontData.SizeInPoints, appDataAllDayEvent.FontData.SizeInPoints ), this.FontStyleFromAppearance( appData ) );

					Editor.Font = font;
					font.Dispose();
				}
				
				// The edit flag must be set before the editor gets the focus, since focusing
				// the control causes an OnGotFocus which would otherwise mark the edit as complete.
				editInProgress = true;

				// The dirty status changed, so the element must be refreshed.
				element.DirtyChildElements( false );
				// Repainting the element lets it redraw to reflect the editing state.
				element.Invalidate( true );

				// Show the editor.
				Editor.Show();

				// Focus it
				try
				{
					System.Security.Permissions.UIPermission uiPermission = null;

					// Attempt to assert the permission if the assembly shares the public key
					// of the editor.
					if ( DisposableObject.HasSamePublicKey( this.Editor.GetType() ) )
					{
						uiPermission = new UIPermission( System.Security.Permissions.UIPermissionWindow.AllWindows );
						uiPermission.Assert();
					}

					// A failure to focus is ignored; the editor stays shown.
					this.Editor.Focus(); 

					if ( null != uiPermission )
						UIPermission.RevertAssert();
				}
				catch
				{
				}

				// If we are resuming the edit that we just ended, select the last 
				// caret position, so we don't lose it.
				//
				if ( appointment.Equals( lastEditAppointment ) 
					&& restoreLastCaretPosition
					&& lastEditCaretPosition > -1 )
				{
					// Set after focusing, since focus could otherwise reset the selection.
					Editor.SelectionStart = lastEditCaretPosition;
				}
			}
		}

		#endregion //EnterEditMode
		#region EnsureFontFitsInEditor

		/// <summary>
		/// Ensures the font fits into the editor area.
		/// </summary>
		/// <param name="appearance">The appearance information to use.</param>
		private void EnsureFontFitsInEditor( ref AppearanceData appearance )
		{
			bool bFound = false;
			// Shrinks one point at a time while "Wy" is taller than the editor; it stops once the
			// size falls below 8, so the text may still overflow.
			while ( appearance.FontData.SizeInPoints >= 8 && !bFound )
			{
				// A null font makes MeasureString use the font from the appearance data.
				if ( dayView.MeasureString( appearance, null, "Wy" ).Height > Editor.Bounds.Height )
					appearance.FontData.SizeInPoints--;
				else
					bFound = true;
			}
		}

		#endregion //EnsureFontFitsInEditor
		#region FontStyleFromAppearance

		/// <summary>
		/// Returns the FontStyle value based on the font information of the specified AppearanceData struct.
		/// </summary>
		/// <param name="appearance">The AppearanceData struct containing the font style information.</param>
		/// <returns>The FontStyle value based on the font information of the specified AppearanceData struct.</returns>
		private FontStyle FontStyleFromAppearance( AppearanceData appearance )
		{
			FontStyle style = FontStyle.Regular;

			// Only an explicit True adds a style; Default and False both leave it off.
			if ( appearance.FontData.Bold == DefaultableBoolean.True )
				style |= FontStyle.Bold;

			if ( appearance.FontData.Italic == DefaultableBoolean.True )
				style |= FontStyle.Italic;
			
			if ( appearance.FontData.Underline == DefaultableBoolean.True )
				style |= FontStyle.Underline;

			if ( appearance.FontData.Strikeout == DefaultableBoolean.True )
				style |= FontStyle.Strikeout;

			return style;
		}

		#endregion //FontStyleFromAppearance
		#endregion //Private Methods
	}
}
