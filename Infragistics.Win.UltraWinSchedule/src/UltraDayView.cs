using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Text;

using Shared = Infragistics.Shared;

using Infragistics.Shared;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinSchedule
{
    #region UltraDayView Class				
    
    /// <summary>
    /// Represents a control that is responsible for displaying a collection of visible dates and associated time slots.
    /// </summary>
    public partial class UltraDayView : UltraScheduleControlBase,
		Shared.IUltraLicensedComponent,
		ISelectionManager,
		IInPlaceTextBoxOwner,
        ISupportInitialize,
        ISilentTextBoxOwner
    {
        #region Base Class Overrides

		#region OnSubObjectPropChanged

		/// <summary>
		/// Raises the SubObjectPropertyChanged event.
		/// </summary>
		/// <param name="propChangeInfo">A PropChangeInfo that contains information about the event.</param>
		protected override void OnSubObjectPropChanged(PropChangeInfo propChangeInfo)
		{
            // Nothing is laid out until the control's handle exists, so the dirty flags and
            // invalidation below are skipped until then, and so is the base notification.
            if (this.Created == false)
                return;

			if ( this.HasAppearance && propChangeInfo.Source == this.appearanceHolder.RootAppearance )
			{
				// Only a font size or font name change alters measured text. Any other appearance
				// change needs a repaint only, not a new layout.
				if ( propChangeInfo.FindPropId( Infragistics.Win.FontDataPropIds.Size ) != null ||
					 propChangeInfo.FindPropId( Infragistics.Win.FontDataPropIds.Name ) != null )
				{
					// The root appearance font feeds every text-measured area. Slot height,
					// all-day area height, day header height and descriptor width are all
					// recomputed on the next layout.
					this.timeSlotHeightDirty                = true;
					this.AllDayEventManager.Dirty           = true;
					this.dayHeaderHeightDirty               = true;					
					this.TimeSlotDescriptorAreaMetrics.WidthDirty   = true;					

				}

				// Passing true also invalidates the child elements, so every area repaints with
				// the new root appearance.
				this.ControlUIElement.Invalidate( true );
			}

			// The descriptor font changes both the width of the descriptor column and the height
			// of each time slot, which must fit the descriptor text.
			if ( this.HasTimeSlotDescriptorAppearance && propChangeInfo.Source == this.timeSlotDescriptorAppearanceHolder.RootAppearance )
			{
				if ( propChangeInfo.FindPropId( Infragistics.Win.FontDataPropIds.Size ) != null ||
					 propChangeInfo.FindPropId( Infragistics.Win.FontDataPropIds.Name ) != null )
				{
					this.TimeSlotDescriptorAreaMetrics.WidthDirty = true;					
					this.timeSlotHeightDirty = true;
					
				}

				// This runs for any descriptor appearance change, not only font changes. The child
				// elements are rebuilt so they pick up the new settings.
				this.ControlUIElement.DirtyChildElements();
			}

			// For the all-day area, only a font change causes work here. Other changes to this
			// appearance are repainted through the later notification.
			if ( this.HasAllDayEventAreaAppearance && propChangeInfo.Source == this.allDayEventAreaAppearanceHolder.RootAppearance )
			{
				if ( propChangeInfo.FindPropId( Infragistics.Win.FontDataPropIds.Size ) != null ||
					 propChangeInfo.FindPropId( Infragistics.Win.FontDataPropIds.Name ) != null )
				{
					// The all-day area height depends on its font, so the manager must remeasure
					// before the child elements are rebuilt.
					this.AllDayEventManager.Dirty = true;
					this.ControlUIElement.DirtyChildElements();
				}
			}

            // At design time, changes to the VisibleDays are neither passed to the
            // base class nor notified.
            //
            bool notifyBasePropChange = propChangeInfo != null &&
										this.DesignMode &&
										propChangeInfo.PropId is PropertyIds &&
										(PropertyIds)propChangeInfo.PropId == PropertyIds.VisibleDays;
                                        
            // The flag is true only at design time for a VisibleDays change. In that case both
            // this base call and the NotifyPropChange at the end are skipped.
            if ( !notifyBasePropChange )
                base.OnSubObjectPropChanged( propChangeInfo );

            // The first matching source decides the id. The all-day area is tested before the root
            // appearance, so if both holders share one appearance the change is reported as
            // AllDayEventAreaAppearance. A source that matches nothing returns here without
            // notifying.
            PropertyIds propId;

			// Determine which property to use when raising the PropertyChangeEvent.
			//
			if ( this.HasAllDayEventAreaAppearance && propChangeInfo.Source == this.allDayEventAreaAppearanceHolder.RootAppearance )
				propId = PropertyIds.AllDayEventAreaAppearance;
			else if ( this.HasAppearance && propChangeInfo.Source == this.appearanceHolder.RootAppearance )
				propId = PropertyIds.Appearance;
			else if ( this.HasEditAppearance && propChangeInfo.Source == this.editAppearanceHolder.RootAppearance )
				propId = PropertyIds.EditAppearance;
			else if ( this.HasNonWorkingHourTimeSlotAppearance && propChangeInfo.Source == this.nonWorkingHourTimeSlotAppearanceHolder.RootAppearance )
                propId = PropertyIds.NonWorkingHourTimeSlotAppearance;
			else if ( this.HasSelectedVisibleDayAppearance && propChangeInfo.Source == this.selectedVisibleDayAppearanceHolder.RootAppearance )
                propId = PropertyIds.SelectedVisibleDayAppearance;
			else if ( this.HasSelectedTimeSlotAppearance && propChangeInfo.Source == this.selectedTimeSlotAppearanceHolder.RootAppearance )
                propId = PropertyIds.SelectedTimeSlotAppearance;
			else if ( propChangeInfo.Source == this.TimeSlots )
                propId = PropertyIds.TimeSlots;
			else if ( propChangeInfo.Source == this.VisibleDays )
                propId = PropertyIds.VisibleDays;
			else if ( this.HasWorkingHourTimeSlotAppearance && propChangeInfo.Source == this.workingHourTimeSlotAppearanceHolder.RootAppearance )
			{
                // None of the font checks above cover the working hour appearance, so it is
                // repainted here explicitly.
                propId = PropertyIds.WorkingHourTimeSlotAppearance;
                this.ControlUIElement.Invalidate();
			}
			else
				return;

			if ( !notifyBasePropChange )
				this.NotifyPropChange( propId, propChangeInfo );
		}

		#endregion Base Class OnSubObjectPropChanged

		#region AllDayEventAreaAppearance

		/// <summary>
		/// An AppearanceBase object that determines the visual settings for the all day event area.
		/// </summary>
		[LocalizedDescription("LD_UltraDayView_P_AllDayEventAreaAppearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[LocalizedCategory("LC_Appearance")]
		public AppearanceBase AllDayEventAreaAppearance
		{
			// The holder is created on first read so a designer can edit the appearance in place.
			// Creating it does not make HasAllDayEventAreaAppearance true.
			get
			{

				// if the holder has not yet been initialized, then return
				// a default reset AppearanceBase object
				// 
				if ( this.allDayEventAreaAppearanceHolder == null )
				{
					this.allDayEventAreaAppearanceHolder = new AppearanceHolder( );
					this.allDayEventAreaAppearanceHolder.SubObjectPropChanged += new PropChangeEventHandler( this.SubObjectPropChangeHandler );
				}

				// Collection is reassigned on every read, so the holder always resolves against
				// the control's current Appearances collection.
				this.allDayEventAreaAppearanceHolder.Collection = this.Appearances;



				return this.allDayEventAreaAppearanceHolder.Appearance;
			}

			set
			{
				// set the new value into the AppearanceHolder only
				// if the new value does not match the old value or 
				// if the AppearanceHolder has not yet been initialized
				//
				if ( this.allDayEventAreaAppearanceHolder == null ||
					 this.allDayEventAreaAppearanceHolder.HasAppearance == false ||
					 value != this.allDayEventAreaAppearanceHolder.Appearance )
				{
					if ( this.allDayEventAreaAppearanceHolder == null )
					{
						this.allDayEventAreaAppearanceHolder = new AppearanceHolder( );
						this.allDayEventAreaAppearanceHolder.SubObjectPropChanged += new PropChangeEventHandler( this.SubObjectPropChangeHandler );
					}

					this.allDayEventAreaAppearanceHolder.Collection = this.Appearances;

					this.allDayEventAreaAppearanceHolder.Appearance = value;
					// The all-day area height is measured with this appearance's font, so it must
					// be recomputed.
					this.AllDayEventManager.Dirty   = true;

					// Redraw the control
					//
					this.Invalidate( );					

					// Notify the PropChange
					// 
					this.NotifyPropChange( PropertyIds.AllDayEventAreaAppearance );
				}
			}
		}

		
		/// <summary>
		/// Returns true if the <see cref="AllDayEventAreaAppearance"/> object needs to be serialized.
		/// </summary>
		[Browsable( false )]	
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool HasAllDayEventAreaAppearance
		{
			get
			{
				// This is false until an appearance is actually held. A holder created only by a
				// property read does not count.
				return this.allDayEventAreaAppearanceHolder != null &&
					this.allDayEventAreaAppearanceHolder.HasAppearance;
			}
		}

		/// <summary>
		/// Used by the Infragistics.Win.Design.AppearanceHolderSerializer to determine
		/// if a serialization of the AppearanceHolder's property is required. This is
		/// also called by the Property Browser to determine the visibility of the '+' 
		/// sign.
		/// </summary>
		/// <returns>True if an AppearanceHolder property must be persisted.</returns>
		protected bool ShouldSerializeAllDayEventAreaAppearance()
		{
			// Persist only when an appearance is held and the holder reports settings that differ
			// from their defaults.
			return this.HasAllDayEventAreaAppearance && this.allDayEventAreaAppearanceHolder.ShouldSerialize( );
		}

		/// <summary>
		/// Called by the Property Browser to reset the contents of the AppearanceHolder.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)] 
		public void ResetAllDayEventAreaAppearance()
		{
			// When nothing is held there is nothing to clear, so no repaint happens.
			if ( this.HasAllDayEventAreaAppearance )
			{
				// Reset clears the holder. Only a repaint follows, with no property change
				// notification.
				this.allDayEventAreaAppearanceHolder.Reset();
				this.ControlUIElement.Invalidate( );
			}
		}


		#endregion AllDayEventAreaAppearance

		#region Appearance

		/// <summary>
		/// An AppearanceBase object that determines the visual settings of the day view.
		/// </summary>
		/// <seealso cref="AllDayEventAreaAppearance"/>
		/// <seealso cref="EditAppearance"/>
		/// <seealso cref="NonWorkingHourTimeSlotAppearance"/>
		/// <seealso cref="SelectedTimeSlotAppearance"/>
		/// <seealso cref="SelectedVisibleDayAppearance"/>
		/// <seealso cref="TimeSlotDescriptorAppearance"/>
		/// <seealso cref="WorkingHourTimeSlotAppearance"/>
		[LocalizedDescription("LD_UltraDayView_P_Appearance")]
		[LocalizedCategory("LC_Appearance")]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		public AppearanceBase Appearance
		{
			get
			{
				// if the holder has not yet been initialized, then return
				// a default reset AppearanceBase object
				// 
				if ( this.appearanceHolder == null )
				{
					this.appearanceHolder = new AppearanceHolder( );
					this.appearanceHolder.SubObjectPropChanged += new PropChangeEventHandler( this.SubObjectPropChangeHandler );
				}

				this.appearanceHolder.Collection = this.Appearances;
				
				return this.appearanceHolder.Appearance;
			}

			set
			{
				// set the new value into the AppearanceHolder only
				// if the new value does not match the old value or 
				// if the AppearanceHolder has not yet been initialized
				//
				if ( this.appearanceHolder == null ||
					 this.appearanceHolder.HasAppearance == false ||
					 value != this.appearanceHolder.Appearance )
				{
					if ( this.appearanceHolder == null )
					{
						this.appearanceHolder = new AppearanceHolder( );
						this.appearanceHolder.SubObjectPropChanged += new PropChangeEventHandler( this.SubObjectPropChangeHandler );
					}
					this.appearanceHolder.Collection = this.Appearances;


					this.appearanceHolder.Appearance = value;
					// A new root appearance may change the font, so all four text-measured metrics
					// are marked dirty, the same as a font change handled in
					// OnSubObjectPropChanged.
					this.timeSlotHeightDirty        = true;
					this.AllDayEventManager.Dirty   = true;
					this.dayHeaderHeightDirty       = true;
					this.TimeSlotDescriptorAreaMetrics.WidthDirty   = true;
					
					// Redraw the control
					//
					this.Invalidate( );

					// Notify the PropChange
					// 
					this.NotifyPropChange( PropertyIds.Appearance );
				}
			}
		}

		/// <summary>
		/// Returns true if the <see cref="Appearance"/> object needs to be serialized.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable( false )]
		public bool HasAppearance
		{
			get
			{
				return this.appearanceHolder != null &&
					this.appearanceHolder.HasAppearance;
			}
		}

		/// <summary>
		/// Used by the Infragistics.Win.Design.AppearanceHolderSerializer to determine
		/// if a serialization of the AppearanceHolder's property is required. This is
		/// also called by the Property Browser to determine the visibility of the '+' 
		/// sign.
		/// </summary>
		/// <returns>True if an AppearanceHolder property must be persisted.</returns>
		protected bool ShouldSerializeAppearance()
		{
			return this.HasAppearance && this.appearanceHolder.ShouldSerialize( );
		}

		/// <summary>
		/// Called by the Property Browser to reset the contents of the AppearanceHolder.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)] 
		public void ResetAppearance()
		{
			// Resetting the root appearance repaints only. The metrics marked dirty by the setter
			// are not marked again here.
			if(this.HasAppearance)
			{
				this.appearanceHolder.Reset();
				this.ControlUIElement.Invalidate( );
			}
		}

		#endregion Appearance

		#region AutoAppointmentDialog

		/// <summary>
		/// Determines whether a default dialog is displayed allowing you to create or update appointments when double clicking or pressing F2 in a time slot, visible day or appointment area.
		/// </summary>
		[LocalizedDescription("LD_UltraDayView_P_AutoAppointmentDialog")]
		[LocalizedCategory("LC_Behavior")]
		public bool AutoAppointmentDialog
		{
			get
			{
				return this.autoAppointmentDialog;
			}

			set
			{
				// Only set and notify the property change event
				// if the existing value does not match the new value.
				//
				if ( value != this.autoAppointmentDialog )
				{
					this.autoAppointmentDialog = value;

					// Notify the property change
					//
					this.NotifyPropChange( PropertyIds.AutoAppointmentDialog );
				}
			}
		}

		/// <summary>
		/// Used by the designer to determine if the property should be persisted.
		/// </summary>
		/// <returns>True if the property should be persisted, otherwise false.</returns>
		protected bool ShouldSerializeAutoAppointmentDialog()
		{
			// This default must stay equal to the value ResetAutoAppointmentDialog assigns, or the
			// property would be persisted right after a reset.
			bool defaultValue = true;

			return this.AutoAppointmentDialog != defaultValue;
		}

		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)] 
		public void ResetAutoAppointmentDialog()
		{
			this.AutoAppointmentDialog = true;
		}
		
		#endregion AutoAppointmentDialog

		#region BackColor

		/// <summary>
		/// The background color.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable( EditorBrowsableState.Never )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public new Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
			}
		}

		#endregion BackColor

		#region BackgroundImage
		
		/// <summary>
		/// Sets a image to be displayed as the background of the form 
		/// </summary>
		/// <seealso cref="BackColor"/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override System.Drawing.Image BackgroundImage 
		{
			set
			{
				base.BackgroundImage = value;
			}
			get
			{
				return base.BackgroundImage;
			}
		}
		#endregion BackgroundImage

		#region BorderStyle
		
		/// <summary>
		/// Returns or sets a value determining the border style of the <see cref="UltraDayView"/>.
		/// </summary>
		[LocalizedDescription("LD_UltraDayView_P_BorderStyle")]
		[LocalizedCategory("LC_Appearance")]
		public UIElementBorderStyle BorderStyle
		{
			get
			{
				return this.borderStyle;
			}
			set
			{
				if ( value != this.borderStyle )
				{
					// The equality test runs first, so assigning the current value never throws.
					// Undefined enum values, such as an arbitrary int cast, are rejected before
					// they are stored.
					if ( ! Enum.IsDefined( typeof( UIElementBorderStyle ), value ) )
                        throw new ArgumentOutOfRangeException( Shared.SR.GetString("LE_ArgumentOutOfRangeException_73"), value, Shared.SR.GetString("LE_V2_Exception_139") );

					this.borderStyle = value;

					// The border changes the space left for the inner areas, so the child elements
					// are rebuilt, not just repainted.
					this.ControlUIElement.DirtyChildElements();
					this.NotifyPropChange(  PropertyIds.BorderStyle );
				}
			}
		}

		/// <summary>
		/// Returns true if the property has been set to a non-default value.
		/// </summary>
		/// <returns>Returns true if the <see cref="BorderStyle"/> needs to be serialized.</returns>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected bool ShouldSerializeBorderStyle()
		{
			// Only a non-Default style is written by the designer.
			if ( this.borderStyle != UIElementBorderStyle.Default )
				return true;

			return false;
		}

		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)] 
		public void ResetBorderStyle()
		{
			this.BorderStyle = UIElementBorderStyle.Default;
		}
		
		#endregion BorderStyle

		#region CurrentState
		
		/// <summary>
		/// Returns the current state of the UltraDayView.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public UltraDayViewState CurrentState
		{
			get
			{
				// Initialize the variable
				//
				UltraDayViewState state = UltraDayViewState.None;

				// A pending edit already counts as AppointmentInEdit, even before the in-place
				// editor is shown. Each check below adds its own flag, so several flags may be set
				// at once.
				if ( this.InPlaceApptEditManager.EditInProgress || this.InPlaceApptEditManager.EditIsPending )
					state |= UltraDayViewState.AppointmentInEdit;

				if ( this.selectingTimeSlots )
					state |= UltraDayViewState.SelectingTimeSlots;

				// A non-null drag data object is the only marker for an appointment drag in
				// progress.
				if ( null != this.appointmentDragData )
					state |= UltraDayViewState.DraggingAppointments;
				
				// If the start date time does not exceed the default, then it
				// can be assumed that no time slot has been selected.
				//
				if ( null != this.selectedTimeSlotRange )
				{
					// The range field may hold unset dates. A range counts as selected only when
					// both the start date and the end date are later than DateTime.MinValue's
					// date.
					if ( this.selectedTimeSlotRange.StartDateTime.Date > DateTime.MinValue )
					{
						if ( this.selectedTimeSlotRange.EndDateTime.Date > DateTime.MinValue )
							state |= UltraDayViewState.TimeSlotSelected;
					}
				}

				// This goes through the property rather than the field, so reading CurrentState
				// allocates the collection if it does not exist yet.
				if ( this.SelectedVisibleDays.Count != 0 )
					state |= UltraDayViewState.VisibleDaySelected;
            
				if ( this.AppointmentResizeData.Resizing )
					state |= UltraDayViewState.ResizingAppointment;

				// Appointment selection is read from the shared CalendarInfo, not from this
				// control.
				if ( this.CalendarInfo.SelectedAppointments.Count > 0 )
					state |= UltraDayViewState.AppointmentsSelected;

				return state;

			}
		}
		#endregion CurrentState
        
		#region Cursor
		/// <summary>
		/// The mouse cursor associated with the control
		/// </summary>
		/// <seealso cref="BackColor"/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Windows.Forms.Cursor Cursor
		{
			set
			{
				base.Cursor = value;
			}
			get
			{
				return base.Cursor;
			}
		}
		#endregion Cursor
        
        #region EditAppearance

		/// <summary>
		/// An AppearanceBase object that determines the visual settings of the appointment in-place edit control.
		/// </summary>
		/// <seealso cref="AllDayEventAreaAppearance"/>
		/// <seealso cref="Appearance"/>
		/// <seealso cref="NonWorkingHourTimeSlotAppearance"/>
		/// <seealso cref="SelectedTimeSlotAppearance"/>
		/// <seealso cref="SelectedVisibleDayAppearance"/>
		/// <seealso cref="TimeSlotDescriptorAppearance"/>
		/// <seealso cref="WorkingHourTimeSlotAppearance"/>
		[LocalizedDescription("LD_UltraDayView_P_EditAppearance")]
		[LocalizedCategory("LC_Appearance")]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		public AppearanceBase EditAppearance
		{
			get
			{
				// if the holder has not yet been initialized, then return
				// a default reset AppearanceBase object
				// 
				if ( this.editAppearanceHolder == null )
				{
					this.editAppearanceHolder = new AppearanceHolder( );
					this.editAppearanceHolder.SubObjectPropChanged += new PropChangeEventHandler( this.SubObjectPropChangeHandler );
				}

				this.editAppearanceHolder.Collection = this.Appearances;


				return this.editAppearanceHolder.Appearance;
			}

			set
			{
				// set the new value into the AppearanceHolder only
				// if the new value does not match the old value or 
				// if the AppearanceHolder has not yet been initialized
				//
				if ( this.editAppearanceHolder == null ||
					this.editAppearanceHolder.HasAppearance == false ||
					value != this.editAppearanceHolder.Appearance )
				{
					if ( this.editAppearanceHolder == null )
					{
						this.editAppearanceHolder = new AppearanceHolder( );
						this.editAppearanceHolder.SubObjectPropChanged += new PropChangeEventHandler( this.SubObjectPropChangeHandler );
					}
					this.editAppearanceHolder.Collection = this.Appearances;

					this.editAppearanceHolder.Appearance = value;

					// Redraw the control
					//
					this.Invalidate( );

					// Notify the PropChange
					// 
					this.NotifyPropChange( PropertyIds.EditAppearance );
				}
			}
		}

		/// <summary>
		/// Returns true if the <see cref="EditAppearance"/> object needs to be serialized.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool HasEditAppearance
		{
			get
			{
				return this.editAppearanceHolder != null &&
					this.editAppearanceHolder.HasAppearance;
			}
		}

		/// <summary>
		/// Used by the Infragistics.Win.Design.AppearanceHolderSerializer to determine
		/// if a serialization of the AppearanceHolder's property is required. This is
		/// also called by the Property Browser to determine the visibility of the '+' 
		/// sign.
		/// </summary>
		/// <returns>True if an AppearanceHolder property must be persisted.</returns>
		protected bool ShouldSerializeEditAppearance()
		{
			return this.HasEditAppearance && this.editAppearanceHolder.ShouldSerialize( );
		}

		/// <summary>
		/// Called by the Property Browser to reset the contents of the AppearanceHolder.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)] 
		public void ResetEditAppearance()
		{
			if ( this.HasEditAppearance )
			{
				this.editAppearanceHolder.Reset();
			}
		}

		#endregion EditAppearance

		#region EventManager
		
		/// <summary>
		/// An object used to manage events in a UltraDayView.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable( false )]
		public DayViewEventManager EventManager
		{
			get
			{
				if ( this.eventManager == null )
					this.eventManager = new DayViewEventManager( this );

				return this.eventManager;
			}
		}

		#endregion EventManager

		#region FirstVisibleTimeSlot

		/// <summary>
		/// The first time slot visible within the day view.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable( false )]
		public TimeSlot FirstVisibleTimeSlot
		{
			get
			{
				// This is a direct index into TimeSlots, so FirstVisibleTimeSlotIndex must lie
				// within the collection.
				return this.TimeSlots[ this.FirstVisibleTimeSlotIndex ];	
			}

			set
			{
				// if the value does not match the existing value...
				//
				if ( value.Index != this.FirstVisibleTimeSlotIndex )
				{
					// Reset the scrollbar to its out-of-the-box state.
					// This needs to be done before the FirstVisibleTimeSlotIndex is
					// re-set because we need to locate the TimeSlot associated with the
					// current FirstVisibleTimeSlotIndex
					//
					this.ResetScrollbarMetrics();
					
					// This comes after ResetScrollbarMetrics, which still has to find the slot at
					// the old index.
					this.FirstVisibleTimeSlotIndex = value.Index;

					// Notify the property change
					//
					this.NotifyPropChange( PropertyIds.FirstVisibleTimeSlot );
				}
			}
		}
		
		#endregion FirstVisibleTimeSlot

		#region Font
		
		/// <summary>
		/// Sets the <see cref="Infragistics.Win.FontData"/> of the element associated with the object. 
		/// </summary>
		/// <seealso cref="BackgroundImage"/>
		/// <seealso cref="BackColor"/>
		/// <seealso cref="ForeColor"/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Drawing.Font Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				base.Font = value;
			}
		}
		#endregion Font

		#region ForeColor
		
		/// <summary>
		/// The foreground color.
		/// </summary>
		/// <seealso cref="BackColor"/>
		[Browsable(false)]
		[EditorBrowsable( EditorBrowsableState.Never )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public new Color ForeColor
		{
			get
			{
				return base.ForeColor;					
			}
			set
			{
				base.ForeColor = value;
			}
		
		}
		
		#endregion ForeColor

		#region ScrollbarVisible

		/// <summary>
		/// Determines whether the scrollbars are visible. Default is true.
		/// </summary>
		[LocalizedDescription("LD_UltraDayView_P_ScrollbarVisible")]
		[LocalizedCategory("LC_Appearance")]
		public bool ScrollbarVisible
		{
			get
			{
				return this.scrollbarVisible;
			}

			set
			{
				// Only set and notify the property change event
				// if the existing value does not match the new value.
				//
				if ( value != this.scrollbarVisible )
				{
					this.scrollbarVisible = value;
					// Showing or hiding the scrollbar changes the width left for the day columns,
					// so the child elements are rebuilt.
					this.ControlUIElement.DirtyChildElements( );
                    
					// Notify the property change
					//
					this.NotifyPropChange( PropertyIds.ScrollbarVisible );
					
				}				
			}
		}

		/// <summary>
		/// Used by the designer to determine if the property should be persisted.
		/// </summary>
		/// <returns>True if the property should be persisted, otherwise false.</returns>
		protected bool ShouldSerializeScrollbarVisible()
		{
			// This default must match ResetScrollbarVisible.
			bool defaultValue = true;

			return this.scrollbarVisible != defaultValue;
		}

		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)] 
		public void ResetScrollbarVisible()
		{			
			this.ScrollbarVisible = true;
		}

		#endregion ScrollbarVisible

		#region HideTimeSlotDescriptorArea

		/// <summary>
		/// Determines whether the time slot descriptor area is visible.
		/// </summary>
		[LocalizedDescription("LD_UltraDayView_P_HideTimeSlotDescriptorArea")]
		[LocalizedCategory("LC_Appearance")]
		public bool HideTimeSlotDescriptorArea
		{
			get
			{
				return this.hideTimeSlotDescriptorArea;
			}

			set
			{
				// Only set and notify the property change event
				// if the existing value does not match the new value.
				//
				if ( value != this.hideTimeSlotDescriptorArea )
				{
					this.hideTimeSlotDescriptorArea = value;
					// Hiding or showing the column changes the descriptor width, and with it the
					// space left for the days.
					this.TimeSlotDescriptorAreaMetrics.WidthDirty = true;
					this.ControlUIElement.DirtyChildElements();

					// Notify the property change
					//
					this.NotifyPropChange( PropertyIds.HideTimeSlotDescriptorArea );
				}
			}
		}

		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)] 
		public void ResetHideTimeSlotDescriptorArea()
		{
			// Writes the backing field directly, so no relayout or notification follows.
			this.hideTimeSlotDescriptorArea = false;
		}

		#endregion HideTimeSlotDescriptorArea

		#region IdleTimeBarColor

		/// <summary>
		/// The color of the bar on the left side of the day view that
		/// indicates free time.
		/// </summary>
		[LocalizedDescription("LD_UltraDayView_P_IdleTimeBarColor")]
		[LocalizedCategory("LC_Appearance")]
		public Color IdleTimeBarColor
		{
			get
			{
				return this.idleTimeBarColor;
			}

			set
			{
				// Only set and notify the property change event
				// if the existing value does not match the new value.
				//
				if ( value != this.idleTimeBarColor )
				{
					this.idleTimeBarColor = value;

					// Redraw the control
					//
					this.Invalidate( );

					// Notify the property change
					//
					this.NotifyPropChange( PropertyIds.IdleTimeBarColor );
				}
			}
		}

		/// <summary>
		/// Used by the designer to determine if the property should be persisted.
		/// </summary>
		/// <returns>True if the property should be persisted, otherwise false.</returns>
		protected bool ShouldSerializeIdleTimeBarColor()
		{
			// White is the default. It must match ResetIdleTimeBarColor so a reset value is not
			// persisted.
			return this.idleTimeBarColor != Color.White;
		}

		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)] 
		public void ResetIdleTimeBarColor()
		{
			this.IdleTimeBarColor = System.Drawing.Color.White;
		}
		#endregion IdleTimeBarColor

		#region KeyActionMappings

		/// <summary>
		/// An object that maps a KeyAction to a descriptor identifying
		/// the key and the modifiers (if any) that start the action.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable( false )]
		public UltraDayViewKeyActionMappings KeyActionMappings
		{
			get
			{
				// Instantiate the collection on demand when it becomes accessed
				//
				if ( this.keyActionMappings == null )
					this.keyActionMappings = new UltraDayViewKeyActionMappings();

				return this.keyActionMappings;
			}
		}
		
		#endregion KeyActionMappings

		#region MinimumVisibleTimeSlots
        /// <summary>
        /// Determines the minimum number of time slots that will be displayed.
        /// </summary>
        [LocalizedCategory("LC_Appearance")]
        [DefaultValue(0)]
		[Description("The minimum number of time slots that should be displayed.")]
        public int MinimumVisibleTimeSlots
        {
			get
			{
				return this.minimumVisibleTimeSlots;
			}
			set
			{
				// The equality test comes first, so assigning the current value never raises a
				// notification.
				if ( this.minimumVisibleTimeSlots == value )
					return;
                // Zero is allowed, and the declared DefaultValue is 0.
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value", value, "Value must be at least '0'");
				// While the component is initializing, the layout values used below may not be
				// valid yet. The new value is still stored and notified.
				if ( ! this.isInitializingComponent )
				{
					// A relayout is forced when the minimum rises above the number of slots that
					// currently fit, or when it drops while the all-day area is taller than the
					// day area. Dropping the minimum lets the day area shrink in that case.
					if ( value > this.TotalVisibleTimeSlots ||
						( value < this.minimumVisibleTimeSlots &&
						this.AllDayEventManager.AllDayEventAreaHeight > this.DayAreaHeight ) )
					{
						this.ResetScrollbarMetrics();
						this.TimeSlotDescriptorAreaMetrics.HeightDirty = true;
						this.dayHeaderHeightDirty = true;
						this.timeSlotHeightDirty = true;

						this.ControlUIElement.DirtyChildElements();
					}
				}

				// This is assigned after the test because the comparison above needs the old
				// minimum.
				this.minimumVisibleTimeSlots = value;
				
                // Notify the property change
                //
                this.NotifyPropChange(PropertyIds.MinimumVisibleTimeSlots);
			}
        }

		private int MinimumVisibleTimeSlotsResolved
		{
			get
			{
				// The result is clamped to the number of slots that exist. For example, a minimum
				// of 30 with 24 total slots resolves to 24.
				if ( this.MinimumVisibleTimeSlots > this.TotalTimeSlots )
					return this.TotalTimeSlots;

				return this.MinimumVisibleTimeSlots;
			}
		}
        #endregion MinimumVisibleTimeSlots
        
        #region NonWorkingHourTimeSlotAppearance

		/// <summary>
		/// An AppearanceBase object that determines the visual settings of the non-working hour time slots.
		/// </summary>
		/// <seealso cref="AllDayEventAreaAppearance"/>
		/// <seealso cref="Appearance"/>
		/// <seealso cref="EditAppearance"/>
		/// <seealso cref="SelectedTimeSlotAppearance"/>
		/// <seealso cref="SelectedVisibleDayAppearance"/>
		/// <seealso cref="TimeSlotDescriptorAppearance"/>
		/// <seealso cref="WorkingHourTimeSlotAppearance"/>
		[LocalizedDescription("LD_UltraDayView_P_NonWorkingHourTimeSlotAppearance")]
		[LocalizedCategory("LC_Appearance")]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		public AppearanceBase NonWorkingHourTimeSlotAppearance
		{
			get
			{
				// if the holder has not yet been initialized, then return
				// a default reset AppearanceBase object
				// 
				if ( this.nonWorkingHourTimeSlotAppearanceHolder == null )
				{
					this.nonWorkingHourTimeSlotAppearanceHolder = new AppearanceHolder( );
					this.nonWorkingHourTimeSlotAppearanceHolder.SubObjectPropChanged += new PropChangeEventHandler( this.SubObjectPropChangeHandler );
				}

				// Collection is reassigned on every read, so the holder resolves against the
				// current Appearances collection.
				this.nonWorkingHourTimeSlotAppearanceHolder.Collection = this.Appearances;


				return this.nonWorkingHourTimeSlotAppearanceHolder.Appearance;
			}

			set
			{
				// set the new value into the AppearanceHolder only
				// if the new value does not match the old value or 
				// if the AppearanceHolder has not yet been initialized
				//
				if ( this.nonWorkingHourTimeSlotAppearanceHolder == null ||
					this.nonWorkingHourTimeSlotAppearanceHolder.HasAppearance == false ||
					value != this.nonWorkingHourTimeSlotAppearanceHolder.Appearance )
				{
					if ( this.nonWorkingHourTimeSlotAppearanceHolder == null )
					{
						this.nonWorkingHourTimeSlotAppearanceHolder = new AppearanceHolder( );
						this.nonWorkingHourTimeSlotAppearanceHolder.SubObjectPropChanged += new PropChangeEventHandler( this.SubObjectPropChangeHandler );
					}

					this.nonWorkingHourTimeSlotAppearanceHolder.Collection = this.Appearances;
					
					// Non-working slots are only repainted. No metric depends on this appearance.
					this.nonWorkingHourTimeSlotAppearanceHolder.Appearance = value;

					// Redraw the control
					//
					this.Invalidate( );

					// Notify the PropChange
					// 
					this.NotifyPropChange( PropertyIds.NonWorkingHourTimeSlotAppearance );
				}
			}
		}

		/// <summary>
		/// Returns true if the <see cref="NonWorkingHourTimeSlotAppearance"/> object needs to be serialized.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasNonWorkingHourTimeSlotAppearance
		{
			get
			{
				// A holder created only by reading the property does not count as having an
				// appearance.
				return this.nonWorkingHourTimeSlotAppearanceHolder != null &&
					this.nonWorkingHourTimeSlotAppearanceHolder.HasAppearance;
			}
		}

		/// <summary>
		/// Used by the Infragistics.Win.Design.AppearanceHolderSerializer to determine
		/// if a serialization of the AppearanceHolder's property is required. This is
		/// also called by the Property Browser to determine the visibility of the '+' 
		/// sign.
		/// </summary>
		/// <returns>True if an AppearanceHolder property must be persisted.</returns>
		protected bool ShouldSerializeNonWorkingHourTimeSlotAppearance()
		{
			return this.HasNonWorkingHourTimeSlotAppearance && 
				this.nonWorkingHourTimeSlotAppearanceHolder.ShouldSerialize( );
		}

		/// <summary>
		/// Called by the Property Browser to reset the contents of the AppearanceHolder.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)] 
		public void ResetNonWorkingHourTimeSlotAppearance()
		{
			if ( this.HasNonWorkingHourTimeSlotAppearance)
			{
				// Clears the holder without repainting or notifying.
				this.nonWorkingHourTimeSlotAppearanceHolder.Reset();
			}
		}

		#endregion NonWorkingHourTimeSlotAppearance

		#region SelectedVisibleDayAppearance

		/// <summary>
		/// An AppearanceBase object that determines the visual settings of the selected visible day area.
		/// </summary>
		/// <seealso cref="AllDayEventAreaAppearance"/>
		/// <seealso cref="Appearance"/>
		/// <seealso cref="EditAppearance"/>
		/// <seealso cref="NonWorkingHourTimeSlotAppearance"/>
		/// <seealso cref="SelectedTimeSlotAppearance"/>
		/// <seealso cref="TimeSlotDescriptorAppearance"/>
		/// <seealso cref="WorkingHourTimeSlotAppearance"/>
		[LocalizedDescription("LD_UltraDayView_P_SelectedVisibleDayAppearance")]
		[LocalizedCategory("LC_Appearance")]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		public AppearanceBase SelectedVisibleDayAppearance
		{
			get
			{
				// if the holder has not yet been initialized, then return
				// a default reset AppearanceBase object
				// 
				if ( this.selectedVisibleDayAppearanceHolder == null )
				{
					this.selectedVisibleDayAppearanceHolder = new AppearanceHolder( );
					this.selectedVisibleDayAppearanceHolder.SubObjectPropChanged += new PropChangeEventHandler( this.SubObjectPropChangeHandler );
				}

				// The holder is rebound to the current Appearances collection on every read.
				this.selectedVisibleDayAppearanceHolder.Collection = this.Appearances;				

				return this.selectedVisibleDayAppearanceHolder.Appearance;
			}

			set
			{
				// set the new value into the AppearanceHolder only
				// if the new value does not match the old value or 
				// if the AppearanceHolder has not yet been initialized
				//
				if ( this.selectedVisibleDayAppearanceHolder == null ||
					this.selectedVisibleDayAppearanceHolder.HasAppearance == false ||
					value != this.selectedVisibleDayAppearanceHolder.Appearance )
				{
					if ( this.selectedVisibleDayAppearanceHolder == null )
					{
						this.selectedVisibleDayAppearanceHolder = new AppearanceHolder( );
						this.selectedVisibleDayAppearanceHolder.SubObjectPropChanged += new PropChangeEventHandler( this.SubObjectPropChangeHandler );
					}

					this.selectedVisibleDayAppearanceHolder.Collection = this.Appearances;					

					// The selected-day appearance affects painting only, so no metrics are marked
					// dirty.
					this.selectedVisibleDayAppearanceHolder.Appearance = value;

					// Redraw the control
					//
					this.Invalidate( );

					// Notify the PropChange
					// 
					this.NotifyPropChange( PropertyIds.SelectedVisibleDayAppearance );
				}
			}
		}

		/// <summary>
		/// Returns true if the <see cref="SelectedVisibleDayAppearance"/> object needs to be serialized.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool HasSelectedVisibleDayAppearance
		{
			get
			{
				return this.selectedVisibleDayAppearanceHolder != null &&
					this.selectedVisibleDayAppearanceHolder.HasAppearance;
			}
		}

		/// <summary>
		/// Used by the Infragistics.Win.Design.AppearanceHolderSerializer to determine
		/// if a serialization of the AppearanceHolder's property is required. This is
		/// also called by the Property Browser to determine the visibility of the '+' 
		/// sign.
		/// </summary>
		/// <returns>True if an AppearanceHolder property must be persisted.</returns>
		protected bool ShouldSerializeSelectedVisibleDayAppearance()
		{
			return this.HasSelectedVisibleDayAppearance && this.selectedVisibleDayAppearanceHolder.ShouldSerialize( );
		}

		/// <summary>
		/// Called by the Property Browser to reset the contents of the AppearanceHolder.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)] 
		public void ResetSelectedVisibleDayAppearance()
		{
			if ( this.HasSelectedVisibleDayAppearance )
			{
				// Clears the holder without repainting or notifying.
				this.selectedVisibleDayAppearanceHolder.Reset();
			}
		}

		#endregion SelectedVisibleDayAppearance

		#region SelectedTimeSlotAppearance

		/// <summary>
		/// An AppearanceBase object that determines the visual settings of the selected time slot area.
		/// </summary>
		/// <seealso cref="AllDayEventAreaAppearance"/>
		/// <seealso cref="Appearance"/>
		/// <seealso cref="EditAppearance"/>
		/// <seealso cref="NonWorkingHourTimeSlotAppearance"/>
		/// <seealso cref="SelectedVisibleDayAppearance"/>
		/// <seealso cref="TimeSlotDescriptorAppearance"/>
		/// <seealso cref="WorkingHourTimeSlotAppearance"/>
		[LocalizedDescription("LD_UltraDayView_P_SelectedTimeSlotAppearance")]
		[LocalizedCategory("LC_Appearance")]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		public AppearanceBase SelectedTimeSlotAppearance
		{
			get
			{
				// if the holder has not yet been initialized, then return
				// a default reset AppearanceBase object
				// 
				if ( this.selectedTimeSlotAppearanceHolder == null )
				{
					this.selectedTimeSlotAppearanceHolder = new AppearanceHolder( );
					this.selectedTimeSlotAppearanceHolder.SubObjectPropChanged += new PropChangeEventHandler( this.SubObjectPropChangeHandler );
				}

				// The holder is rebound to the current Appearances collection on every read.
				this.selectedTimeSlotAppearanceHolder.Collection = this.Appearances;
									

				return this.selectedTimeSlotAppearanceHolder.Appearance;
			}

			set
			{
				// set the new value into the AppearanceHolder only
				// if the new value does not match the old value or 
				// if the AppearanceHolder has not yet been initialized
				//
				if ( this.selectedTimeSlotAppearanceHolder == null ||
					this.selectedTimeSlotAppearanceHolder.HasAppearance == false ||
					value != this.selectedTimeSlotAppearanceHolder.Appearance )
				{
					if ( this.selectedTimeSlotAppearanceHolder == null )
					{
						this.selectedTimeSlotAppearanceHolder = new AppearanceHolder( );
						this.selectedTimeSlotAppearanceHolder.SubObjectPropChanged += new PropChangeEventHandler( this.SubObjectPropChangeHandler );
					}

					this.selectedTimeSlotAppearanceHolder.Collection = this.Appearances;
					

					// The selected-slot appearance affects painting only, so no metrics are marked
					// dirty.
					this.selectedTimeSlotAppearanceHolder.Appearance = value;

					// Redraw the control
					//
					this.Invalidate( );

					// Notify the PropChange
					// 
					this.NotifyPropChange( PropertyIds.SelectedTimeSlotAppearance );
				}
			}
		}


		/// <summary>
		/// Returns true if the <see cref="SelectedTimeSlotAppearance"/> object needs to be serialized.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool HasSelectedTimeSlotAppearance
		{
			get
			{
				return this.selectedTimeSlotAppearanceHolder != null &&
					this.selectedTimeSlotAppearanceHolder.HasAppearance;
			}
		}

		/// <summary>
		/// Used by the Infragistics.Win.Design.AppearanceHolderSerializer to determine
		/// if a serialization of the AppearanceHolder's property is required. This is
		/// also called by the Property Browser to determine the visibility of the '+' 
		/// sign.
		/// </summary>
		/// <returns>True if an AppearanceHolder property must be persisted.</returns>
		protected bool ShouldSerializeSelectedTimeSlotAppearance()
		{
			return this.HasSelectedTimeSlotAppearance && this.selectedTimeSlotAppearanceHolder.ShouldSerialize( );
		}

		/// <summary>
		/// Called by the Property Browser to reset the contents of the AppearanceHolder.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)] 
		public void ResetSelectedTimeSlotAppearance()
		{
			if ( this.HasSelectedTimeSlotAppearance )
			{
				// Clears the holder without repainting or notifying.
				this.selectedTimeSlotAppearanceHolder.Reset();
			}
		}

		#endregion SelectedTimeSlotAppearance

		#region SelectedTimeSlotRange

		/// <summary>
		/// Returns a SelectedTimeSlotRange object. The SelectedTimeSlotRange
		/// identifies the TimeSlot(s) that have been selected.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public SelectedTimeSlotRange SelectedTimeSlotRange
		{
			get
			{
				// If it is null, set its value to the default
				//
				if ( this.selectedTimeSlotRange == null )
					this.SetDefaultSelectedTimeSlotRange();

				return this.selectedTimeSlotRange;
			}
		}

		#endregion SelectedTimeSlotRange

		#region SelectedVisibleDays
		
		/// <summary>
		/// A collection of DateTime values that identify the currently selected visible days.
		/// </summary>
		[LocalizedDescription("LD_UltraDayView_P_SelectedVisibleDays")]
		[LocalizedCategory("LC_Misc")]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable( false )]
		public VisibleDaysCollection SelectedVisibleDays
		{
			get
			{
				// Allocate on demand
				//
				if ( null == this.selectedVisibleDays )
					this.selectedVisibleDays = new VisibleDaysCollection( this );

				return this.selectedVisibleDays;
			}

		}

		#endregion SelectedVisibleDays

        #endregion Base Class Overrides
    }
    #endregion UltraDayView Class
}
