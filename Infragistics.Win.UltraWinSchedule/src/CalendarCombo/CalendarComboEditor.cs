using System;
using System.Drawing;
using System.Drawing.Design;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using System.Globalization;
using System.Windows.Forms;
using System.ComponentModel;

using Infragistics.Shared;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinSchedule.CalendarCombo
{
	/// <summary>
	/// An embeddable editor that supports providing an embeddable ui element that can be drawn by
	/// an owner object, and can support editing of values.
	/// </summary>
	public class CalendarComboEditor : Infragistics.Win.EditorWithText, IEmbeddableTextBoxListener
	{
		#region Constants 
		
		/// <summary>
		/// Width reported when the caller asks for a non-full size; the height still comes from the
		/// base measurement.
		/// </summary>
		private const int idealWidth = 120;
		/// <summary>
		/// Unused by the shown sizing code, which keeps the base height with the scroll bar width
		/// as a floor.
		/// </summary>
		private const int idealHeight = 21;
		#endregion // Constants
	
		#region Private/Internal Members
		
		private UltraCalendarCombo calendarComboControl = null;
		/// <summary>
		/// True when the editor belongs to a standalone calendar combo; only then are
		/// BeforeDropDown, AfterDropDown and the control's own close-up handler invoked.
		/// </summary>
		private bool				isStandalone = false;

		/// <summary>
		/// Created lazily and cached, so the same delegate instance goes to the drop-down manager
		/// each time.
		/// </summary>
		private EventHandler calendarCloseUpHandler				= null;

		/// <summary>
		/// Set while the owner's value is pushed into the text box on entering edit mode, so that
		/// text change does not raise the control's TextChanged event.
		/// </summary>
		private bool isInOnAfterEnterEditMode = false;
		/// <summary>
		/// Last parsed value, DBNull when the text did not parse; used to raise ValueChanged when
		/// valid text becomes unparsable.
		/// </summary>
		private object lastEditorValue = null;
		#endregion

		#region Constructor 

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="control"></param>
		/// <param name="isStandalone"></param>
		public CalendarComboEditor(UltraCalendarCombo control, bool isStandalone)
		{
			this.calendarComboControl = control;
			this.isStandalone = isStandalone;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="control"></param>
		/// <param name="isStandalone"></param>
		/// <param name="defaultOwner"></param>
		public CalendarComboEditor(UltraCalendarCombo control, bool isStandalone, EmbeddableEditorOwnerBase defaultOwner) : base(defaultOwner)
		{
			this.calendarComboControl = control;
			this.isStandalone = isStandalone;
		}
		#endregion // Constructor

		#region Private Methods

		/// <summary>
		/// Suspends the auto close up functionality for the DropDownManager.
		/// The drop down manager will automatically close the popup control 
		/// if a mouse is clicked outside of the control.  This method 
		/// will suspend this behavior.
		/// </summary>
		internal void SuspendAutoCloseUp()
		{
			// Pairs with ResumeAutoCloseUp; each suspend should be matched by a resume so outside
			// clicks close the popup again.
			DropDownManager.SuspendAutoCloseUp();
		}


		internal void ResumeAutoCloseUp()
		{
			DropDownManager.ResumeAutoCloseUp();
		}

		#endregion // Private Methods
	
		#region Base Class Overrides
		#region DoDropDown
		/// <summary>
		/// Will show the drop down for the CalendarCombo.  Function is called from within the base classes
		/// DropDown() method, which takes care of throwing hardcoded exceptions for certain scenarios.
		/// </summary>
		/// <returns></returns>
		protected override bool DoDropDown()
		{
			// don't drop down if not in edit mode
			if (!this.IsInEditMode || this.ElementBeingEdited == null)
			{
				return false;
			}

			// Focus moves to the popup while it is open, so the owner must not treat that as
			// leaving the editor; DoCloseUp turns this back off.
			this.TextBox.DisableOwnerOnLeaveNotification = true;

			// get the element that contains the ultracalendarcombo
			CalendarComboEditorUIElement element = this.ElementBeingEdited as CalendarComboEditorUIElement;
                
			// if there is no element (and thus owner) we have to return false
			if (element == null)
				return false;

			// give the owner one last chance to prepare before the drop down
			// and extract his drop down button element

			Infragistics.Win.UltraWinSchedule.MonthViewMulti.CalendarDropDownButtonUIElement buttonElement = element.GetDescendant( typeof (Infragistics.Win.UltraWinSchedule.MonthViewMulti.CalendarDropDownButtonUIElement)) as 
				Infragistics.Win.UltraWinSchedule.MonthViewMulti.CalendarDropDownButtonUIElement;

			// The button is shown pressed while the drop-down opens and is reset to normal at the
			// end of this method.
			if ( buttonElement != null )
			{
				// set new button state
				buttonElement.ButtonState = UIElementButtonState.Checked;
			}

			// recalculate the size of the drop down 
			this.CalendarComboControl.InternalMetricsChanged();

			// get the size of the drop down for multi month display.
			Size dropDownSize = this.CalendarComboControl.MonthSizeInfo.SizeToShowAllMonths;

			// The popup is placed around the editor's own rectangle, shifted by the owner's border
			// widths so it lines up with the outer edge.
			Rectangle rectToAvoid = element.Rect;
				
			// Get the drop down list offset.
			//
			Size dropDownListOffset = element.Owner.GetDropDownListOffset( element.OwnerContext );
			rectToAvoid.Offset( dropDownListOffset.Width, dropDownListOffset.Height );

			// check to see if we should be right justified.  If we are, put the upper right corner of the
			// drop down panel below the bottom right corner of the element to avoid.  otherwise, put the upper 
			// right corner of the drop down panel below the bottom left corner of the element to avoid
			Point	displayPoint;
			// The screen anchor is the editor's bottom-right corner when right-aligned, otherwise
			// its bottom-left; a hidden owner control anchors at its screen origin.
			if (this.CalendarComboControl.DropDownAlignRight)
				displayPoint = element.OwnerControl.PointToScreen( element.OwnerControl.Visible 
					? new Point( rectToAvoid.Right, rectToAvoid.Bottom ) : new Point( 0, 0 ) );
			else
				displayPoint = element.OwnerControl.PointToScreen( element.OwnerControl.Visible 
					? new Point( element.Rect.Left, rectToAvoid.Bottom ) : new Point( 0, 0 ) );

			// get the screen rectangle of the element to avoid
			Rectangle screenRectToAvoid = Rectangle.Empty;
			
			// An empty avoid rectangle is passed when the owner control is hidden, since its
			// screen position would be meaningless.
			if ( element.OwnerControl.Visible )				
				screenRectToAvoid = element.OwnerControl.RectangleToScreen( rectToAvoid );

			// Unparsable or empty text yields DBNull; the calendar then opens on today's date
			// instead.
			object dateFromTextbox = this.GetDateFromTextBoxText();
			DateTime tempDate = Convert.IsDBNull(dateFromTextbox) ? DateTime.Today : (DateTime)dateFromTextbox;
		
			// The value and selection before the drop-down are saved so the control can restore
			// them if the drop-down is cancelled.
			this.CalendarComboControl.InternalPreDropDownValue = dateFromTextbox;

			this.CalendarComboControl.InternalPreDropDownSelection = 
				this.CalendarComboControl.CalendarInfo.SelectedDateRanges.CreateSnapShot( );

			// Need to apply the selection change on the DateRanges object instead of setting it directly in
			// order to make sure various events are fired properly such as SelectedDateChanged.
			//
			if ( CalendarSelectType.None != this.CalendarComboControl.CalendarInfo.SelectTypeDay 
				&& this.CalendarComboControl.AutoSelect ) 
			{
				// A cancelled selection change is ignored here; the active day below is still set
				// to the parsed date.
				bool dateSelectCanceled = false;
				// Null text clears the selection rather than selecting today, so an empty value
				// stays empty.
				if (Convert.IsDBNull(dateFromTextbox))
					this.CalendarComboControl.CalendarInfo.SelectedDateRanges.Clear();
				else
					this.CalendarComboControl.CalendarInfo.SelectedDateRanges.ApplySelectionChange( null, tempDate, tempDate,
						true, true, ref dateSelectCanceled );
			}

			// Set the active day.
			//
			this.CalendarComboControl.CalendarInfo.ActiveDay = this.CalendarComboControl.CalendarInfo.GetDay( tempDate, true );

			// Ensure visible after drop down.
			this.CalendarComboControl.InternalInternalEnsureVisible
				( this.CalendarComboControl.CalendarInfo.ActiveDay.Month );

			// BeforeDropDown runs after the calendar has been prepared, so a handler sees the
			// selection and active day it is about to show.
			if (isStandalone)
			{
				// --------------------------------------------------------------------------------
				CancelEventArgs beforeDropDownArgs = new CancelEventArgs();
				this.CalendarComboControl.FireEvent( CalendarComboEventIds.BeforeDropDown, beforeDropDownArgs );

				// Cancelling leaves the calendar's prepared state but does not open the popup; the
				// button and the owner's leave notification are put back as a close-up does.
				if ( beforeDropDownArgs.Cancel )
				{
					if ( null != buttonElement )
						buttonElement.ButtonState = UIElementButtonState.Normal;
					this.TextBox.DisableOwnerOnLeaveNotification = false;
					return false;
				}
				// --------------------------------------------------------------------------------
			}

			// The drop-down element is kept sized to the popup control's client area before
			// showing it.
			if (this.calendarComboControl.CalendarDropDownUIElement.Rect != this.CalendarComboControl.InternalCalendarDropDownControl.ClientRectangle)
				this.calendarComboControl.CalendarDropDownUIElement.Rect = this.CalendarComboControl.InternalCalendarDropDownControl.ClientRectangle;

			// CalendarCloseUpHandler is called when the manager closes the popup, such as on a
			// click outside.
			DropDownManager.DropDown( 
				this.calendarComboControl, 
				this.CalendarComboControl.InternalCalendarDropDownControl,
				null,
				CalendarCloseUpHandler,
				screenRectToAvoid, 
				dropDownSize, 
				displayPoint,
				this.CalendarComboControl.DropDownAlignRight );

			// Focus the owner control.
			//
			try
			{
				// The assertion is made only when this assembly has the same public key, and is
				// reverted right after the focus call.
				UIPermission focusPermission = null;
											
				// Focus on the owner control is attempted with AllWindows UI permission asserted
				// when the key matches.
				if ( Shared.DisposableObject.HasSamePublicKey( this.GetType( ) ) )
				{
					focusPermission = new UIPermission( UIPermissionWindow.AllWindows );
					focusPermission.Assert( );
				}

				// Focus failures are swallowed; the drop-down stays open without the owner being
				// focused.
				this.ElementBeingEdited.Owner.GetControl( this.ElementBeingEdited.OwnerContext ).Focus( );

				if ( null != focusPermission )
					CodeAccessPermission.RevertAssert( );
			}
			catch
			{
				// This fails when this assembly doesn't have permissions to access unmanaged code.
			}

			// subscribe to form deactivted event
			Control ownerControl = this.ElementBeingEdited.Owner.GetControl(this.ElementBeingEdited.OwnerContext);

			// The owner form's Deactivate is hooked so switching away from the application closes
			// the popup; DoCloseUp removes the same handlers.
			if (ownerControl != null)
			{
				try
				{
					// Any exception while finding or hooking the form is ignored and no deactivate
					// handler is attached.
					Form parentForm = ownerControl.FindForm( );

					if ( parentForm != null )
					{
						// only close up if the form is not active and the 
						// drop down doesn't contain the focus. We have to 
						// make sure the form is not active first.
						//
						if ( ! UltraScheduleControlBase.IsFormActive( parentForm ) && 
							!this.CalendarComboControl.InternalCalendarDropDownControl.ContainsFocus)
						{
							// form is not active and the drop down doesn't
							// contain focus so closeup
							this.CloseUp( );
						}
						else
						{
							// The MDI parent is hooked as well, since deactivating the parent may
							// not deactivate the child form.
							parentForm.Deactivate +=new EventHandler(OnFormDeactivate);
						
							// Close up when the mdi parent is deactivated when the
							// defining form is an mdi child form.
							//
							if ( parentForm.IsMdiChild && null != parentForm.MdiParent )
								parentForm.MdiParent.Deactivate += new System.EventHandler( this.OnFormDeactivate );
						}
					}
				}
				catch(Exception)
				{
				}
			}

			// AfterDropDown is raised even when the popup was closed again above because the form
			// was inactive.
			if ( isStandalone )
			{
				// --------------------------------------------------------------------------------
				EventArgs afterDropDownArgs = new EventArgs();
				this.CalendarComboControl.FireEvent( CalendarComboEventIds.AfterDropDown, afterDropDownArgs );
				// --------------------------------------------------------------------------------
			}

			// The short sleep keeps the pressed button state visible before it is reset.
			if ( null != buttonElement )
			{
                // Since the mouse messages for a click on the button are handled synchronously all at
				// once, we have to put a Sleep statement to see the button state change back to normal.
				//
				Thread.Sleep( 100 );
				// The button always returns to Normal here; it only shows Checked during the
				// drop-down call.
				buttonElement.ButtonState = UIElementButtonState.Normal;
			}
			

			// True tells the base DropDown that the popup was shown.
			return true;
		}
		#endregion // DoDropDown

		#region DoCloseUp
		/// <summary>
		/// Will close the drop down for the calendar combo. function is indirectly called from
		/// the base class's CloseUp() method, which takes care of checking certain hardcoded scenarios.
		/// </summary>
		protected override void DoCloseUp()
		{
			// Close-up does nothing unless this editor's own element is being edited and the popup
			// is open.
			EmbeddableUIElementBase element = base.ElementBeingEdited;

			CalendarComboEditorUIElement thisElement = element as CalendarComboEditorUIElement;

			if ( null == thisElement )
				return ;
				
			if ( ! this.IsDroppedDown )
				return ;
			
			// The popup is closed before owner-leave notifications are re-enabled, so closing it
			// does not count as leaving the editor.
			DropDownManager.CloseDropDown( this.CalendarComboControl );
			
			// Undoes the flag set in DoDropDown.
			TextBox.DisableOwnerOnLeaveNotification = false;

			
			// focus the textbox since the drop down is now hidden
			this.Focus( );

			// unsubscribe from form deactivated event
			Control ownerControl = element.Owner.GetControl( element.OwnerContext );

			// These removals mirror the subscriptions made in DoDropDown; removing a handler that
			// was never added does nothing.
			if (ownerControl != null)
			{
				try
				{
					Form parentForm = ownerControl.FindForm( );

					if ( parentForm != null )
					{
						parentForm.Deactivate -= new EventHandler(OnFormDeactivate);

						// Unhook from the mdi parent as well when the defining
						// form is an mdi child form.
						//
						if ( parentForm.IsMdiChild && null != parentForm.MdiParent )
							parentForm.MdiParent.Deactivate -= new EventHandler( this.OnFormDeactivate );
					}
				}
				catch(Exception)
				{
				}
			}

			// We need to call this method since Editor's closeup was potentially
			// cancelled.
			// 
			this.CalendarComboControl.OnAfterCloseUpCompletelyFinished( );
		}
		#endregion // DoCloseUp

		#region SupportsDropDown
		/// <summary>
		/// Indicates whether embeddable editor supports a drop down (i.e. coccurs when the drop down button is clicked).
		/// </summary>
		/// <seealso cref="IsDroppedDown"/>
		/// <seealso cref="DropDown"/>
		public override bool SupportsDropDown { get { return true; } }

		#endregion // SupportsDropDown

		#region OnAfterEnterEditMode
		/// <summary>
		/// Called after the editor has entered edit mode.
		/// </summary>
		protected override void OnAfterEnterEditMode()
		{
			// The flag is cleared in finally so a failure while reading or assigning the value
			// does not leave TextChanged suppressed.
			try
			{
				this.isInOnAfterEnterEditMode = true;

				base.OnAfterEnterEditMode();

				// The owner's value is pushed after base setup, then remembered as the starting
				// point for change detection.
				object value = this.ElementBeingEdited.Owner.GetValue(this.ElementBeingEdited.OwnerContext);
				this.Value = value;
				this.lastEditorValue = value;
			}
			finally
			{
				this.isInOnAfterEnterEditMode = false;
			}
		}
		#endregion // OnAfterEnterEditMode

		#region CanEditType
		/// <summary>
		/// Determines if the embeddable edit can edit/render a particular type based on CLR type
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public override bool CanEditType(System.Type type)
		{
			// Strings and objects are accepted because the owner can hand either; Value treats a
			// string data type as plain text.
			if ( type == typeof(System.DateTime)  ||
				 type == typeof(string)           ||
				 type == typeof(object) )
				return true;
				
			return false;
		}
		#endregion // CanEditType

		#region CanRenderType
		/// <summary>
		/// Determines if the embeddable edit can render a particular type based on CLR type
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public override bool CanRenderType( System.Type type )
		{
			// Rendering follows the same type rules as editing.
			return this.CanEditType( type );
		}
		#endregion // CanRenderType

		#region CanFocus
		/// <summary>
		/// Gets a value indicating whether the embeddable editor can currently receive focus.
		/// </summary>
		public override bool CanFocus { get { return false; } }
		#endregion
		
		#region Value
		/// <summary>
		/// value of the editor.
		/// </summary>
		public override object Value
		{
			// Reading Value outside edit mode or with text that fails IsValid throws, so callers
			// must check IsValid first.
			get
			{
				if (!this.IsInEditMode)
					throw new Exception(SR.GetString("LE_V2_Exception_130"));

				if (!this.IsValid)
					throw new Exception(SR.GetString("LE_V2_Exception_131"));
                
				// if the element being edited expects a string, use
				// the editors text
				if ( this.ElementBeingEdited.Owner.GetDataType( this.ElementBeingEdited.OwnerContext ) == typeof(string) )
					return this.CurrentEditText;

				// For non-string owners the parsed date is returned, or DBNull when the text does
				// not parse and nulls are allowed.
				object myValue = this.GetDateFromTextBoxText();
                
				return this.ValueToDataValue( myValue, this.ElementBeingEdited.Owner, this.ElementBeingEdited.OwnerContext );
			}
			// Assigning outside edit mode throws.
			set
			{
				if (!this.IsInEditMode)
					throw new Exception(SR.GetString("LE_V2_Exception_130"));


				// Values other than DateTime, null, DBNull or a string for a string-typed owner
				// leave this empty, so the text box is cleared.
				string s = string.Empty;

				// Null and DBNull both show the owner's null text.
				if (value != null && value != System.DBNull.Value)
				{
					if ( value is DateTime)
					{
						DateTime dt = (DateTime)value;
						string format = string.Empty;
						IFormatProvider provider = null;
						
						this.ElementBeingEdited.Owner.GetFormatInfo( this.ElementBeingEdited.OwnerContext, out format, out provider );

						// The owner's format and culture are used, so re-parsing with exact
						// formats succeeds only if that format is among them.
						s = dt.ToString(format,provider);
					}
						// if the value is a string and the data type expected by the controlling object
						// is a string, use the value as is
					else if (value is string && 
							 this.ElementBeingEdited.Owner.GetDataType( this.ElementBeingEdited.OwnerContext ) == typeof(string) )
					{
						s = (string)value;
					}
				}
				else
				{
					this.ElementBeingEdited.Owner.GetNullText(this.ElementBeingEdited.OwnerContext, out s);
				}

				// use the textboxes property instead of our own because it may be null at times
				// and since we have an override for the text box text changed event there could
				// be issues with the texts differing between the two.
				this.TextBox.Text = s;
			}
		}		
		#endregion // Value
		
		#region GetSize
		/// <summary>
		/// Measures an embeddable editors user interface element based on its current settings and attributes.
        /// </summary>
        /// <param name="owner">The owning object of the value the editor is interacting with.</param>
        /// <param name="ownerContext">An optional owner context that can be used to identify a specific object/context.</param>
        /// <param name="valueOnly">Determines whether or not sizing is to be based solely off of the value of the editor.</param>
        /// <param name="full">Determines whether or not sizing is to be based off of the full size of the editor.</param>
        /// <param name="borders">Determines whether sizing should be done based on borders of the editors display.</param>
		/// <returns></returns>
        public override Size GetSize( Infragistics.Win.EmbeddableEditorOwnerBase owner, object ownerContext, bool valueOnly, bool full, bool borders )
		{
			// The starting value is discarded; the base measurement replaces it.
			Size retValue = Size.Empty;
			
			retValue = base.GetSize( owner, ownerContext, valueOnly, full, borders );
            
			// The height is at least one scroll bar width so the square buttons fit.
			retValue.Height = Math.Max( SystemInformation.VerticalScrollBarWidth, retValue.Height );
            
			// if not full, return the ideal size for the element
			if (!full)
			{
				// A non-full request always gets the fixed width, whatever the text length.
				retValue.Width = idealWidth;


				return retValue;
			}

			// Adds one scroll bar width for the drop-down button and one more when spin buttons
			// are shown, matching the layout in PositionChildElements. Example: with a 17-pixel
			// scroll bar and spin buttons, 34 pixels are added.
			if (!valueOnly)
			{
				// extend width for drop down button and spin buttons
				//
				if ( this.calendarComboControl.SpinButtonsVisible )
					retValue.Width += SystemInformation.VerticalScrollBarWidth;
				
				retValue.Width += SystemInformation.VerticalScrollBarWidth;
			}
			return retValue;
		}
		#endregion // GetSize

		#region GetEmbeddableElement
		/// <summary>
		/// Method used to retrieve embeddable user interface elements that are to be drawn by owners of an embeddable editor.
		/// </summary>
		/// <param name="parentElement">The parent ui element the editor or appearance can then be drawn into.</param>
		/// <param name="owner">The owning object of the value the editor is interacting with.</param>
		/// <param name="ownerContext">An optional owner context that can be used to identify a specific object/context.</param>
		/// <param name="includeEditElements">Specifies whether or not portions of the editor that provide input interaction should be drawn as well.</param>
		/// <param name="reserveSpaceForEditElements">Specifies whether or not the editor should reserve room for editing elements (Ex. spin buttons, drop down buttons) even if they are not to be drawn.</param>
		/// <param name="drawOuterBorders">Specifies whether or not the outeredge borders of the drawn element should be drawn.</param>
		/// <param name="isToolTip">Determines if the element is being retrieved to provide an element to the owner for tooltip purposes.</param>
		/// <param name="previousElement">An optional reference to the previous element that was used to draw a display.</param>
		/// <returns>An EmbeddableUIElementBase derivative that can then be used by the owner and drawn accordingly (along with a proper mouse and input interaction).</returns>
		public override Infragistics.Win.EmbeddableUIElementBase GetEmbeddableElement( Infragistics.Win.UIElement parentElement, Infragistics.Win.EmbeddableEditorOwnerBase owner, object ownerContext, bool includeEditElements, bool reserveSpaceForEditElements, bool drawOuterBorders, bool isToolTip, Infragistics.Win.EmbeddableUIElementBase previousElement)
		{
			CalendarComboEditorUIElement element = null;

			// An earlier element of this type is reinitialised and reused instead of creating a
			// new one for each paint.
			if ( previousElement is CalendarComboEditorUIElement )
				element = (CalendarComboEditorUIElement)previousElement;
            
			if (element == null)
				element = new CalendarComboEditorUIElement(parentElement,
					owner, this, ownerContext, includeEditElements, reserveSpaceForEditElements, drawOuterBorders, isToolTip);
			else
				element.Initialize(owner, this, ownerContext,
					includeEditElements, reserveSpaceForEditElements, drawOuterBorders, isToolTip);

			return element;
		}
		#endregion // GetEmbeddableElement

		#region GetEmbeddableElementType
		/// <summary>
		/// Retrieves the type to be created by GetEmbeddableElement.
		/// </summary>
		/// <returns></returns>
		public override System.Type GetEmbeddableElementType()
		{
			return typeof( CalendarComboEditorUIElement );
		}
		#endregion // GetEmbeddableElementType

		#region IsInputKey
		/// <summary>
		/// Called from the elment being edited (the CalendarComboEditorUIElement) to see if the keyboard input
		/// is going to have any input upon the combo itself.
		/// </summary>
		/// <param name="keyData">The key code of the key that was pressed.</param>
		/// <returns>True if the key input will have any affect on the combo, false otherwise.</returns>
		public override bool IsInputKey( Keys keyData )
		{
			// Only keys mapped for the control's current state count as input, so other keys go to
			// the owner's normal handling.
			if ( this.CalendarComboControl.KeyActionMappings.IsKeyMapped( keyData, (int)this.CalendarComboControl.CurrentState ) )
				return true;
			
			return false;
		}

        #endregion // IsInputKey

        #region IsValid
        /// <summary>
        /// Indicates whether the text currently in the control is valid.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                // Unlike Value, this throws ArgumentException outside edit mode.
                if ( !this.IsInEditMode )
                    throw new ArgumentException(SR.GetString("LE_V2_Exception_132"));


                // A string-typed owner accepts any text.
                if ( this.ElementBeingEdited.Owner.GetDataType( this.ElementBeingEdited.OwnerContext ) == typeof( string ) )
                    return true;

                // Empty or unparsable text is valid only when the owner allows nulls.
                object input = this.GetDateFromTextBoxText();

                if ( input == null || input is System.DBNull )
                    return this.ElementBeingEdited.Owner.IsNullable( this.ElementBeingEdited.OwnerContext );

                object ownerContext = this.ElementBeingEdited.OwnerContext;
		        EmbeddableEditorOwnerBase owner = this.ElementBeingEdited.Owner;
		
		        object minVal = owner.GetMinValue(ownerContext);
		        object maxVal = owner.GetMaxValue(ownerContext);

                if ( null != minVal && null != input ) 
				{
					// When the bound type differs from the parsed value, the value is converted to
					// the bound's type with the owner's culture; a failed conversion leaves it
					// unchanged, and the check below is then skipped.
					if ( minVal.GetType() != input.GetType( ) && minVal is IComparable )
					{
						IFormatProvider provider = null;
						string formattingString = null;
						owner.GetFormatInfo( ownerContext, out formattingString, out provider );

						try
						{
							input = Convert.ChangeType( input, minVal.GetType( ), provider );
						}
						catch ( Exception ) { }
					}
		               
					if ( input.GetType() == minVal.GetType() && minVal is IComparable )
					{
						try
						{
							// Values below the minimum are invalid; a comparison that throws is
							// treated as in range.
							if ( ((IComparable)minVal).CompareTo( input ) > 0 )
								return false;
						}
						catch ( Exception ) { }
					}
				}
                // check maximum
                if ( null != maxVal && null != input )
				{
					if ( maxVal.GetType() != input.GetType( ) && maxVal is IComparable )
					{
						IFormatProvider provider = null;
						string formattingString = null;
						owner.GetFormatInfo( ownerContext, out formattingString, out provider );

						try
						{
							input = Convert.ChangeType( input, maxVal.GetType( ), provider );
						}
						catch ( Exception ) { }
					}

					if ( input.GetType() == maxVal.GetType()  && maxVal is IComparable )
					{
						try
						{
							// Values above the maximum are invalid; a comparison that throws is
							// treated as in range.
							if ( ((IComparable)maxVal).CompareTo( input ) < 0 )
								return false;
						}
						catch ( Exception ) { }
					}
				}
                return true;
            }
        }

        #endregion // IsValid
        #endregion // Base Class Overrides

        #region Properties
        /// <summary>
        /// The same cached delegate is returned every time.
        /// </summary>
        private System.EventHandler CalendarCloseUpHandler
		{
			get
			{
				if ( null == this.calendarCloseUpHandler )
					this.calendarCloseUpHandler = new EventHandler( this.OnCalendarCloseUp );

				return this.calendarCloseUpHandler;
			}
		}

		internal UltraCalendarCombo CalendarComboControl
		{
			get
			{
				return this.calendarComboControl;
			}
		}
		#endregion // Properties

		#region Event Handlers

		#region OnOwnerKeyDown
		/// <summary>
		/// Performs the actions mapped to the key pressed in the owning control.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected override void OnOwnerKeyDown(object sender, KeyEventArgs e)
		{
			// bail out if we're not in editmode, or the control has already handled the key
			// (the Down that opened the drop-down)
			if ( ! this.IsInEditMode || e.Handled )
				return;
			
			// if the key is mapped then perform the mapped actions.
			if ( this.CalendarComboControl.KeyActionMappings.IsKeyMapped( e.KeyData, (int)this.CalendarComboControl.CurrentState ) )
			{
				// just get the modifier keys.
				SpecialKeys modifierKeys = (SpecialKeys)0;

				// Only the Ctrl, Shift and Alt modifiers take part in choosing the mapping.
				if ( e.Control )
					modifierKeys |= SpecialKeys.Ctrl;

				if ( e.Shift )
					modifierKeys |= SpecialKeys.Shift;

				if ( e.Alt )
					modifierKeys |= SpecialKeys.Alt;

				// Every mapping that matches the key, state and modifiers runs in order; each is
				// cast to this control's KeyActionMapping type.
				KeyActionMappingBase[] mappings = this.CalendarComboControl.KeyActionMappings.GetActionMappings( e.KeyCode,
																												 (int)this.CalendarComboControl.CurrentState,
																												 modifierKeys);

				foreach( KeyActionMappingBase actionMapping in mappings )
				{
					Infragistics.Win.UltraWinSchedule.CalendarCombo.KeyActionMapping singleMapping = 
						(Infragistics.Win.UltraWinSchedule.CalendarCombo.KeyActionMapping )actionMapping;

					this.CalendarComboControl.PerformAction( singleMapping.ActionCode, e.Shift, e.Control );
				}
			}
		}
		
		#endregion // OnOwnerKeyDown

		#region OnCalendarCloseUp

		/// <summary>
		/// CloseUp handler for the button dropdown control.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnCalendarCloseUp(object sender, EventArgs e)
		{
			// While auto close-up is suspended, close requests from the drop-down manager are
			// ignored and the popup stays open.
			if ( this.calendarComboControl.autoCloseUpSuspened )
				return ;

			// call the close mechanisms to close it up
			this.CloseUp();

			// The control's own close-up handling runs only for a standalone control, after the
			// editor has closed the popup.
			if ( this.isStandalone )
				this.calendarComboControl.InternalOnCalendarCloseUp( sender, e );
		}

		#endregion // OnCalendarCloseUp		

		#region OnFormDeactivate

		/// <summary>
		/// Deactivate handler for an open edit area. Closes the drop down.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnFormDeactivate(object sender, System.EventArgs e)
		{
			// Form deactivation is ignored while auto close-up is suspended.
			if ( this.calendarComboControl.autoCloseUpSuspened )
				return ;

			this.CloseUp();
		}
		#endregion // OnFormDeactivte

		/// <summary>
		/// Returns the parsed DateTime, or DBNull on any parse failure. With exact formats, a
		/// parsed date outside the limits is clamped and the text box is rewritten.
		/// </summary>
		internal object GetDateFromTextBoxText()
		{
			IFormatProvider provider = null;
			string formatString = null;
			this.ElementBeingEdited.Owner.GetFormatInfo( this.ElementBeingEdited.OwnerContext, out formatString, out provider );

			try
			{
				UltraCalendarCombo control = this.CalendarComboControl;
				
				// We need to execute any code only when the exact date formats do exist and whether
				// the parse succeeded.
				// 
				if ( null != control.ExactDateFormats && control.ExactDateFormats.Length > 0 )
				{
					// The raw text is saved and the success flag cleared before parsing, so a
					// throwing parse leaves the flag false.
					control.RawText = this.CurrentEditText;
					control.DateParseExactWasSuccessful = false;
					// DateTimeStyles.None leaves no room for leading or trailing spaces.
					DateTime tempDate = DateTime.ParseExact(this.CurrentEditText, control.ExactDateFormats, provider, System.Globalization.DateTimeStyles.None);
					control.DateParseExactWasSuccessful = true;

					// Check to see if the date is past the maximum or minimum date allowed and set
					// it to min or max if they are.
					//
					object ownerContext = this.ElementBeingEdited.OwnerContext;
					EmbeddableEditorOwnerBase owner = this.ElementBeingEdited.Owner;
					// The minimum comes from the owner but the maximum comes from the control, so
					// the two limits are read from different places.
					DateTime minDate = (DateTime)owner.GetMinValue(ownerContext);
					DateTime maxDate = control.MaxDateTimeAllowed;
					if (tempDate < minDate)
					{
						tempDate = minDate;
						// Clamped text uses the first exact format and the current culture, not
						// the owner's provider; setting it raises TextChanged again, which
						// re-enters this parse.
						this.TextBox.Text = tempDate.ToString(control.ExactDateFormats[0]);
					}

					if (tempDate > maxDate)
					{
						tempDate = maxDate;
						this.TextBox.Text = tempDate.ToString(control.ExactDateFormats[0]);
					}


					return tempDate;
				}
				// Without exact formats, any text the culture can read is accepted with no
				// clamping; empty text fails and yields DBNull.
				return Convert.ToDateTime( this.CurrentEditText, provider);
                
			}
			catch
			{
				return System.DBNull.Value;
			}
		}

		#region IEmbeddableTextBoxListener
		void IEmbeddableTextBoxListener.OnTextChanged()
		{
			object newValue = this.GetDateFromTextBoxText();
			// ValueChanged is raised for valid text, and also once when text stops parsing after a
			// previous value, so clearing the date is reported.
			if (this.IsValid || (newValue == DBNull.Value && this.lastEditorValue != null && this.lastEditorValue != DBNull.Value))
				this.RaiseValueChangedEvent();

			// Control TextChanged is skipped while OnAfterEnterEditMode sets the initial text.
			if (this.ElementBeingEdited != null && !this.isInOnAfterEnterEditMode)
			{
				UltraCalendarCombo control = this.ElementBeingEdited.Owner.GetControl(this.ElementBeingEdited.OwnerContext) as UltraCalendarCombo;
				if (control != null)
					control.RaiseTextChangedEvent();
			}

			// Updated after raising events so the next call compares with this text's result.
			this.lastEditorValue = newValue;

		}

		void IEmbeddableTextBoxListener.OnLeave()
		{
			// Leaving the text box closes any open drop-down.
			if (this.IsDroppedDown)
				this.CloseUp();
		}

		void IEmbeddableTextBoxListener.OnKeyDown(KeyEventArgs e)
		{
		}
		#endregion // IEmbeddableTextBoxListener

		#endregion // Event Handlers
		
		// Need to override the EditorWithText's property in order to return
		// the text element for our editor with text.
		//
		/// <summary>
		/// Returns the EditorWithTextUIElement of the element being edited.
		/// </summary>
		protected override Infragistics.Win.EditorWithTextUIElement EditorWithTextUIElement
		{
			get
			{
				if ( null == this.ElementBeingEdited )
					return null;

				// The text element is nested under the composite element, so it is found with a
				// descendant search; returns null when not editing.
				return this.ElementBeingEdited.GetDescendant( typeof(Infragistics.Win.EditorWithTextUIElement) ) as EditorWithTextUIElement;
			}
		}
	}
}
