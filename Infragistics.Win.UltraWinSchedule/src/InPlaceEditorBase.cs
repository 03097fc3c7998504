using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using Infragistics.Win.UltraWinSchedule.WeekView;


using Infragistics.Win.UltraWinSchedule.MonthViewSingle;
using System.Security;
using System.Security.Permissions;
using Infragistics.Shared;




namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// Used to capture the user input by overlaying a container.
	/// </summary>
	[ToolboxItem( false )]
	internal class InPlaceEditorBase : TextBox
	{
		#region UIElementTypeEnum
		// UIElement type to which the edit box is attached.
		private enum UIElementTypeEnum
		{
			Appointment,
			Note,
			None = 3
		}
		#endregion UIElementTypeEnum

		#region Member Variables

		// UIElement type to which the edit box is attached.
		private UIElementTypeEnum uiElementType = UIElementTypeEnum.Appointment;

		// UIElement to which the edit box is attached.
		private UIElement uiElement = null;

		// ActvitySchedule, in which in-place editor control exists.
		private UltraScheduleControlBase control = null;

		// Flag that shows wether control is attached to UIElement or not.
		private bool isAttached = false;

		// Old value of attached activity text
		private string oldValue = "";

		// Font created for the attached activity; disposed when the next one replaces it.
		private Font activityFont = null;

		protected ISilentTextBoxOwner owner = null;
		#endregion Member Variables

		#region Constructor
		public InPlaceEditorBase( UltraScheduleControlBase control )
		{
			this.control = control;
			this.owner = this.control as ISilentTextBoxOwner;

			this.uiElementType = UIElementTypeEnum.None;

			// Settings
			this.Multiline = false;
			this.AcceptsReturn = false;
			this.BorderStyle = BorderStyle.None;
			this.MaxLength = 0;
			this.AutoSize = false;

			this.Hide( );
			// Add to control.
			this.control.Controls.Add( this );
		}
		#endregion Constructor

		#region Methods

		public void Attach( UIElement uiElement, bool multiLine )
		{
			// A second Attach while one is active first commits the edit in progress.
			if ( this.isAttached )
				Detach( true );
			// Multiline settings are only switched on here; Detach resets Multiline and
			// BorderStyle but leaves AcceptsReturn true for later single-line edits.
			if ( multiLine )
			{
				this.Multiline = true;
				this.AcceptsReturn = true;
				this.BorderStyle = BorderStyle.FixedSingle;
			}
			this.Attach( uiElement );
		}

		/// <summary>
		/// Attaches in-place edit control to UIElement so text could be modified.
		/// </summary>
		/// <param name="uiElement">Represents UIElement,to which the control will be attached.</param>
		public void Attach( UIElement uiElement )
		{
			// First detach.
			if ( this.uiElementType != UIElementTypeEnum.None )
			{
				// Detach without commiting changes.
				this.Detach( true );

				// Detach always resets the type to None, so this check never returns; the attach
				// continues after the commit.
				if ( this.uiElementType != UIElementTypeEnum.None )
					return;
			}
			
			// Any other element type leaves uiElementType as None, so the switch below sets no
			// text or bounds and the box is shown at an empty rectangle.
			if ( uiElement is SingleDayAppointmentUIElement || uiElement is MultiDayAppointmentUIElement )
				this.uiElementType = UIElementTypeEnum.Appointment;
			else if ( uiElement is NoteUIElement )
				this.uiElementType = UIElementTypeEnum.Note;

			this.uiElement = uiElement;

			// Set edit bounds.
			Rectangle uiElementBounds = new Rectangle( );
			switch ( this.uiElementType )
			{
				case UIElementTypeEnum.Appointment:
				
					SingleDayAppointmentUIElement singleDayAppointmentUIElement = this.uiElement as SingleDayAppointmentUIElement;
					if ( singleDayAppointmentUIElement != null )
					{
						this.Text = singleDayAppointmentUIElement.Appointment.Subject;
						uiElementBounds = singleDayAppointmentUIElement.GetEditControlRect( );
					}
					else
					{
						MultiDayAppointmentUIElement multiDayAppointmentUIElement = this.uiElement as MultiDayAppointmentUIElement;
						if ( multiDayAppointmentUIElement != null )
						{
							this.Text = multiDayAppointmentUIElement.Appointment.Subject;
							uiElementBounds = multiDayAppointmentUIElement.GetEditControlRect( );
						}
					}
					break;
				case UIElementTypeEnum.Note:
				
					NoteUIElement noteUIElement = this.uiElement as NoteUIElement;
					if ( noteUIElement != null )
					{
						this.Text = noteUIElement.Note.Description;
						uiElementBounds = noteUIElement.GetEditControlRect( );
					}
					break;
			}

			// First fire BeforeEdit event
			if ( !this.FireBeforeEditEvent( ) )
			{
				// Detach without commit on cancel, so no text is written back and no AfterEdit
				// event is raised.
				this.Detach( false );
				return;
			}

			// Captured after BeforeEdit so the AfterEdit event reports the text as it was when
			// editing began.
			this.oldValue = this.Text;

			// Set bounds.
			this.SetBounds( uiElementBounds.Left, uiElementBounds.Top, uiElementBounds.Width, uiElementBounds.Height );

			// Apply color, fonts.
			UltraMonthViewSingleBase mivs = ( UltraMonthViewSingleBase )this.control;
			// Must run after uiElementType is set; it returns early when the type is None.
			this.ApplyActivityAppearance( );
			mivs.IsInEditMode = true;
			// Attach.
			this.isAttached = true;

			// Show control.
			this.Show( );
			// Set focus.
			try
			{
				// The assert is scoped to the Focus call and reverted right after; a Focus failure
				// is swallowed so the editor still shows.
				UIPermission permission = null;
				// Determine whether we need to override focus control permissions.
				if ( DisposableObject.HasSamePublicKey( this.GetType( ) ) )
				{
					permission = new UIPermission( UIPermissionWindow.SafeTopLevelWindows  );
					permission.Assert( );
				}
				this.Focus( );
				if (permission != null)
					UIPermission.RevertAssert( );
			}
			catch { }

            // Place the caret at the start without selecting any text.
            this.SelectionStart = 0;
            // Reset after Focus because gaining focus may select the text.
            this.SelectionLength = 0;
		}

		/// <summary>
		/// Detach edit control from UIElement. All changes can be commited.
		/// </summary>
		/// <param name="commitChanges">Determines wether changes should be commited, or not.</param>
		public void Detach( bool commitChanges )
		{
			// Check if attached.
			if ( this.uiElement == null )
				return;

			// Commit order matters: the activity text is written before AfterEdit fires, so
			// handlers see the new value and get the old one from oldValue.
			if ( commitChanges )
			{
				this.ModifyActivityText( );

				// Fire AfterEdit event.
				this.FireAfterEditEvent( );
			}

			// Cleared before focus moves to the parent, because losing focus raises OnLeave, which
			// asks the control to exit edit mode and save; with uiElement already null that second
			// Detach returns at once.
			this.uiElementType = UIElementTypeEnum.None;

			this.uiElement = null;

			// Return focus.
			try
			{
				UIPermission permission = null;
				// Determine whether we need to override focus control permissions.
				if ( DisposableObject.HasSamePublicKey( this.Parent.GetType( ) ) )
				{
					permission = new UIPermission( UIPermissionWindow.SafeTopLevelWindows  );
					permission.Assert( );
				}
				this.Parent.Focus( );
				if (permission != null)
					UIPermission.RevertAssert( );
			}
			catch { }
			this.Hide( );

			this.isAttached = false;

			// Settings
			this.Multiline = false;
			this.BorderStyle = BorderStyle.None;

			UltraMonthViewSingleBase mivs = ( UltraMonthViewSingleBase )this.control;
			// Every path that attached sets IsInEditMode true, so clearing it here keeps the flag
			// paired with the attached state.
			mivs.IsInEditMode = false;
		}

		#endregion Methods

		#region Properties
		/// <summary>
		/// Gets Activity to which control is attached (read-only).
		/// </summary>
		public ISelectableItem Activity
		{
			get
			{
				// Null whenever the editor is not attached.
				if ( this.uiElement == null )
					return null;
				return this.uiElement.SelectableItem;
			}
		}
		#endregion Properties

		#region Private Methods

		/// <summary>
		/// Passes Text value to appropriate property of Activity in UIElement
		/// </summary>
		private void ModifyActivityText( )
		{
			if ( this.uiElement == null )
				return;

			switch ( this.uiElementType )
			{
				case UIElementTypeEnum.Appointment:
					Appointment appointment = this.uiElement.SelectableItem as Appointment;
					if ( appointment != null )
						appointment.Subject = this.Text;
					break;
				case UIElementTypeEnum.Note:
				
					// Convert UIElement to type for which this method was called.
					Note note = this.uiElement.SelectableItem as Note;
					if ( note != null )
						note.Description = this.Text;
					break;
			}
		}

		/// <summary>
		/// Fires BeforeEdit event of control to which in-place editor is overlayied.
		/// </summary>
		private bool FireBeforeEditEvent( )
		{
			UltraMonthViewSingleBase uivs = ( UltraMonthViewSingleBase )this.control;

			Appointment appointment = null;
			Note note = null;

			switch ( this.uiElementType )
			{
				case UIElementTypeEnum.Appointment:
					appointment = this.uiElement.SelectableItem as Appointment;
					break;
				case UIElementTypeEnum.Note:
					// Convert UIElement to type for which this method was called.
					note = this.uiElement.SelectableItem as Note;
					break;
			}

			// Call events handler.
			if ( appointment != null )
			{
				BeforeAppointmentEditEventArgs initArgs = new BeforeAppointmentEditEventArgs( uivs, appointment );
				uivs.OnBeforeAppointmentEdit( initArgs );
				// Returning false makes Attach detach without committing.
				if ( initArgs.Cancel )
					return false;
			}
			else if ( note != null )
			{
				BeforeNoteEditEventArgs initArgs = new BeforeNoteEditEventArgs( uivs, note );
				uivs.OnBeforeNoteEdit( initArgs );
				if ( initArgs.Cancel )
					return false;
			}
			return true;
		}

		/// <summary>
		/// Fires AfterEdit event of control to which editor is attached.
		/// </summary>
		private void FireAfterEditEvent( )
		{
			UltraMonthViewSingleBase mivs = (UltraMonthViewSingleBase)this.control;

			Appointment appointment = null;
			Note note = null;

			switch ( this.uiElementType )
			{
				case UIElementTypeEnum.Appointment:
					appointment = this.uiElement.SelectableItem as Appointment;
					break;
				case UIElementTypeEnum.Note:
					// Convert UIElement to type for which this method was called.
					note = this.uiElement.SelectableItem as Note;
					break;
			}

			// Call events handler.
			if ( appointment != null )
			{
				AfterAppointmentEditEventArgs afterArgs = new AfterAppointmentEditEventArgs( mivs, appointment, this.oldValue );
				mivs.OnAfterAppointmentEdit( afterArgs );
			}
			else if ( note != null )
			{
				AfterNoteEditEventArgs afterArgs = new AfterNoteEditEventArgs( mivs, note, this.oldValue );
				mivs.OnAfterNoteEdit( afterArgs );
			}
		}

		/// <summary>
		/// Applies the resolved font to text box.
		/// </summary>
		private void ApplyActivityAppearance( )
		{
			if ( this.uiElementType == UIElementTypeEnum.None )
				return;

			// Set font.
			UltraMonthViewSingleBase uivs = ( UltraMonthViewSingleBase )this.control;

			AppearanceData data = new AppearanceData( );
			AppearancePropFlags map = AppearancePropFlags.ForeColor | AppearancePropFlags.FontData;

			switch ( this.uiElementType )
			{
				case UIElementTypeEnum.Appointment:
					uivs.ResolveAppointmentAppearance( this.Activity as Appointment, ref data, ref map );
					break;
				case UIElementTypeEnum.Note:
					uivs.ResolveNoteAppearance( this.Activity as Note, ref data, ref map );
					break;
			}

			Font parentFont = uivs.Font;

			Font createdFont = null;

			// When the resolved appearance has no font data, createdFont stays null and the text
			// box falls back to its ambient font.
			if ( data.HasFontData )
			{
				createdFont = data.CreateFont( parentFont );
				if ( null != createdFont )
					parentFont = createdFont;
			}
			this.Font = createdFont;
			if ( null != this.activityFont )
				this.activityFont.Dispose( );
			this.activityFont = createdFont;
		}
		#endregion Private Methods

		#region base overrides

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // With an owner, key events go only to the owner and the TextBox's own handlers are
            // skipped.
            if (owner != null)
                owner.OnKeyDown(e);
            else
                base.OnKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (owner != null)
                owner.OnKeyPress(e);
            else
                base.OnKeyPress(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (owner != null)
                owner.OnKeyUp(e);
            else
                base.OnKeyUp(e);
        }

		protected override bool IsInputKey(Keys keyData)
		{
			if ( this.UsesInputKey( keyData ) )
				return true;

			return base.IsInputKey (keyData);
		}

		/// <summary>
		/// Occurs when control loses focus.
		/// </summary>
		/// <param name="args">Arguments for event.</param>
		protected override void OnLeave(EventArgs args)
		{
			UltraMonthViewSingle mvSingle = this.control as UltraMonthViewSingle;
			if(mvSingle != null)
			{
				// Leaving the box commits the edit; the control's own action performs the detach.
				mvSingle.PerformAction(UltraMonthViewSingleAction.ExitEditModeAndSaveChanges,false,false);
			}

			UltraWeekView weekView = this.control as UltraWeekView;
			if(weekView != null)
			{
				weekView.PerformAction(UltraWeekViewAction.ExitEditModeAndSaveChanges,false,false);
			}
			
			base.OnLeave (args);
		}

		protected bool UsesInputKey( Keys keyData )
		{
			// If we're in multiline mode, we cannot allow the Return key or the Tab key
			// if we also accept those keyboard events, otherwise, let the control have 
			// ownership of these keys so they are not captured by other environment components
			// like the Form's default button code and default cancel button code.
			if ( this.Multiline == true )
			{
				// In multiline mode Tab and Enter are left to the text box only when it accepts
				// them itself.
				if ( ( keyData == Keys.Tab || keyData == ( Keys.Tab | Keys.Shift ) ) && this.AcceptsTab == true )
					return false;

				if ( keyData == Keys.Enter && this.AcceptsReturn == true )
					return false;
			}

			switch ( keyData )
			{
				case Keys.Enter:
				case Keys.Escape:
				case Keys.Tab:
				case Keys.Tab | Keys.Shift:
					// Claiming these keys keeps a form's default and cancel buttons from taking
					// Enter and Escape while editing.
					return true;
			}

			return false;
		}
		#endregion base overrides
	}
}
