using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Security;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win.UltraWinSchedule.CalendarCombo;
using Infragistics.Win.UltraWinSchedule.MonthViewMulti;

namespace Infragistics.Win.UltraWinSchedule
{
	#region Additional documentation

	/// <summary>
	/// The <b>UltraCalendarCombo</b> is a combo box-style calendar control used to view and/or 
	/// edit values that represent dates.  It is often used as a compact alternative to the 
	/// <i>UltraMonthViewMulti</i> family of calendar controls.
	/// </summary>
	/// <remarks>
	/// The <b>UltraCalendarCombo</b> provides a number of options for choosing how the display look 
	/// and how the user enters values.  Several elements of the <b>UltraCalendarCombo</b> control's 
	/// display such as date buttons, spin buttons, and the text area can be hidden to prevent the 
	/// user from interacting with the control in these specific ways.  
	/// </remarks>

	#endregion Additional documentation

	[ ToolboxBitmap( typeof( UltraCalendarCombo ) ) ]
	[ DefaultEvent( "BeforeDropDown" ) ]
	[ DesignerAttribute( typeof( UltraCalendarComboDesigner ), typeof( IDesigner ) ) ]
	[ DefaultProperty( "Value" )]
	public partial class UltraCalendarCombo : UltraMonthViewMultiBase, IUltraLicensedComponent, ISupportInitialize, IProvidesEmbeddableEditor
	{
		#region Private Fields

		private const	int						minHeight					= 21;

		private const	UIElementBorderStyle	borderStyleDefault			= UIElementBorderStyle.Inset;
		private const	UIElementBorderStyle	borderStyleDropDownDefault	= UIElementBorderStyle.Raised;

		private const	bool					allowNullDefault				= true;
		private const	bool					autoCloseUpDefault				= true;
		private const	bool					autoSizeDefault					= true;
		private const	string					formatDefault					= "d";
		private const	bool					alignRightDefault				= true;
		private const	DateSelectionType		dateSelectionTypeDefault		= DateSelectionType.EarliestSelectedDay;
		private const	string					nullDateLabelDefault			= "";
		private const	bool					dateButtonAreaVisibleDefault	= true;
		private const	bool					autoSelectDefault				= true;
		private const	bool					autoSelectionUpdateDefault		= false;
		private const	bool					readOnlyDefault					= false;
		private const	bool					spinButtonsVisibleDefault		= false;
		private const	SpinIncrementUnit		spinButtonIncrementDefault		= SpinIncrementUnit.Days;
		private const	int						spinButtonIncrementValueDefault = 1;
		private const	bool					useEditContextMenuDefault		= false;

		Infragistics.Shared.UltraLicense		license							= null;
		UltraCalendarComboUIElement				controlUIElement				= null;
		UltraCalendarDropDownUIElement			calendarDropDownUIElement		= null;
		UltraCalendarDropDownControl			calendarDropDownControl			= null;
		EventHandler							calendarCloseUpHandler			= null;
		Day										oldActiveDay					= null;
		int										dropDownMetricsVersion			= 0;
		object									preDropDownValue				= null;
		SelectedDateRanges						preDropDownSelection			= null;

		AppearanceHolder						appearance						= null;
		UIElementBorderStyle					borderStyle						= UIElementBorderStyle.Default;
		UIElementBorderStyle					borderStyleDropDown				= UIElementBorderStyle.Default;
		AppearanceHolder						dropDownAppearance				= null;
		AppearanceHolder						dateButtonAppearance			= null;
		AppearanceHolder						dateButtonAreaAppearance		= null;
		bool									allowNull						= allowNullDefault;
		bool									autoCloseUp						= autoCloseUpDefault;
		bool									autoSize						= autoSizeDefault;
		string									format							= formatDefault;
		bool									alignRight						= alignRightDefault;
		DateSelectionType						dateSelectionType				= dateSelectionTypeDefault;
		string									nullDateLabel					= nullDateLabelDefault;
		static object							dateValueDefault				= System.DBNull.Value;
		object									dateValue						= dateValueDefault;
		DateButtonsCollection					dateButtons						= null;
		bool									dateButtonAreaVisible			= dateButtonAreaVisibleDefault;
		bool									autoSelect						= autoSelectDefault;
		bool									autoSelectionUpdate				= autoSelectionUpdateDefault;
		bool									readOnly						= readOnlyDefault;
		int										nonAutoSizeHeight				= 0;
		static Size								textPaddingDefault				= new Size( -1, -1 );
		Size									textPadding						= textPaddingDefault;

		CalendarComboEventManager				eventManager					= null;
		KeyActionMappings						keyActionMappings				= null;

		bool									spinButtonsVisible				= spinButtonsVisibleDefault;
		SpinIncrementUnit						spinButtonIncrement				= spinButtonIncrementDefault;
		int										spinButtonIncrementValue		= spinButtonIncrementValueDefault;
		bool									useEditContextMenu				= useEditContextMenuDefault;
		bool									isTextDirty						= false;
		System.Globalization.DateTimeFormatInfo dateTimeFormatInfo				= null;

		bool									dateButtonsInitialized			= false;
		EmbeddableEditorBase					editor							= null;
		EmbeddableEditorBase					editorCopy						= null;
		EmbeddableEditorOwnerBase				embeddableOwner					= null;
		EventHandler							editorValueChangedEventHandler  = null;
		KeyEventHandler							editorKeyDownEventHandler		= null;
		KeyPressEventHandler					editorKeyPressEventHandler		= null;
		KeyEventHandler							editorKeyUpEventHandler			= null;

		bool									dontEnterEditModeOnFocus		= false;
		string[]								exactDateFormats				= null;
		string[]								exactDateFormatsNoSymbols		= null;
		bool									dateParseExactWasSuccessful		= false;
		string									rawText							= null;
		System.DateTime							absoluteMaxAllowed				= new DateTime( 9999, 12, 31 );
		DateTime								maxDateAllowed					= new DateTime( 9999, 12, 31 );

		/// <summary>
		/// Determines whether a right click selects the day under the mouse.
		/// </summary>
		public bool								SelectDayOnRightClick;
		internal bool							autoCloseUpSuspened;

		#endregion Private Fields

		#region Private Constructor

		/// <summary>
		/// Builds the exact formats for input with no separators. The month or day order follows
		/// the current culture's short date pattern. Each base format gets no year, "y", "yy" and
		/// "yyyy", so there are eight formats in all. When the month comes first they are MMd,
		/// MMdy, MMdyy, MMdyyyy, MMdd, MMddy, MMddyy and MMddyyyy.
		/// </summary>
		private void BuildExactFormatsNoSymbols()
		{
			ArrayList baseFormats = new ArrayList();
			if ( this.DateFormatIsMonthFirst )
			{
				baseFormats.Add( "MMd" );
				baseFormats.Add( "MMdd" );
			}
			else
			{
				baseFormats.Add( "dMM" );
				baseFormats.Add( "ddMM" );
			}

			ArrayList formats = new ArrayList();
			foreach ( string format in baseFormats )
			{
				formats.Add( format );
				formats.Add( format + "y" );
				formats.Add( format + "yy" );
				formats.Add( format + "yyyy" );
			}

			exactDateFormatsNoSymbols = ( string[] )formats.ToArray( typeof( string ) );
		}

		#region ISupportInitialize Members

		/// <summary>
		/// The flag is set so the DateButtons getter does not add a default Today button during
		/// initialization.
		/// </summary>
		void System.ComponentModel.ISupportInitialize.BeginInit()
		{
			this.dateButtonsInitialized = true;
			this.OnBeginInit();
		}

		void System.ComponentModel.ISupportInitialize.EndInit()
		{
			this.OnEndInit();
		}

		#endregion ISupportInitialize Members

		#endregion Private Constructor

		#region Public/Protected Properties
		#region About

		/// <summary>
		/// Returns the info about dialog.
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Never )]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ Editor( typeof( Infragistics.Shared.AboutDialogEditor ), typeof( UITypeEditor ) )]
		[ ParenthesizePropertyName( true )]
		[ LocalizedCategory("LC_Design")]
		[ LocalizedDescription("LD_UltraCalendarCombo_P_About")]
		[ DesignOnly(true)]
		public object About
		{
			// Gives access to the version info through the properties window at design time.
			//
			get { return null; }
		}

		#endregion About

		#region License

		Infragistics.Shared.UltraLicense IUltraLicensedComponent.License
		{
			get { return this.license; }

		}	
		#endregion License

		#region ControlUIElement

		/// <summary>
		/// Provides access to the top-level UI element used by the control. This property is only
		/// valid after the control is made visible.
		/// </summary>
		protected override Infragistics.Win.ControlUIElementBase ControlUIElement
		{
			get
			{
				if ( null == this.controlUIElement )
					this.controlUIElement = new UltraCalendarComboUIElement( this );

				return this.controlUIElement;
			}
		}

		#endregion ControlUIElement
		#region OnSubObjectPropChanged

		/// <summary>
		/// When a borrowed object is modified
		/// </summary>
		/// <param name="propChangeInfo"></param>
		protected override void OnSubObjectPropChanged( Infragistics.Shared.PropChangeInfo propChangeInfo )
		{
			// Overriden so we can notify listeners of the prop change
			base.OnSubObjectPropChanged( propChangeInfo );
			
			// When the date buttons in the date button area change, only dirty the calendar
			// control. That way we won't need to re-create all the child elements of the
			// whole control.
			// 
			if ( propChangeInfo.PropId is PropertyIds 
				&& (PropertyIds)propChangeInfo.PropId == PropertyIds.DateButton )
			{
				// Changes to a button's date, action, tooltip or type do not change the layout, so
				// no resizing is needed. The change notification at the end of the method is also
				// skipped by this early return.
				if ( null != propChangeInfo.Trigger
						 && propChangeInfo.Trigger.PropId is PropertyIds )
				{
					PropertyIds id = (PropertyIds)propChangeInfo.Trigger.PropId;
					if ( PropertyIds.Date == id 
						|| PropertyIds.DateButtonAction == id
						|| PropertyIds.ToolTip == id
						|| PropertyIds.DateButtonType == id )
					{
						return;
					}
				}

                this.DropDownMetricsChanged();
				this.CalendarDropDownControl.Size = this.RequiredDropDownSize;
				this.CalendarDropDownUIElement.DirtyChildElements( );
			}
			else
			{
				// A change with no trigger, or one that involves font data, can change sizes. Any
				// other appearance change only needs a repaint.
				bool isMetricsChanged = null == propChangeInfo.Trigger 
					|| null != propChangeInfo.FindPropId( AppearancePropIds.FontData );

                if ( (this.HasDateButtonAppearance && propChangeInfo.Source == this.DateButtonAppearance)
					|| (this.HasDateButtonAreaAppearance && propChangeInfo.Source == this.DateButtonAreaAppearance) )
				{
					if (isMetricsChanged)
					{
						this.DropDownMetricsChanged();
						this.CalendarDropDownControl.Size = this.RequiredDropDownSize;
						this.CalendarDropDownUIElement.DirtyChildElements();
					}
					else if (this.DroppedDown)
						this.CalendarDropDownUIElement.Invalidate();
                }
				else
				{
					if ( isMetricsChanged )
					{
						this.MetricsChanged( );
						this.AdjustSizeIfPossible( );
					}
					else if ( this.DroppedDown )
						this.CalendarDropDownUIElement.Invalidate( );

					if (this.HasAppearance && propChangeInfo.Source == this.appearance.RootAppearance )
						this.ControlUIElement.Invalidate( );
				}
			}

			// Passes the change on under the property id that owns the changed object, so
			// listeners see a specific property.
			object source = propChangeInfo.Source;
			if ( source == this.dateButtons )
				base.NotifyPropChange( PropertyIds.DateButton, propChangeInfo );

            else if (this.HasAppearance && source == this.appearance.RootAppearance)
                base.NotifyPropChange(PropertyIds.Appearance, propChangeInfo);

            else if (this.HasDateButtonAppearance && source == this.dateButtonAppearance.RootAppearance)
                base.NotifyPropChange(PropertyIds.DateButtonAppearance, propChangeInfo);

            else if (this.HasDateButtonAreaAppearance && source == this.dateButtonAreaAppearance.RootAppearance)
                base.NotifyPropChange(PropertyIds.DateButtonAreaAppearance, propChangeInfo);

            else if (this.HasDropDownAppearance && source == this.dropDownAppearance.RootAppearance)
                base.NotifyPropChange(PropertyIds.DropDownAppearance, propChangeInfo);

            else if (this.HasMonthPopupAppearance && source == GetRootAppearance(this.MonthPopupAppearance))
                base.NotifyPropChange(PropertyIds.MonthPopupAppearance, propChangeInfo);

            else if (this.HasScrollButtonAppearance && source == GetRootAppearance(this.ScrollButtonAppearance))
                base.NotifyPropChange(PropertyIds.ScrollButtonAppearance, propChangeInfo);

            else if (source == this.Appearances)
                base.NotifyPropChange(PropertyIds.Appearances, propChangeInfo);
        }

        /// <summary>
        /// Returns the underlying Appearance for a plain appearance or a linked one, so the source
        /// comparison above matches. Returns null for any other kind.
        /// </summary>
        private AppearanceBase GetRootAppearance(AppearanceBase appearance)
        {
            if (appearance is Appearance)
                return appearance;
            else if (appearance is LinkedAppearance)
            {
                LinkedAppearance linkedAppearance = (LinkedAppearance)appearance;
                return linkedAppearance.RootAppearance;
            }
            else
                return null;
        }
        #endregion OnSubObjectPropChanged

        #region OnCalendarInfoAttachOverride
		/// <summary>
		/// Called when the CalendarInfo property changes
		/// </summary>
		/// <param name="newInfo">New calendar info object</param>
		/// <param name="oldInfo">Old calendar info object</param>
		protected override void OnCalendarInfoAttach( UltraCalendarInfo newInfo, UltraCalendarInfo oldInfo )
		{
			base.OnCalendarInfoAttach( newInfo, oldInfo );

			if ( null != newInfo )
				oldActiveDay = this.CalendarInfo.ActiveDay;
			else oldActiveDay = null;

			// calling this will be necessary to ensure that we recreate month rects,
			// and reattach the event handler if we need to
			this.MetricsChanged( );
			this.VisibleMonths.Reset( );
			this.AdjustSizeIfPossible( );

			if ( null != newInfo ) {
				this.VerifyDateButtonsEnabled( );
				this.VerifyScrollButtonsEnabled( );
				this.VerifySpinButtonsEnabled( );
			}
		}
		#endregion OnCalendarInfoAttachOverride
		#region OnCalendarLookAttach

		/// <summary>
		/// Called when the CalendarLook property changes
		/// </summary>
		/// <param name="newLook">New calendar look object</param>
		/// <param name="oldLook">Old calendar look object</param>
		protected override void OnCalendarLookAttach( UltraCalendarLook newLook, UltraCalendarLook oldLook )
		{
			base.OnCalendarLookAttach( newLook, oldLook );

			this.MetricsChanged( );
			this.AdjustSizeIfPossible( );
			this.CalendarDropDownUIElement.DirtyChildElements( this.DroppedDown );
		}

		#endregion OnCalendarLookAttach

		#region CalendarInfoChanged
		/// <summary>
		/// Called when the associated calendar info object changes
		/// </summary>
		/// <param name="sender">Object that sent notification</param>
		/// <param name="e">event args</param>
		protected override void CalendarInfoChanged( object sender, CalendarInfoChangedEventArgs e )
		{			
			if ( this.IsDisposed ) return;

			PropChangeInfo enabledChange;
			// An Enabled change on any day, week, month or year object only affects which date
			// buttons are usable and how the calendar paints, so it returns early without a layout
			// pass.
			enabledChange = e.PropChangeInfo.FindPropId( PropertyIds.Enabled );
			if ( null != enabledChange )
			{
				// if any of the available change, mark preferred dimensions dirty
				Type typeSource = enabledChange.Source.GetType( );
				
				if ( typeSource == typeof(Infragistics.Win.UltraWinSchedule.Day) ||
					typeSource == typeof(Infragistics.Win.UltraWinSchedule.Month) ||
					typeSource == typeof(Infragistics.Win.UltraWinSchedule.Week) ||
					typeSource == typeof(Infragistics.Win.UltraWinSchedule.Year) ||
					typeSource == typeof(Infragistics.Win.UltraWinSchedule.MonthOfYear) ||
					typeSource == typeof(Infragistics.Win.UltraWinSchedule.WeekOfYear) ||
					typeSource == typeof(Infragistics.Win.UltraWinSchedule.DayOfYear) ||
					typeSource == typeof(Infragistics.Win.UltraWinSchedule.DayOfMonth) ||
					typeSource == typeof(Infragistics.Win.UltraWinSchedule.DayOfWeek) )
				{
					if ( this.DroppedDown )
					{
						this.VerifyDateButtonsEnabled( );
						this.CalendarDropDownUIElement.Invalidate( );
					}
					return;
				}
			}


			if ( e.PropChangeInfo.PropId is PropertyIds )
			{ 
				PropertyIds propid = (PropertyIds)e.PropChangeInfo.PropId;
				// The first switch handles only direct or one-level changes. Deeper nested changes
				// fall to the second switch.
				if( null == e.PropChangeInfo.Trigger
					|| null == e.PropChangeInfo.Trigger.Trigger )
				{
					switch ( propid )
					{
							// always recalc min needed size for setting preferred dims
						case PropertyIds.DaysOfWeek:
							this.MetricsChanged( );
							this.AdjustSizeIfPossible( );
							if ( this.DroppedDown )
								this.CalendarDropDownUIElement.Invalidate( );
							return;

						case PropertyIds.DaysOfMonth:
						case PropertyIds.DaysOfYear:
						case PropertyIds.MonthsOfYear:
						case PropertyIds.WeeksOfYear:
							this.CalendarDropDownUIElement.Invalidate( );
							return;
					} // switch
				} // if 
			} // if prop id is a propertyid

			if ( e.PropChangeInfo.PropId is PropertyIds )
			{
				PropertyIds propid = (PropertyIds)e.PropChangeInfo.PropId;
				switch ( propid )
				{
					case PropertyIds.MinDate:
					case PropertyIds.MaxDate:
						VerifyDateButtonsEnabled( );
						this.VerifyScrollButtonsEnabled( );
						this.VerifySpinButtonsEnabled( );
						this.CalendarDropDownUIElement.Invalidate( );
						break;

					// A reloaded CalendarInfo replaces all days, so cached day references are
					// dropped and everything is rebuilt.
					case PropertyIds.CalendarInfoStreamer:
						this.PivotItem = null;
						this.oldActiveDay = null;
						this.MetricsChanged( );
						this.VisibleMonths.Reset( );
						this.AdjustSizeIfPossible( );
						this.CalendarDropDownUIElement.DirtyChildElements( true );
						break;

					case PropertyIds.ActiveDay:
						// The old and new active day cells are repainted. If the new day is not on
						// screen, its month is scrolled into view.
						if ( DropDownManager.IsDroppedDown( this ) )
						{
							// invalidate the old day's rect
							if ( null != this.oldActiveDay )
							{
								UIElement oldDayElement = this.CalendarDropDownUIElement.GetDescendant( typeof (DayUIElement),
									this.oldActiveDay );
								if ( null != oldDayElement )
									oldDayElement.Invalidate( );
							}

							if ( null != this.CalendarInfo.ActiveDay )
							{
								UIElement newDayElement = this.CalendarDropDownUIElement.GetDescendant( typeof (DayUIElement),
									this.CalendarInfo.ActiveDay );
								if ( null == newDayElement )
									this.InternalEnsureVisible( this.CalendarInfo.ActiveDay.Month );
								else newDayElement.Invalidate( );
							} // if  
						} // if dropped down
						this.oldActiveDay = this.CalendarInfo.ActiveDay;
						this.ControlUIElement.Invalidate( );
						break;

					case PropertyIds.SelectTypeDay:
						this.SelectionStrategy = null;
						break;

					// The value follows the calendar selection only when AutoSelectionUpdate is on
					// or the drop-down is open. An empty selection sets the value to DBNull.
					case PropertyIds.SelectedDays:
						if ( this.AutoSelectionUpdate || this.DroppedDown )
						{
							if ( this.CalendarInfo.SelectedDateRanges.SelectedDaysCount == 0 )
							{
								this.SetAppropriateValue( System.DBNull.Value );
							}
							else
							{
								DateTime date = System.DateTime.Today;
								if ( null != this.CalendarInfo.SelectedDateRanges &&
									this.CalendarInfo.SelectedDateRanges.Count > 0 )
									date = this.CalendarInfo.SelectedDateRanges[ 0 ].StartDate;

								// DateSelectionType decides whether the earliest or the latest
								// selected day becomes the value; the value is compared with that day.
								bool calculated = this.GetCalculatedDateValue( ref date );
								bool changed = false;
								if ( this.dateValue != System.DBNull.Value && this.dateValue != null )
									changed = ( (System.DateTime)this.dateValue != date );
								
								// While the embeddable copy is editing, the value is always
								// pushed, even if the date has not changed.
								if ( this.EditorCopy.IsInEditMode )
									changed = true;
								
								if ( calculated )
								{
									if ( this.dateValue == System.DBNull.Value ||
										( this.dateValue != System.DBNull.Value && 
										changed != false ) )
									{
										this.SetAppropriateValue( date );
									}
								}
							}
						}
						if ( this.DroppedDown )
							this.CalendarDropDownUIElement.Invalidate( );
						break;
					case PropertyIds.DaysOfWeek:
						if ( null != e.PropChangeInfo.FindPropId( PropertyIds.Visible ) )
						{
							this.VerifyDateButtonsEnabled( );
							this.MetricsChanged( );
							this.AdjustSizeIfPossible( );

						}
						else if ( null != e.PropChangeInfo.FindPropId( PropertyIds.LongDescription ) )
						{
							// only change the adjusting if we're in long description mode
							if ( DayOfWeekCaptionStyle == DayOfWeekCaptionStyle.ShortDescription )
								break;
							
							this.MetricsChanged( );
							this.AdjustSizeIfPossible( );

						}
						else if ( null != e.PropChangeInfo.FindPropId( PropertyIds.ShortDescription ) )
						{
							// only change the adjusting if we're in short description mode
							if ( DayOfWeekCaptionStyle != DayOfWeekCaptionStyle.ShortDescription )
								break;
							
							this.MetricsChanged( );
							this.AdjustSizeIfPossible( );

						}
						else if ( null == e.PropChangeInfo.Source )
						{
							this.MetricsChanged( );
							this.AdjustSizeIfPossible( );
						}
						break;

					case PropertyIds.FirstDayOfWeek:
					case PropertyIds.WeekRule:
						this.MetricsChanged( );
						this.VisibleMonths.Reset( );
						this.CalendarDropDownUIElement.DirtyChildElements( );
						break;

					case PropertyIds.Appointments:
					case PropertyIds.Holidays:
					case PropertyIds.Notes:
						if ( !this.CalendarLook.HasDayWithActivityAppearance )
							return;
						this.CalendarDropDownUIElement.Invalidate( );
						break;

					case PropertyIds.LongDescription:
					case PropertyIds.ShortDescription:
						this.MetricsChanged( );
						this.AdjustSizeIfPossible( );
						break;

					case PropertyIds.MonthsOfYear:
						if ( null == e.PropChangeInfo.FindPropId( PropertyIds.LongDescription )
							&& null == e.PropChangeInfo.FindPropId( PropertyIds.ShortDescription ) )
						{
							return;
						}
						this.MetricsChanged( );
						this.AdjustSizeIfPossible( );
						break;
						
					case PropertyIds.CalendarLookStreamer:
					default: 
						this.MetricsChanged( );
						this.CalendarDropDownUIElement.DirtyChildElements( );
						break;
				} // switch
			} // if the property id is a propertyid
			else // the property id is not a property id > just recalc everything
			{
				this.MetricsChanged( );
				this.CalendarDropDownUIElement.DirtyChildElements( );
			} // else not a propid

		}


		#endregion CalendarInfoChanged
		#region CalendarLookChanged

		/// <summary>
		/// Called when the associated calendar look object changes
		/// </summary>
		/// <param name="sender">Object that sent notification</param>
		/// <param name="e">event args</param>
		protected override void CalendarLookChanged( object sender, CalendarLookChangedEventArgs e )
		{
			// Look changes only matter while the calendar is open and shows months.
			if ( !this.DroppedDown )
				return;

			if ( !(e.PropChangeInfo.PropId is PropertyIds) )
				return;

			if ( this.VisibleMonths.Count == 0 || !this.Visible )
				return;

			PropertyIds propid = (PropertyIds)e.PropChangeInfo.PropId;

			switch ( propid )
			{
					// if it's a general property in the look object
				case PropertyIds.AllDayEventAppearance:
				case PropertyIds.AppointmentAppearance:
                case PropertyIds.SelectedHolidayAppearance:
				case PropertyIds.HolidayAppearance:
				case PropertyIds.NoteAppearance:
				case PropertyIds.SelectedNoteAppearance:
				case PropertyIds.SelectedAppointmentAppearance:
					return;

				case PropertyIds.AlternateMonthAppearance:
				case PropertyIds.AlternateMonthHeaderAppearance:
				case PropertyIds.AlternateMonthDayAppearance:
					{
						// if the alternate appearances are not used the prop change is irrelevant
						if ( !this.UseAlternateMonthAppearances )
							return;
					}


					break;

				case PropertyIds.TrailingDayAppearance:
					{					
						// if trailing days are turned off, then just exit
						if ( !this.TrailingDaysVisible )
							return;
						
						// invalidate first month rect and last month rect
						UIElement ele;
						ele = this.VisibleMonths[ 0 ].UIElement;
						if ( null != ele )
							ele.Invalidate( );
						if ( this.VisibleMonths.Count > 0 )
						{
							ele = this.VisibleMonths[ this.VisibleMonths.Count - 1 ].UIElement;
							if ( null != ele )
								ele.Invalidate( );
						}
						return;
					}


				case PropertyIds.TodayAppearance:
					{
						// in this case, just invalidate the day object for today
						Day day = this.CalendarInfo.GetDay( DateTime.Today, true );
						UIElement ele = this.CalendarDropDownUIElement.GetDescendant( 
							typeof ( DayUIElement ), day );
						if ( null != ele )
							ele.Invalidate( );
						return;
					}


			} // switch the property id 

			// if day or month related looks were set
			if ( propid == PropertyIds.MonthHeaderAppearance ||
				propid == PropertyIds.AlternateMonthHeaderAppearance ||
				propid == PropertyIds.YearLook ||
				propid == PropertyIds.MonthsOfYearLook )
			{
				// Header appearance changes to images, gradients, alpha, or a border base need a
				// full relayout. Other header changes only repaint.
				PropChangeInfo info;
				info = e.PropChangeInfo.FindPropId( PropertyIds.MonthHeaderAppearance );
				if ( null == info )
				{
					if ( PropertyIds.AlternateMonthHeaderAppearance == (PropertyIds)e.PropChangeInfo.PropId )
						info = e.PropChangeInfo;
					else
					{
						// otherwise, could be a month look
						info = e.PropChangeInfo.FindPropId( PropertyIds.HeaderAppearance );
                        if (info == null || info.Source.GetType() != typeof( MonthLook ))
                            info = null;
					}
				}


				if ( null != info )
				{
					info = info.Trigger;
					if ( null == info ||
						null != info.FindPropId( AppearancePropIds.Image ) ||
						null != info.FindPropId( AppearancePropIds.ImageBackground ) ||
						null != info.FindPropId( AppearancePropIds.BorderColor3DBase ) ||
						null != info.FindPropId( AppearancePropIds.AlphaLevel ) ||
						null != info.FindPropId( AppearancePropIds.BackGradientStyle ) )
					{
						this.MetricsChanged( );
						this.CalendarDropDownUIElement.DirtyChildElements( );
						return;
					}
				}
			}

			this.CalendarDropDownUIElement.Invalidate( );
		}


		#endregion CalendarLookChanged
		#region ShouldCalendarReceiveFocus

		/// <summary>
		/// Indicates if the calendar should receive focus when dropping down. If false, the calendar will
		/// reactivate the current focused control when it drops down.
		/// </summary>
		/// <returns>Always false.</returns>
		protected override bool ShouldCalendarReceiveFocus( )
		{
			return false;
		}		

		#endregion ShouldCalendarReceiveFocus
		#region OnSelectionMouseUpOverride

		/// <summary>
		/// Called when mouse up occurs on a day contained by a UIElement that indicates that it's a selectable day
		/// </summary>
		/// <param name="msginfo">Struct that contains information about where the mouse up signal was sent from</param>
		protected override void OnSelectionMouseUp( ref MouseMessageInfo msginfo )
		{
			// now close the dropdown
			if ( this.AutoCloseUp )
			{
				// While auto close-up is suspended, a selection click leaves the drop-down open
				// until ResumeAutoCloseUp.
				if ( this.autoCloseUpSuspened )
					return;
				
				this.CloseUp();
			}
		}


		#endregion OnSelectionMouseUpOverride
        #region MetricsChanged

        /// <summary>
        /// Called to indicate that the internal values that determine rects need to be recalculated
        /// </summary>
        protected override void MetricsChanged()
        {
			// Store the old size to determine if anything has changed.
			//
			Size monthDimsResolved = this.MonthDimensionsResolved;

            base.MetricsChanged();
            this.DropDownMetricsChanged();

			// A change in the number of months shown, in columns and rows, needs the visible
			// months rebuilt. If the count is the same, a repaint is enough.
			if ( monthDimsResolved != this.MonthDimensionsResolved )
			{
				this.VisibleMonths.Reset();
				this.CalendarDropDownUIElement.DirtyChildElements();
			}
			else
				this.CalendarDropDownUIElement.Invalidate( );
        }
		#endregion MetricsChanged

		#region AdjustSizeIfPossible
		/// <summary>
		/// Called to adjust the size of the dropdown window
		/// </summary>
		protected override void AdjustSizeIfPossible()
		{
			// get the size before we do anything			
			Size size = this.CalendarDropDownControl.Size;
				
			// Setting the size can trigger a layout. MetricsChanged runs only when the size
			// actually changed, to avoid a recalculation loop.
			this.CalendarDropDownControl.Size = this.MonthSizeInfo.SizeToShowAllMonths;

			if ( size != this.CalendarDropDownControl.Size ) {
				this.MetricsChanged( );
			}

			Size monthDims = this.MonthDimensionsResolved;
			// Keeps the visible month collection in step with the columns × rows the control can
			// show. For example, 2×1 needs exactly 2 months.
			if ( this.VisibleMonths.Count != monthDims.Width * monthDims.Height )
				this.VisibleMonths.Reset();

			this.CalendarDropDownUIElement.Invalidate( );
		}

		#endregion AdjustSizeIfPossible
		#region CalendarControlBorderStyleResolved

		/// <summary>
		/// Returns the border style of the control
		/// </summary>
		/// <returns>The border style of the control</returns>
		protected override UIElementBorderStyle CalendarControlBorderStyleResolved( )
		{
			return this.BorderStyleDropDownResolved;
		}
		#endregion CalendarControlBorderStyleResolved
		#region InvalidateCalendarControlUIElement
		
		/// <summary>
		/// Causes the calendar control to invalidate itself if it's drawn onto a control uielement
		/// </summary>
		protected override void InvalidateCalendarControlUIElement( )
		{
			if ( DropDownManager.IsDroppedDown( this ) )
				this.CalendarDropDownUIElement.Invalidate( );
		}

		#endregion InvalidateCalendarControlUIElement
        #region DirtyCalendarElements
        /// <summary>
        /// Causes any string caches on the calendar to rebuild the next time they are used
        /// </summary>
        protected override void DirtyCalendarElements()
        {
            this.CalendarDropDownUIElement.DirtyChildElements();
        }
        #endregion DirtyCalendarElements

        #region VerifyScrollButtonsEnabled
        /// <summary>
		/// Prep and show scroll buttons
		/// </summary>
		protected override void VerifyScrollButtonsEnabled( )
		{
			if ( !this.ScrollButtonsVisible || !DropDownManager.IsDroppedDown( this ) )
				return;

			foreach ( UIElement element in this.CalendarDropDownUIElement.ChildElements )
			{
				if ( element is MonthScrollButtonUIElement )
				{
					MonthScrollButtonUIElement scrollButton = element as MonthScrollButtonUIElement;

					scrollButton.Enabled = this.CanScroll( (ScrollButton)scrollButton.GetContext( typeof( ScrollButton ) ) );
				}
			}
		}
		#endregion VerifyScrollButtonsEnabled
		#region Spin

		/// <summary>
		/// BeforeSpin handlers can cancel the spin. The new value goes through SetAppropriateValue,
		/// so it lands in whichever editor is active. In edit mode the stored value and
		/// ValueChanged are updated as well, so listeners see the spun date before the editor
		/// commits.
		/// </summary>
		internal void Spin( ScrollButton direction )
		{
			DateTime newDate = System.DateTime.Today;
			
			// Spin only if it's allowed
			if ( !this.CanSpin( direction, ref newDate ) )
				return;
			
			BeforeSpinEventArgs e = new BeforeSpinEventArgs( this.dateValue, newDate, direction );
			this.FireEvent( CalendarComboEventIds.BeforeSpin, e );

			if ( e.Cancel )
				return;

			this.SetAppropriateValue( newDate );
			if ( this.Editor.IsInEditMode )
			{
				this.dateValue = newDate;
				this.FireEvent( CalendarComboEventIds.ValueChanged, new EventArgs() );
			}

			// verify that the spin buttons are enabled
			this.VerifySpinButtonsEnabled( );
			
			this.FireEvent( CalendarComboEventIds.AfterSpin, new AfterSpinEventArgs(direction) );
		}

		internal bool CanSpin( ScrollButton direction )
		{
			DateTime newDate = System.DateTime.Today;
			return this.CanSpin( direction, ref newDate );
		}


		/// <summary>
		/// Works out the date a spin would move to, and reports whether a spin is possible at all.
		/// When not editing, only the boundary checks are done and newDate stays at today, so only
		/// the bool is meaningful there. When editing, newDate gets the stepped and clamped date.
		/// </summary>
		internal bool CanSpin( ScrollButton direction, ref DateTime newDate )
		{
			DateTime currentDate;

			// Even while entering edit mode, the editor value is not yet reliable, so the
			// control's own value is used.
			if ( !this.Editor.IsInEditMode || this.Editor.IsEnteringEditMode )
			{
				// A null value can always spin. A DBNull value falls through and is checked
				// against today's date.
				if (this.Value == null)
					return true;

				// the editor is not in edit mode so use our date value
				currentDate = System.DateTime.Today;
				if ( this.Value is System.DateTime )
					currentDate = (System.DateTime)this.Value;
				else if ( this.Value is string )
					currentDate = this.InternalParseDate( (string)this.Value, false );

				// if we're on the maxdate, and incrementing, refuse
				if ( currentDate >= this.CalendarInfo.MaxDate && direction == ScrollButton.Up )
					return false;
				// if we're on the mindate, and decrementing, refuse
				if ( currentDate <= this.CalendarInfo.MinDate && direction == ScrollButton.Down )
					return false;

				// else, we can do it
				return true;
			} // if not in edit mode
			
			// if we're here, we are in edit mode
			object val = this.Editor.Value;
			bool cellNothing = ( val == System.DBNull.Value || 
				val == null );

			// is the spin going up?
			bool spinUp = ( direction != ScrollButton.Down );

			UltraCalendarInfo calendarInfo = this.CalendarInfo;

			// With no value, spinning up starts at MinDate and spinning down starts at MaxDate, so
			// the first spin lands one step inside the range.
			DateTime baseTime = (cellNothing && spinUp ? calendarInfo.MinDate : ( cellNothing ? calendarInfo.MaxDate : (DateTime)this.Editor.Value ) );
			// All of the date times are meant to have no time component
			baseTime = baseTime.Date;

			// if baseTime is already at the very max, don't spin
			if ( baseTime >= calendarInfo.MaxDate && spinUp )
				return false;

			// too late
			if ( baseTime <= calendarInfo.MinDate && !spinUp )
				return false;

			int dif = spinUp ? 1 : -1;

			// get the date
			DateTime adjustedDate = baseTime;

			// AddDays, AddMonths and AddYears throw ArgumentOutOfRangeException past DateTime's
			// range, for example adding years near 9999. The catch puts the date at the matching
			// range bound instead. AddMonths keeps the last valid day, so January 31 plus one
			// month gives February 28 or 29.
			try 
			{
				// get amount to adjust for 
				switch ( this.SpinButtonIncrement ) {
					case SpinIncrementUnit.Weeks:
						// get week in units
						adjustedDate = baseTime.AddDays( dif * this.SpinButtonIncrementValue * 7 );
						break;
					case SpinIncrementUnit.Months:
						// get month in units
						adjustedDate = baseTime.AddMonths( dif * this.SpinButtonIncrementValue );
						break;
					case SpinIncrementUnit.Years:
						adjustedDate = baseTime.AddYears( dif * this.SpinButtonIncrementValue );
						break;
					case SpinIncrementUnit.Days:
					default:
						// get day in units
						adjustedDate = baseTime.AddDays( dif * this.SpinButtonIncrementValue );
						break;
				}
			} 
			catch 
			{
				if ( dif < 0 )
					adjustedDate = calendarInfo.MinDate;
				else
					adjustedDate = calendarInfo.MaxDate;
			}

			// Stepping past a bound clamps to that bound rather than refusing. For example, with
			// MaxDate on March 10, spinning one week from March 5 gives March 10.
			if ( adjustedDate > calendarInfo.MaxDate )
			{
				adjustedDate = calendarInfo.MaxDate;
			} 
			else if ( adjustedDate < calendarInfo.MinDate ) 
			{
				adjustedDate = calendarInfo.MinDate;
			}

			// assign the cell param
			newDate = adjustedDate;
			return true;

		}
		#endregion Spin
		#region InternalSetText
		/// <summary>
		/// Text is only pushed into the editor's text box while it is in edit mode. Outside edit
		/// mode the display element draws the value itself. The dirty flag is cleared because this
		/// text did not come from the user.
		/// </summary>
		private void InternalSetText( string newText )
		{
			isTextDirty = false;

			if ( this.Editor.IsInEditMode )
			{
				CalendarComboEditor ceditor = this.Editor as CalendarComboEditor;
				if ( ceditor != null )
					ceditor.TextBox.Text = newText;
			}
		}
		#endregion InternalSetText
		#region IsDateValid
		/// <summary>
		/// Central check for every value assignment. Empty input, meaning null, DBNull or an empty
		/// string, becomes DBNull only if AllowNull is set. Otherwise input is parsed and then
		/// checked against CalendarInfo.MinDate and MaxDate. On success the stored value changes
		/// and ValueChanged fires only when the date actually differs. On failure the reason is set
		/// and false is returned. A ValidationError event fires only if fireErrorIfInvalid is true.
		/// </summary>
		internal bool IsDateValid(object newValue, bool fireErrorIfInvalid, ref DateValidationError reason)
		{
			if (newValue == null || 
				newValue == System.DBNull.Value ||
				(newValue is string && ((string)newValue).Length == 0))
			{
				if (this.AllowNull)
				{
					if ( ! this.Editor.IsInEditMode )
						this.InternalSetText( this.nullDateLabel );
					
					// The empty case always fires ValueChanged, even when the value was already
					// DBNull.
					this.dateValue = System.DBNull.Value;
					this.FireEvent(CalendarComboEventIds.ValueChanged, new EventArgs());
					this.ControlUIElement.Invalidate( );
				}
				else
				{
					if (fireErrorIfInvalid)
						FireValidationError(newValue, DateValidationError.NullValueNotAllowed );
					reason = DateValidationError.NullValueNotAllowed;
					return false;
				}
			}
			else
			{
				DateTime date = System.DateTime.Today;
				// The first attempt parses the text as typed. If that fails, letters are removed
				// and the text is tried again, so text such as "12/5/2024 today" can still be
				// read.
				if (!ParseDate(newValue, ref date))
				{
					// If the above parsing failed, then filter out any letters from the string and try again.
					//
					char[] arr = newValue.ToString().ToCharArray( );
					StringBuilder sb = new StringBuilder( );
					foreach ( char c in arr )
						if ( !char.IsLetter( c ) )
							sb.Append( c );

					if ( ! this.ParseDate( sb.ToString( ), ref date ) )
					{
						if (fireErrorIfInvalid)
							FireValidationError(newValue, DateValidationError.UnableToParseValue );
						reason = DateValidationError.UnableToParseValue;
						return false;
					}
				}

				if ( date < this.CalendarInfo.MinDate )
				{
					if (fireErrorIfInvalid)
						FireValidationError(newValue, DateValidationError.BeforeMinDate );
					reason = DateValidationError.BeforeMinDate;
					return false;
				}

				if ( date > this.CalendarInfo.MaxDate )
				{
					if (fireErrorIfInvalid)
						FireValidationError(newValue, DateValidationError.AfterMaxDate );
					reason = DateValidationError.AfterMaxDate;
					return false;
				}

				// if the date value is not the same notify listeners
				bool changed = true;
				if ( this.dateValue is System.DateTime && (DateTime)this.dateValue == date )
					changed = false;

				if ( changed )
				{
					this.dateValue = date;
					this.FireEvent(CalendarComboEventIds.ValueChanged, new EventArgs());
				} 

				// Scrolls the open drop-down so the newly accepted date is in view.
				if ( DropDownManager.IsDroppedDown( this ) )
					this.InternalEnsureVisible( date );
			}

			return true;
		}
		#endregion IsDateValid
		#region InternalParseDate
		/// <summary>
		/// Tries Format exactly first, then a loose Parse, both with the resolved format info and
		/// with white space allowed. If both fail, it either throws a FormatException that wraps
		/// the second error, or returns today, depending on canThrowException.
		/// </summary>
		private DateTime InternalParseDate(string dateString, bool canThrowException)
		{
			try
			{
				return DateTime.ParseExact( dateString, this.Format, this.DateTimeFormatInfoResolved,
					System.Globalization.DateTimeStyles.AllowWhiteSpaces | System.Globalization.DateTimeStyles.AllowTrailingWhite );
			}
			catch ( System.Exception )
			{
				try
				{
					return DateTime.Parse( dateString, this.DateTimeFormatInfoResolved, DateTimeStyles.AllowWhiteSpaces | DateTimeStyles.AllowTrailingWhite );
				} 
				catch ( System.Exception e )
				{
					if ( canThrowException )
						throw new System.FormatException( SR.GetString("LE_Exception_28"), e );
					return DateTime.Today;
				}
			}
		}
		#endregion InternalParseDate
		#region UpdateComboTextFromValue
		/// <summary>
		/// Shows the stored value as text. A null value shows NullDateLabel. A date tries the
		/// Format property with DateTimeFormatInfo first, then each one alone, then the standard
		/// "d" pattern, so a bad format string or format info still produces some text.
		/// </summary>
		private void UpdateComboTextFromValue()
		{
			object val = this.dateValue;
			if ( val == null || val == System.DBNull.Value )
			{
				this.InternalSetText( this.nullDateLabel );
			}
			else
			{
				// verify that we have a proper date
				try
				{
					DateTime date = (DateTime)val;					

					try
					{
						this.InternalSetText( date.ToString( this.format, this.DateTimeFormatInfo ) );
					}
					catch ( System.Exception ) // futureproof for exceptions in the ToString that differ in culture
					{
						// if we get an exception - the date may be formatted in a weird way - just try to parse nicely
						try
						{
							this.InternalSetText( date.ToString( this.DateTimeFormatInfo ) );
						}
						catch ( System.Exception ) // futureproof for exceptions in the ToString that differ in culture
						{
							// if we get an exception - string format may have an error
							try
							{
								this.InternalSetText( date.ToString( this.format ) );
							}
							catch ( System.Exception )
							{
								this.InternalSetText( date.ToString( "d" ) );
							}
						}
					}
				} // try
				catch (System.Exception)
				{
					// just ignore exceptions here as they may get called during critical
					// design time processing
				} // catch
			} // else
			
			this.ControlUIElement.Invalidate( );
		}
		#endregion UpdateComboTextFromValue
		#region ForwardMessage

		internal enum ForwardableMessages : int 
		{
			KeyDown,
			KeyPress,
			KeyUp,
			Click,
			DoubleClick,
			TextChanged,
			MouseDown,
			MouseMove,
			MouseUp,
			MouseHover,
			MouseWheel
		}

		internal void ForwardMessage( ForwardableMessages message, EventArgs e )
		{
			switch ( message ) 
			{
				case ForwardableMessages.KeyDown:
					this.OnKeyDown( e as KeyEventArgs );
					break;
				case ForwardableMessages.KeyPress:
					this.OnKeyPress( e as KeyPressEventArgs );
					break;
				case ForwardableMessages.KeyUp:
					this.OnKeyUp( e as KeyEventArgs );
					break;
				case ForwardableMessages.Click:
					this.OnClick( e );
					break;
				case ForwardableMessages.DoubleClick:
					this.OnDoubleClick( e );
					break;
				case ForwardableMessages.TextChanged:
					this.FireEvent( CalendarComboEventIds.TextChanged, e );
					break;
				case ForwardableMessages.MouseDown:
					this.OnMouseDown( e as MouseEventArgs );
					break;
				case ForwardableMessages.MouseMove:
					this.OnMouseMove( e as MouseEventArgs );
					break;
				case ForwardableMessages.MouseUp:
					this.OnMouseUp( e as MouseEventArgs );
					break;
				case ForwardableMessages.MouseHover:
					this.OnMouseHover( e );
					break;
				case ForwardableMessages.MouseWheel:
					this.OnMouseWheel( e as MouseEventArgs );
					break;
			} // switch
		}
		#endregion ForwardMessage
		#region IsDateButtonEnabled

		/// <summary>
		/// A button is enabled only if it is visible and its target date can be selected under the
		/// CalendarInfo rules. ActivateDay buttons are always enabled because they only move the
		/// active day. A null-date button follows AllowNull.
		/// </summary>
		internal bool IsDateButtonEnabled(DateButton db)
		{
			if ( null == db )
				return false;

			if ( !db.Visible )
				return false;

			switch ( db.Type )
			{
				case DateButtonType.ActiveDay:
					if ( DateButtonAction.ActivateDay == db.Action )
						return true;

					return this.CalendarInfo.IsDateSelectable( this.CalendarInfo.ActiveDay.Date );

				case DateButtonType.MaxDate:
					if ( DateButtonAction.ActivateDay == db.Action )
						return true;

					return this.CalendarInfo.IsDateSelectable( this.CalendarInfo.MaxDate );

				case DateButtonType.MinDate:
					if ( DateButtonAction.ActivateDay == db.Action )
						return true;

					return this.CalendarInfo.IsDateSelectable( this.CalendarInfo.MinDate );

				case DateButtonType.NullDate:
					return this.AllowNull;

				case DateButtonType.Today:
					return this.CalendarInfo.IsDateSelectable( System.DateTime.Today );

			}

			// if we're here, then it's a custom button...
			// IsDateSelectable will take the rules of the calendarinfo into account
			return this.CalendarInfo.IsDateSelectable( db.Date );
		}

		#endregion IsDateButtonEnabled
		#region CalendarControlUIElement

		/// <summary>
		/// Returns the main uielement to associate this control to when drawing
		/// </summary>
		/// <returns>The UIElement that represents the calendar control</returns>
		protected internal override ControlUIElementBase CalendarControlUIElement()
		{
			return this.CalendarDropDownUIElement;
		}



		#endregion CalendarControlUIElement
        #region ResolveCalendarAppearance

        /// <summary>
        /// Resolves the appearance of the drop-down calendar.
        /// </summary>
        /// <param name="appearance">The appearance data to fill in.</param>
        /// <param name="requestedProps">The requested appearance properties.</param>
        protected internal override void ResolveCalendarAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			// The drop-down appearance comes first, then the control's appearance. Fonts that are
			// still unset come from the control's Font, and font flags are then removed so callers
			// do not resolve them again.
			if (this.HasDropDownAppearance)
			{
				this.DropDownAppearance.MergeData(ref appearance, ref requestedProps);

				if (requestedProps == Infragistics.Win.AppearancePropFlags.None)
					return;
			}

			// do default resolving
			this.ResolveAppearance(ref appearance, ref requestedProps);

			// make sure the default props are set
			//
			if ( !appearance.HasPropertyBeenSet( AppearancePropFlags.FontSizeDelta ) &&
				0 != (requestedProps & AppearancePropFlags.FontSizeDelta ) )
			{
				appearance.FontData.SizeInPoints = this.Font.SizeInPoints;
				requestedProps &= ~AppearancePropFlags.FontSizeDelta;
			}
			if ( !appearance.HasPropertyBeenSet( AppearancePropFlags.FontName ) &&
				0 != (requestedProps & AppearancePropFlags.FontName) )
			{
				appearance.FontData.Name = this.Font.Name;
				requestedProps &= ~AppearancePropFlags.FontName;
			}

			// remove the font props
			requestedProps &= ~AppearancePropFlags.FontData;
		}

        #endregion ResolveCalendarAppearance

        #region ToggleDroppedDown

        /// <summary>
        /// Opens the drop-down when closed and closes it when open.
        /// </summary>
        internal void ToggleDropDown()
		{
			if ( DropDownManager.IsDroppedDown( this ) )
				this.CloseUp( );
			else
				this.DropDown( );
		}
        #endregion ToggleDroppedDown

        #region RequiredDropDownSize
        internal Size RequiredDropDownSize
		{
			get
			{
				return this.MonthSizeInfo.SizeToShowAllMonths;
			}
		}
		#endregion RequiredDropDownSize
		#region DisplayButtonToolTip

		internal void DisplayButtonToolTip( DateButton db )
		{
			if ( null == db )
				return;

			this.ToolTip.SetToolTip( this.CalendarDropDownControl, db.ToolTip );
		}


		#endregion DisplayButtonToolTip
		#region HideButtonToolTip

		internal void HideButtonToolTip( )
		{
			this.ToolTip.RemoveAll();
		}
	
		#endregion HideButtonToolTip
		#region CalendarComboMonthSizeInfo

		internal UltraCalendarCombo.ComboMetricsClass ComboMonthSizeInfo
		{
			get
			{
				return this.MonthSizeInfo as UltraCalendarCombo.ComboMetricsClass;
			}
		}


		#endregion CalendarComboMonthSizeInfo
		#region HandleDateButtonAction
		/// <summary>
		/// Applies a date button. The active day moves to the target date, or to today for a
		/// null-date button. The selection is then updated according to the action. With
		/// AutoCloseUp on and any action other than ActivateDay, the value is set and the drop-down
		/// closes.
		/// </summary>
		internal void HandleDateButtonAction(DateButton db)
		{
			if ( null == db || !this.IsDateButtonEnabled( db ) )
				return;

			System.DateTime date = System.DateTime.Today;
			bool nullButton = false;

			switch ( db.Type )
			{
				case DateButtonType.ActiveDay:
					date = this.CalendarInfo.ActiveDay.Date;
					break;

				case DateButtonType.Custom:
					date = db.Date;
					break;

				case DateButtonType.MaxDate:
					date = this.CalendarInfo.MaxDate;
					break;

				case DateButtonType.MinDate:
					date = this.CalendarInfo.MinDate;
					break;

				case DateButtonType.NullDate:
					nullButton = true;
					break;

				case DateButtonType.Today:
					date = System.DateTime.Today;
					break;
			}// switch

			// if it's a null set, set the appropriate date
			if ( nullButton )
			{
				this.CalendarInfo.ActiveDay = this.CalendarInfo.GetDay( System.DateTime.Today, true );
				switch ( db.Action )
				{
                    case DateButtonAction.ActivateDay:
                        break;
                    case DateButtonAction.AddToSelection:
                        break;
                    case DateButtonAction.SelectDay:
						this.CalendarInfo.SelectedDateRanges.Clear( );
                        break;
				}
			}
			else
			{
				this.CalendarInfo.ActiveDay = this.CalendarInfo.GetDay( date, true );
				switch ( db.Action )
				{
					case DateButtonAction.AddToSelection:
						this.CalendarInfo.SelectedDateRanges.Add( date );
						break;
					case DateButtonAction.SelectDay:
						bool selectionChanged = false;
						// Replaces the selection with exactly this one day.
						this.CalendarInfo.SelectedDateRanges.ApplySelectionChange( null, date, date, true, true, ref selectionChanged );
						break;
				} // switch
			}// else

			if ( this.AutoCloseUp && db.Action != DateButtonAction.ActivateDay )
			{
				object newVal = date;
				if ( nullButton )
					newVal = System.DBNull.Value;
				this.SetAppropriateValue( newVal );
				this.CloseUp( );
			}
		}

		#endregion HandleDateButtonAction
		#region ValidateAndExitEditMode
		internal void ValidateAndExitEditMode( )
		{
			if ( this.Editor.IsInEditMode )
			{
				DateValidationError reason = DateValidationError.NullValueNotAllowed;
				this.IsDateValid( this.Editor.CurrentEditText, true, ref reason );
				// true because this is called from kill focus
				this.Editor.ExitEditMode( true, true );
			}
		}
		#endregion ValidateAndExitEditMode
		#region InitializeFontOverride

		/// <summary>
		/// Initializes the font of the appearance used by the editor element.
		/// </summary>
		/// <param name="appearance">The appearance data to initialize.</param>
		protected internal override void InitializeFontOverride( ref AppearanceData appearance )
		{
			// The font name and size come from the first source that sets them: the drop-down
			// appearance, then the control appearance. The control's Font is used only if the
			// passed appearance already had a font property set.
			AppearancePropFlags props = AppearancePropFlags.FontName | AppearancePropFlags.FontSizeDelta;
			bool hasFontName = appearance.HasPropertyBeenSet( AppearancePropFlags.FontName );
			bool hasFontSizeDelta = appearance.HasPropertyBeenSet( AppearancePropFlags.FontSizeDelta );

			#region Get font from drop down appearance

			// Get the font from the drop-down appearance if the drop-down appearance
			// has set the font prop.
			//
			if ( this.HasDropDownAppearance && this.DropDownAppearance.HasFontData )
			{
				if ( 0 != ( props & AppearancePropFlags.FontName ) 
					&& this.DropDownAppearance.HasPropertyBeenSet( AppearancePropFlags.FontName ) )
				{
					props &= ~AppearancePropFlags.FontName;
					appearance.FontData.Name = this.DropDownAppearance.FontData.Name;
				}

				if ( 0 != ( props & AppearancePropFlags.FontSizeDelta )
					&& this.DropDownAppearance.HasPropertyBeenSet( AppearancePropFlags.FontSizeDelta ) )
				{
					props &= ~AppearancePropFlags.FontSizeDelta;
					appearance.FontData.SizeInPoints = this.DropDownAppearance.FontData.SizeInPoints;
				}
			}

			#endregion // Get font from drop down appearance

			#region Get font from the appearance of the calendar combo

			if ( AppearancePropFlags.None != props 
				&& this.HasAppearance && this.Appearance.HasFontData )
			{
				if ( 0 != ( props & AppearancePropFlags.FontName ) 
					&& this.Appearance.HasPropertyBeenSet( AppearancePropFlags.FontName ) )
				{
					props &= ~AppearancePropFlags.FontName;
					appearance.FontData.Name = this.Appearance.FontData.Name;
				}

				if ( 0 != ( props & AppearancePropFlags.FontSizeDelta )
					&& this.Appearance.HasPropertyBeenSet( AppearancePropFlags.FontSizeDelta ) )
				{
					props &= ~AppearancePropFlags.FontSizeDelta;
					appearance.FontData.SizeInPoints = this.Appearance.FontData.SizeInPoints;
				}
			}
			
			#endregion // Get font from the appearance of the calendar combo

			// Only fall back to the font of the control if a font related prop was
			// set on the 'appearance' object passed in.
			//
			if ( !hasFontName && !hasFontSizeDelta )
				return;

			#region Use font of the control itself

			if ( AppearancePropFlags.None != props )
			{
				if ( 0 != ( props & AppearancePropFlags.FontName ) )
				{
					props &= ~AppearancePropFlags.FontName;
					appearance.FontData.Name = this.Font.Name;
				}

				if ( 0 != ( props & AppearancePropFlags.FontSizeDelta ) )
				{
					props &= ~AppearancePropFlags.FontSizeDelta;
					appearance.FontData.SizeInPoints = this.Font.SizeInPoints;
				}

			}

			#endregion // Use font of the control itself
		}

		#endregion // InitializeFontOverride

		#region RaiseTextChangedEvent

		internal void RaiseTextChangedEvent( )
		{
			this.OnTextChanged( new EventArgs( ) );
		}

		#endregion // RaiseTextChangedEvent
		#region SetAppropriateValue
		/// <summary>
		/// Routes a new value to whichever editor is active. The primary editor takes precedence,
		/// then the embeddable copy, and only when neither is editing does the Value property get
		/// set directly.
		/// </summary>
		internal void SetAppropriateValue(object newVal)
		{
			if (this.Editor.IsInEditMode)
				this.Editor.Value = newVal;
			else if (this.EditorCopy.IsInEditMode)
				this.EditorCopy.Value = newVal;
			else
				this.Value = newVal;
		}
        #endregion SetAppropriateValue

 		#region IsInputKey

		/// <summary>
		/// Called to determine it a particular key should be handled by
		/// the control or allowed to propagate.
		/// </summary>
		/// <param name="keyData">Information on the key to be checked</param>
		/// <returns>True if the key should be handled by the control or false otherwise</returns>
		protected override bool  IsInputKey(Keys keyData)
		{
			// If no child control has focus return false directly rather than
			// checking the keyActionMappings collection.
			//
			if (!ContainsFocus)
				return false;
			// The key must be mapped for the current state, so the same key can be input in one
			// state and not in another.
			if (this.KeyActionMappings.IsKeyMapped(keyData, (long)this.CurrentState) )
				return true;
            
			return base.IsInputKey(keyData);
		}

		internal bool InternalIsInputKey( Keys keyData )
		{
			return this.IsInputKey( keyData );
		}


		#endregion // IsInputKey

		#region Parsing Additions

		#region ExactDateFormats

		/// <summary>
		/// Returns the exact date formats used when parsing.
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Never )]
		public string[] ExactDateFormats
		{
		    get
		    {
		        return this.exactDateFormats;
		    }
		}

		/// <summary>
		/// Sets the exact date formats used when parsing.
		/// </summary>
		/// <param name="formats">The formats to use.</param>
		public void SetExactDateFormats( string[] formats )
		{
			this.exactDateFormats = formats;
		}

		/// <summary>
		/// Appends formats to the exact date formats used when parsing.
		/// </summary>
		/// <param name="formats">The formats to append.</param>
		public void AppendExactDateFormats( string[] formats )
		{
            // The first call stores the passed array itself. Later calls copy the existing and new
            // formats into a new array.
            if (this.exactDateFormats == null)
            {
                this.exactDateFormats = formats;
                return;
            }

			ArrayList arr = new ArrayList();
			foreach ( string format in this.exactDateFormats )
				arr.Add( format );
			foreach ( string format in formats )
				arr.Add( format );

			this.exactDateFormats = (string[])arr.ToArray( typeof( string ) );
		}

		#endregion // ExactDateFormats
	
		#region DateParseExactWasSuccessful

		/// <summary>
		/// Indicates whether the exact parsing of the date was successful.
		/// </summary>
		public bool DateParseExactWasSuccessful
		{
			get
			{
				return this.dateParseExactWasSuccessful;
			}
			set
			{
				this.dateParseExactWasSuccessful = value;
			}
		}

		#endregion // DateParseExactWasSuccessful
		#region RawText

		/// <summary>
		/// The raw text entered by the user.
		/// </summary>
		public string RawText
		{
			get
			{
				return this.rawText;
			}
			set
			{
				this.rawText = value;
			}
		}

		#endregion // RawText
		#region MaxDateTimeAllowed

		/// <summary>
		/// The maximum date that may be entered.
		/// </summary>
		public DateTime MaxDateTimeAllowed
		{
			get
			{
				return this.maxDateAllowed;
			}
			set
			{
				// The maximum cannot go past 9999-12-31, and a later value is clamped to it.
				if ( value.CompareTo( this.absoluteMaxAllowed ) > 0 )
				{
					value = this.absoluteMaxAllowed;
				}

				this.maxDateAllowed = value;
			}
		}

		#endregion // MaxDateTimeAllowed
		#region DateFormatIsMonthFirst

		/// <summary>
		/// Compares where the first "M" and the first "d" appear in the current culture's short
		/// date pattern. This uses CurrentCulture and never the DateTimeFormatInfo property, so the
		/// no-symbol parsing always follows the thread culture. If a pattern had no "M", IndexOf
		/// would return -1 and this would report month first.
		/// </summary>
		private bool DateFormatIsMonthFirst
		{
			get
			{
				string format = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
				return (format.IndexOf( "M" ) < format.IndexOf( "d" ));
			}
		}

		#endregion // DateFormatIsMonthFirst

		#endregion // Parsing Additions

		#endregion Public/Protected Properties	

		#region Internal Properties
        #region UseCalendarBorderStyle

        /// <summary>
        /// Indicates that the calendar border style is used.
        /// </summary>
        internal protected override bool UseCalendarBorderStyle
		{
			get
			{
				return true;
			}
		}
        #endregion UseCalendarBorderStyle
		#region AllowWeekSelectionDefault

		/// <summary>
		/// Returns the default value of the AllowWeekSelection property.
		/// </summary>
		protected override bool AllowWeekSelectionDefault
		{
			get
			{
				return false;
			}
		}

		#endregion // AllowWeekSelectionDefault

		#region AllowMonthSelectionDefault

		/// <summary>
		/// Returns the default value of the AllowMonthSelection property.
		/// </summary>
		protected override bool AllowMonthSelectionDefault
		{
			get
			{
				return false;
			}
		}

		#endregion // AllowMonthSelectionDefault

		#region CalendarCloseUpHandler

		private EventHandler CalendarCloseUpHandler
		{
			get
			{
				if ( null == this.calendarCloseUpHandler )
					this.calendarCloseUpHandler = new EventHandler( this.OnCalendarCloseUp );

				return this.calendarCloseUpHandler;
			}
		}
		#endregion CalendarCloseUpHandler
		#region CalendarDropDownUIElement

		private UltraCalendarDropDownControl CalendarDropDownControl
		{
			get
			{
				if ( this.calendarDropDownControl == null )
					this.calendarDropDownControl = new UltraCalendarDropDownControl( this );

				return this.calendarDropDownControl;
			}
		}

		// only the top-level calendar element is returned
		internal Infragistics.Win.UltraWinSchedule.CalendarCombo.UltraCalendarDropDownUIElement CalendarDropDownUIElement
		{
			get 
			{
				if ( this.calendarDropDownUIElement == null )
					this.calendarDropDownUIElement = new UltraCalendarDropDownUIElement( this.CalendarDropDownControl, this );

				return calendarDropDownUIElement; 
			}
		}
		#endregion CalendarDropDownUIElement

		#region EditorValueChangedEventHandler

		/// <summary>
		/// Used as the EventHandler for the editor's ValueChanged event.
		/// </summary>
		protected EventHandler EditorValueChangedEventHandler
		{
			get
			{
				if ( null == this.editorValueChangedEventHandler )
					this.editorValueChangedEventHandler = new EventHandler( this.OnEditorValueChanged );
				return this.editorValueChangedEventHandler;
			}
		}

		private void OnEditorValueChanged( object sender, EventArgs args )
		{
			bool valid = this.Editor.IsValid;
		}

		#endregion // EditorValueChangedEventHandler

        #region ContextMenu

        /// <summary>
        /// Determines the context menu to use. If this is set to null, the user 
        /// is shown the standard context menu after closing up the drop-down.
        /// </summary>
        public override System.Windows.Forms.ContextMenu ContextMenu
        {
            get { return base.ContextMenu; }
            set
            {
                base.ContextMenu = value;
                
                // Set the context menu on the editor text box as well.
                // 
				Infragistics.Win.EditorWithText editor = this.Editor as EditorWithText;
                editor.TextBox.ContextMenu = value;
            }
        }

        #endregion // ContextMenu

        #region EventManager

        /// <summary>
		/// Member responsible for managing events notifications and determining if particular event notifications are enabled/disabled
		/// </summary>
		[ Browsable(false) ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public Infragistics.Win.UltraWinSchedule.CalendarCombo.CalendarComboEventManager EventManager
		{
			get 
			{
				if ( null == this.eventManager )
					this.eventManager = new CalendarComboEventManager(this);

				return this.eventManager;
			}
		}
        #endregion EventManager

        #region AllowNull

        /// <summary>
		/// Indicates whether the editor allows a user to enter null values.
		/// </summary>
		[ LocalizedDescription("LD_UltraCalendarCombo_P_AllowNull")]
		[ LocalizedCategory("LC_Behavior")]
		public bool AllowNull
		{
			get
			{
				return this.allowNull;
			}
			set
			{
				if ( value != this.allowNull )
				{
					// Throw an exception if someone tries to turn it off
					// when we are currently on a null value
					//
					if ( value == false && this.Value == DBNull.Value )
					{
						throw new System.InvalidOperationException( Shared.SR.GetString("LE_InvalidOperationException_29"));	
					}
					
					this.allowNull = value;
					this.NotifyPropChange( PropertyIds.AllowNull );
				}
			}
		}

        /// <summary>
        /// Returns a flag indicating if the Allow Null property needs serialization
        /// </summary>
        protected bool ShouldSerializeAllowNull()
        {
            return !(this.allowNull == allowNullDefault);
        }

        /// <summary>
        /// Resets the Allow Null property
        /// </summary>
		[ EditorBrowsable(EditorBrowsableState.Advanced) ]
        public void ResetAllowNull()
        {
            this.AllowNull = allowNullDefault;
        }

		#endregion AllowNull
		#region AutoCloseUp

		/// <summary>
		/// Specifies if the drop down should close automatically after selection has changed.
		/// </summary>
		[ LocalizedDescription("LD_UltraCalendarCombo_P_AutoCloseUp")]
		[ LocalizedCategory("LC_Behavior")]
		public bool AutoCloseUp
		{
			get
			{
				return this.autoCloseUp;
			}
			set
			{
				if ( value != this.autoCloseUp )
				{
					this.autoCloseUp = value;
					this.NotifyPropChange( PropertyIds.AutoCloseUp );
				}
			}
		}

        /// <summary>
        /// Returns a flag indicating if the Auto CloseUp property needs serialization
        /// </summary>
        protected bool ShouldSerializeAutoCloseUp()
        {
            return !(this.autoCloseUp == autoCloseUpDefault);
        }

        /// <summary>
        /// Resets the Auto CloseUp property
        /// </summary>
		[ EditorBrowsable(EditorBrowsableState.Advanced) ]
        public void ResetAutoCloseUp()
        {
            this.AutoCloseUp = autoCloseUpDefault;
        }

        #endregion AutoCloseUp
        #region AutoSelect
        /// <summary>
        /// Determines whether automatic selection is enabled.
        /// </summary>
        [ LocalizedDescription("LD_UltraCalendarCombo_P_AutoSelect")]
        [ LocalizedCategory("LC_Behavior")]
        public bool AutoSelect
		{
			get
			{
				return this.autoSelect;
			}
			set
			{
				if ( value != this.autoSelect )
				{
					this.autoSelect = value;
					this.NotifyPropChange( PropertyIds.AutoSelect );
				}
			}
		}

        /// <summary>
        /// Returns a flag indicating if the Auto Select property needs serialization
        /// </summary>
        protected bool ShouldSerializeAutoSelect()
        {
            return !(this.autoSelect == autoSelectDefault);
        }

        /// <summary>
        /// Resets the Auto Select property
        /// </summary>
		[ EditorBrowsable(EditorBrowsableState.Advanced) ]
        public void ResetAutoSelect()
        {
            this.AutoSelect = autoSelectDefault;
        }

		#endregion AutoSelect
		#region AutoSelectionUpdate

		/// <summary>
		/// Controls whether or not the Value is updated every time the selection changes.
		/// </summary>
		[ LocalizedDescription("LD_UltraCalendarCombo_P_AutoSelectionUpdate")]
		[ LocalizedCategory("LC_Behavior")]
		public bool AutoSelectionUpdate
		{
			get
			{
				return this.autoSelectionUpdate;
			}
			set
			{
				if ( value != this.autoSelectionUpdate )
				{
					this.autoSelectionUpdate = value;
					this.NotifyPropChange( PropertyIds.AutoSelectionUpdate );
				}
			}
		}

        /// <summary>
        /// Resets the Auto Select Update property
        /// </summary>
		[ EditorBrowsable(EditorBrowsableState.Advanced) ]
        public void ResetAutoSelectionUpdate()
        {
            this.AutoSelectionUpdate = autoSelectionUpdateDefault;
        }

		#endregion AutoSelectionUpdate
		#region AutoSize

		/// <summary>
		/// Specifies automatic sizing for the control.
		/// </summary>
		[ LocalizedDescription("LD_UltraCalendarCombo_P_AutoSize")]
		[ LocalizedCategory("LC_Behavior")]
		public bool AutoSize
		{
			get
			{
				return this.autoSize;
			}
			set
			{
				if ( value != this.autoSize )
				{
					// store the value so we can use it for when autosizing
					// is turned off AND for when the font is changed
					this.autoSize = value;
					// The current height is saved before the auto height is applied, so turning
					// AutoSize off restores it.
					if ( value ) 
					{
						this.SetStyle(ControlStyles.FixedHeight, true);

						// save what the height would be if we are not autosizing
						this.NonAutoSizeHeight = base.Height;
						// and now set the autosize height
						base.Height = this.CalculateAutoSizeHeight( );
					} else {
						this.SetStyle(ControlStyles.FixedHeight, false);

						// when turning autosize off, set the height to the last height
						// specified
						base.Height = this.NonAutoSizeHeight;
					}
					this.NotifyPropChange( PropertyIds.AutoSize );
				}

			}
		}

        /// <summary>
        /// Returns a flag indicating if the Auto Size property needs serialization
        /// </summary>
        protected bool ShouldSerializeAutoSize()
        {
            return !(this.autoSize == autoSizeDefault);
        }

        /// <summary>
        /// Resets the Auto Size property
        /// </summary>
		[ EditorBrowsable(EditorBrowsableState.Advanced) ]
        public void ResetAutoSize()
        {
            this.AutoSize = autoSizeDefault;
        }

		#endregion AutoSize
		#region Appearance

		/// <summary>
		/// For setting the appearance using properties
		/// </summary>
		[ LocalizedDescription("LD_UltraCalendarCombo_P_Appearance")]
		[ LocalizedCategory("LC_Appearance")]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		public AppearanceBase Appearance
		{
			get
			{
				if (this.appearance == null)
				{
					this.appearance = new AppearanceHolder();
					this.appearance.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.appearance.Collection = this.Appearances;
				return this.appearance.Appearance;
			}
			set
			{
				if (this.appearance == null || !this.appearance.HasAppearance || value != this.appearance.Appearance)
				{
					if (this.appearance == null)
					{
						this.appearance = new AppearanceHolder();
						this.appearance.SubObjectPropChanged += this.SubObjectPropChangeHandler;
					}

					this.appearance.Collection = this.Appearances;
					this.appearance.Appearance = value;
					this.MetricsChanged( );
					this.AdjustSizeIfPossible( );
					this.ControlUIElement.Invalidate( );
					this.NotifyPropChange( PropertyIds.Appearance );
				}
			}
		}

        /// <summary>
        /// Indicates if the appearance object has been created
        /// </summary>
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ Browsable( false ) ]
		public bool HasAppearance
        {
            get { return this.appearance != null && this.appearance.HasAppearance; }
        }

        /// <summary>
        /// Returns a flag indicating if the Appearance property needs serialization
        /// </summary>
        /// <returns>True if the Appearance property needs serialization, false otherwise</returns>
        protected bool ShouldSerializeAppearance()
        {
            return this.HasAppearance && this.appearance.ShouldSerialize();
        }

        /// <summary>
        /// Resets the Appearance property
        /// </summary>
		[ EditorBrowsable(EditorBrowsableState.Advanced) ]
        public void ResetAppearance()
        {
            if (this.HasAppearance)
            {
                this.appearance.Reset();
                this.MetricsChanged( );
                this.AdjustSizeIfPossible( );
                this.ControlUIElement.Invalidate( );

				// no need to notify propchange since it happens inside the appearance holder's Reset method
            }
        }

		#endregion Appearance
        #region BorderStyle

		/// <summary>
		/// For getting and setting the border style
		/// </summary>
		[ LocalizedDescription("LD_UltraCalendarCombo_P_BorderStyle")]
		[ LocalizedCategory("LC_Appearance")]
		public UIElementBorderStyle BorderStyle
		{
			get
			{
				return this.borderStyle;
			}
			set
			{
				if (this.borderStyle != value)
				{
					// Values outside the enumeration are rejected.
					if (!Enum.IsDefined(typeof(UIElementBorderStyle), value))
						throw new ArgumentException();

					this.borderStyle = value;
					this.MetricsChanged( );

					if ( this.AutoSize )
						this.Height = this.CalculateAutoSizeHeight( );

					this.ControlUIElement.DirtyChildElements( true );
					this.NotifyPropChange( PropertyIds.BorderStyle );
				}
			}
		}

        /// <summary>
        /// Returns a flag indicating if the Border Style property needs serialization
        /// </summary>
        /// <returns>True if the Border Style property needs serialization, false otherwise</returns>
        protected bool ShouldSerializeBorderStyle()
        {
            return this.borderStyle != UIElementBorderStyle.Default;
        }

        /// <summary>
        /// Resets the Border Style property
        /// </summary>
		[ EditorBrowsable(EditorBrowsableState.Advanced) ]
        public void ResetBorderStyle()
        {
            this.BorderStyle = UIElementBorderStyle.Default;
        }

		/// <summary>
		/// Returns the resolved border style
		/// </summary>
		[ EditorBrowsable(EditorBrowsableState.Advanced)]
		[ Browsable( false ) ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ LocalizedDescription("LD_UltraCalendarCombo_P_BorderStyleResolved")]
		public UIElementBorderStyle BorderStyleResolved
		{
			get
			{
				// When themes are active, an Inset or Default border style draws as Solid.
				if ( this.SupportThemes )
				{
					// If the app is themed, then return the themed border style.
					//
					if (  XPThemes.IsThemeActive && XPThemes.IsAppThemed && XPThemes.IsThemeActive && XPThemes.AppControlsThemeThemed )
						if ( this.borderStyle == UIElementBorderStyle.Inset || this.borderStyle == UIElementBorderStyle.Default )
							return UIElementBorderStyle.Solid;
				}

				// Default resolves to Inset for the control and to Raised for the drop-down.
				if ( this.borderStyle == UIElementBorderStyle.Default )
					return UIElementBorderStyle.Inset;
				else return this.borderStyle;
			}
		}

		#endregion BorderStyle
		#region BorderStyleDropDown
        
		/// <summary>
		/// For getting and setting the border style of the drop down
		/// </summary>
		[ LocalizedDescription("LD_UltraCalendarCombo_P_BorderStyleDropDown")]
		[ LocalizedCategory("LC_Appearance")]
		public UIElementBorderStyle BorderStyleDropDown
		{
			get
			{
				return this.borderStyleDropDown;
			}
			set
			{
				if (this.borderStyleDropDown != value)
				{
					if (!Enum.IsDefined(typeof(UIElementBorderStyle), value))
						throw new ArgumentException();

					this.borderStyleDropDown = value;
					this.MetricsChanged( );

					this.CalendarDropDownControl.Size = this.RequiredDropDownSize;
					this.NotifyPropChange( PropertyIds.BorderStyleDropDown );
				}
			}
		}

		/// <summary>
		/// Indicates if the BorderStyleDropDown property should be serialized
		/// </summary>
		/// <returns>True if the property should be serialized, false otherwise</returns>
		protected bool ShouldSerializeBorderStyleDropDown()
		{
			return this.borderStyleDropDown != UIElementBorderStyle.Default;
		}

        /// <summary>
        /// Resets the Border Style Drop Down property
        /// </summary>
		[ EditorBrowsable(EditorBrowsableState.Advanced) ]
        public void ResetBorderStyleDropDown()
        {
            this.BorderStyleDropDown = UIElementBorderStyle.Default;
        }

		/// <summary>
		/// Returns the resolved border style of the drop down
		/// </summary>
		[ EditorBrowsable(EditorBrowsableState.Advanced)]
		[ Browsable( false ) ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ LocalizedDescription("LD_UltraCalendarCombo_P_BorderStyleDropDownResolved")]
		public UIElementBorderStyle BorderStyleDropDownResolved
		{
			get
			{
				if ( this.borderStyleDropDown == UIElementBorderStyle.Default )
					return borderStyleDropDownDefault;

				return this.borderStyleDropDown;
			}
		}
        #endregion BorderStyleDropDown
		#region DateButtonAppearance
        
		/// <summary>
		/// For setting the date buttons appearance using a property based interface
		/// </summary>
		[ LocalizedDescription("LD_UltraCalendarCombo_P_DateButtonAppearance")]
		[ LocalizedCategory("LC_Appearance")]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		public AppearanceBase DateButtonAppearance
		{
			get
			{
				if (this.dateButtonAppearance == null)
				{
					this.dateButtonAppearance = new AppearanceHolder();
					this.dateButtonAppearance.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.dateButtonAppearance.Collection = this.Appearances;
				return this.dateButtonAppearance.Appearance;
			}
			set
			{
				if (this.dateButtonAppearance == null || !this.dateButtonAppearance.HasAppearance || value != this.dateButtonAppearance.Appearance)
				{
					if (this.dateButtonAppearance == null)
					{
						this.dateButtonAppearance = new AppearanceHolder();
						this.dateButtonAppearance.SubObjectPropChanged += this.SubObjectPropChangeHandler;
					}

					this.dateButtonAppearance.Collection = this.Appearances;
					this.dateButtonAppearance.Appearance = value;

					if ( DropDownManager.IsDroppedDown( this ) )
						this.CalendarDropDownUIElement.Invalidate( );

					this.NotifyPropChange( PropertyIds.DateButtonAppearance );
				}
			}
		}

        /// <summary>
        /// Indicates if the date button appearance object has been created
        /// </summary>
		[ Browsable( false ) ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool HasDateButtonAppearance
        {
            get { return this.dateButtonAppearance != null && this.dateButtonAppearance.HasAppearance; }
        }

        /// <summary>
        /// Returns a flag indicating if the Date Button Appearance property needs serialization
        /// </summary>
        /// <returns>True if the Date Button Appearance property needs serialization, false otherwise</returns>
        protected bool ShouldSerializeDateButtonAppearance()
        {
            return this.HasDateButtonAppearance && this.dateButtonAppearance.ShouldSerialize();
        }
        
        /// <summary>
        /// Resets the Date Button Appearance property
        /// </summary>
		[ EditorBrowsable(EditorBrowsableState.Advanced) ]
        public void ResetDateButtonAppearance()
        {
            if (this.HasDateButtonAppearance)
            {
                this.dateButtonAppearance.Reset();

				if ( DropDownManager.IsDroppedDown( this ) )
					this.CalendarDropDownUIElement.Invalidate( );

				// no need to notify propchange since it happens inside the appearance holder's Reset method
			   }
        }
        #endregion DateButtonAppearance
		#region DateButtonAreaAppearance
		
		/// <summary>
		/// For setting the date button area appearance using properties
		/// </summary>
		[ LocalizedCategory("LC_Appearance")]
		[ LocalizedDescription("LD_UltraCalendarCombo_P_DateButtonAreaAppearance")]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		public AppearanceBase DateButtonAreaAppearance
		{
			get
			{
				if (this.dateButtonAreaAppearance == null)
				{
					this.dateButtonAreaAppearance = new AppearanceHolder();
					this.dateButtonAreaAppearance.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.dateButtonAreaAppearance.Collection = this.Appearances;
				return this.dateButtonAreaAppearance.Appearance;
			}
			set
			{
				if (this.dateButtonAreaAppearance == null || !this.dateButtonAreaAppearance.HasAppearance || value != this.dateButtonAreaAppearance.Appearance)
				{
					if (this.dateButtonAreaAppearance == null)
					{
						this.dateButtonAreaAppearance = new AppearanceHolder();
						this.dateButtonAreaAppearance.SubObjectPropChanged += this.SubObjectPropChangeHandler;
					}

					this.dateButtonAreaAppearance.Collection = this.Appearances;
					this.dateButtonAreaAppearance.Appearance = value;

					if ( DropDownManager.IsDroppedDown( this ) )
						this.CalendarDropDownUIElement.Invalidate( );

					this.NotifyPropChange( PropertyIds.DateButtonAreaAppearance );
				}
			}
		}

        /// <summary>
        /// Indicates if the date button area appearance object has been created
        /// </summary>
		[ Browsable( false ) ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool HasDateButtonAreaAppearance
        {
            get { return this.dateButtonAreaAppearance != null && this.dateButtonAreaAppearance.HasAppearance; }
        }

        /// <summary>
        /// Returns a flag indicating if the Date Button Area Appearance property needs serialization
        /// </summary>
        /// <returns>True if the Date Button Area Appearance property needs serialization, false otherwise</returns>
        protected bool ShouldSerializeDateButtonAreaAppearance()
        {
            return this.HasDateButtonAreaAppearance && this.dateButtonAreaAppearance.ShouldSerialize();
        }
        
        /// <summary>
        /// Resets the Date Button Area Appearance property
        /// </summary>
		[ EditorBrowsable(EditorBrowsableState.Advanced) ]
        public void ResetDateButtonAreaAppearance()
        {
            if (this.HasDateButtonAreaAppearance)
            {
                this.dateButtonAreaAppearance.Reset();

				if ( DropDownManager.IsDroppedDown( this ) )
					this.CalendarDropDownUIElement.Invalidate( );

				// no need to notify propchange since it happens inside the appearance holder's Reset method
            }
        }
		#endregion DateButtonAreaAppearance
		#region DateButtons

		/// <summary>
		/// Collection of DateButton helper objects used to display buttons for setting the date.
		/// </summary>
		[ LocalizedDescription("LD_UltraCalendarCombo_P_DateButtons")]
		[ LocalizedCategory("LC_Data")]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public DateButtonsCollection DateButtons
		{
			get
			{
				// Lazy create the date buttons collection if we need to
				//
				if ( this.dateButtons == null )
				{
					this.dateButtons = new DateButtonsCollection( this );
					this.dateButtons.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				// The Today button is added once, on first access. BeginInit sets this flag first,
				// so initialization code adds its own buttons without a default Today button as
				// well.
				if ( !this.dateButtonsInitialized )
				{
					this.dateButtonsInitialized = true;
					this.dateButtons.Add( DateButtonType.Today );						 
				}

				return dateButtons;
			}
		}

        /// <summary>
        /// Indicates if the dateButtons object should be serialized
        /// </summary>
        /// <returns>True if the dateButtons object should be serialized, false otherwise</returns>
        protected bool ShouldSerializeDateButtons()
        {
            return this.dateButtons != null && this.dateButtons.ShouldSerialize();
        }
        
        /// <summary>
        /// Resets the DateButtons property
        /// </summary>
		[ EditorBrowsable(EditorBrowsableState.Advanced) ]
        public void ResetDateButtons()
        {
            this.DateButtons.Reset();
        }

		#endregion DateButtons
		#region DateButtonAreaVisible

		/// <summary>
		/// Determines if the date button area should be displayed.
		/// </summary>
		[ LocalizedDescription("LD_UltraCalendarCombo_P_DateButtonAreaVisible")]
		[ LocalizedCategory("LC_Appearance")]
		public bool DateButtonAreaVisible
		{
			get
			{
				return this.dateButtonAreaVisible;
			}
			set
			{
				if ( value != this.dateButtonAreaVisible )
				{
					this.dateButtonAreaVisible = value;

					this.DropDownMetricsChanged( );
					this.CalendarDropDownControl.Size = this.RequiredDropDownSize;
					this.VisibleMonths.Reset( );
					this.NotifyPropChange( PropertyIds.DateButtonAreaVisible );
				}
			}
		}

        /// <summary>
        /// Returns a flag indicating if the Date Button Area Visible property needs serialization
        /// </summary>
        protected bool ShouldSerializeDateButtonAreaVisible()
        {
            return !(this.dateButtonAreaVisible == dateButtonAreaVisibleDefault);
        }

        /// <summary>
        /// Resets the Date Button Area Visible property
        /// </summary>
		[ EditorBrowsable(EditorBrowsableState.Advanced) ]
        public void ResetDateButtonAreaVisible()
        {
            this.DateButtonAreaVisible = dateButtonAreaVisibleDefault;
        }
		#endregion DateButtonAreaVisible
		#region DateSelectionType

		/// <summary>
		/// Indicates how the value should be interpreted when there are multiple selected days
		/// </summary>
		[ LocalizedDescription("LD_UltraCalendarCombo_P_DateSelectionType")]
		[ LocalizedCategory("LC_Behavior")]
		public DateSelectionType DateSelectionType
		{
			get
			{
				return this.dateSelectionType;
			}
			set
			{
				if ( value != this.dateSelectionType )
				{
					if (!Enum.IsDefined(typeof(DateSelectionType), value))
						throw new ArgumentException();

					this.dateSelectionType = value;
					this.NotifyPropChange( PropertyIds.DateSelectionType );
				}
			}
		}

        /// <summary>
        /// Resets the DateSelectionType property
        /// </summary>
		[ EditorBrowsable(EditorBrowsableState.Advanced) ]
        public void ResetDateSelectionType()
        {
            this.DateSelectionType = dateSelectionTypeDefault;
        }

        /// <summary>
        /// Returns a flag indicating if the DateSelectionType property needs serialization
        /// </summary>
        protected bool ShouldSerializeDateSelectionType()
        {
            return !(this.dateSelectionType == dateSelectionTypeDefault);
        }

		#endregion DateSelectionType
        #region DropDownAppearance
        
		/// <summary>
		/// For setting the drop down appearance using a property based interface
		/// </summary>
		[ LocalizedDescription("LD_UltraCalendarCombo_P_DropDownAppearance")]
		[ LocalizedCategory("LC_Appearance")]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		public AppearanceBase DropDownAppearance
		{
			get
			{
				if (this.dropDownAppearance == null)
				{
					this.dropDownAppearance = new AppearanceHolder();
					this.dropDownAppearance.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.dropDownAppearance.Collection = this.Appearances;
				return this.dropDownAppearance.Appearance;
			}
			set
			{
				if (this.dropDownAppearance == null || !this.dropDownAppearance.HasAppearance || value != this.dropDownAppearance.Appearance)
				{
					if (this.dropDownAppearance == null)
					{
						this.dropDownAppearance = new AppearanceHolder();
						this.dropDownAppearance.SubObjectPropChanged += this.SubObjectPropChangeHandler;
					}

					this.dropDownAppearance.Collection = this.Appearances;
					this.dropDownAppearance.Appearance = value;
					
					this.MetricsChanged( );
					this.AdjustSizeIfPossible( );

					this.NotifyPropChange( PropertyIds.DropDownAppearance );
				}
			}
		}

        /// <summary>
        /// Indicates if the drop down appearance object has been created
        /// </summary>
		[ Browsable( false ) ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool HasDropDownAppearance
        {
            get { return this.dropDownAppearance != null && this.dropDownAppearance.HasAppearance; }
        }

        /// <summary>
        /// Returns a flag indicating if the Drop Down Appearance property needs serialization
        /// </summary>
        /// <returns>True if the Drop Down Appearance property needs serialization, false otherwise</returns>
        protected bool ShouldSerializeDropDownAppearance()
        {
            return this.HasDropDownAppearance && this.dropDownAppearance.ShouldSerialize();
        }
        
        /// <summary>
        /// Resets the Drop Down Appearance property
        /// </summary>
		[ EditorBrowsable(EditorBrowsableState.Advanced) ]
        public void ResetDropDownAppearance()
        {
            if (this.HasDropDownAppearance)
            {
                this.dropDownAppearance.Reset();

				this.MetricsChanged( );
				this.AdjustSizeIfPossible( );


				// no need to notify propchange since it happens inside the appearance holder's Reset method
            }
        }
        #endregion DropDownAppearance
		#region DropDownAlignRight

		/// <summary>
		/// Indicates if the drop down portion of the control should be aligned with the right edge or not
		/// </summary>
		[ LocalizedDescription("LD_UltraCalendarCombo_P_DropDownAlignRight")]
		[ LocalizedCategory("LC_Appearance")]
		public bool DropDownAlignRight
		{
			get
			{
				return this.alignRight;
			}
			set
			{
				if ( value != this.alignRight )
				{
					this.alignRight = value;
					this.NotifyPropChange( PropertyIds.DropDownAlignRight );
				}
			}
		}

        /// <summary>
        /// Returns a flag indicating if the Drop Down Align Right property needs serialization
        /// </summary>
        protected bool ShouldSerializeDropDownAlignRight()
        {
            return !(this.alignRight == alignRightDefault);
        }

        /// <summary>
        /// Resets the Drop Down Align Right property
        /// </summary>
		[ EditorBrowsable(EditorBrowsableState.Advanced) ]
        public void ResetDropDownAlignRight()
        {
            this.DropDownAlignRight = alignRightDefault;
        }

		#endregion DropDownAlignRight
		#region DroppedDown

		/// <summary>
		/// Determines the visible state of the drop down portion of the combo.
		/// </summary>
		[ Browsable( false ) ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool DroppedDown
		{
			get
			{
				return DropDownManager.IsDroppedDown( this );
			}
			// Setting this property calls DropDown or CloseUp, and the property change
			// notification fires even if nothing changed.
			set
			{
				if ( value == true )
					this.DropDown( );
				else this.CloseUp( );

				this.NotifyPropChange( PropertyIds.DroppedDown );
			}
		}

		#endregion DroppedDown
		#region Format

		/// <summary>
		/// A format string to apply to the date displayed in the combo.
		/// </summary>
		[ LocalizedDescription("LD_UltraCalendarCombo_P_Format")]
		[ LocalizedCategory("LC_Appearance")]
		public string Format
		{
			get
			{
				return this.format;
			}
			set
			{
				if ( value != this.format )
				{
					this.format = value;
					this.UpdateComboTextFromValue( );
					this.NotifyPropChange( PropertyIds.Format );
				}
			}
		}

        /// <summary>
        /// Returns a flag indicating if the Format property needs serialization
        /// </summary>
        protected bool ShouldSerializeFormat()
        {
            return !(this.format == formatDefault);
        }

        /// <summary>
        /// Resets the Format property
        /// </summary>
		[ EditorBrowsable(EditorBrowsableState.Advanced) ]
        public void ResetFormat()
        {
            this.Format = formatDefault;
        }

		#endregion Format
		#region ReadOnly
		/// <summary>
		/// Returns true if the combo should not allow modifications to the date
		/// </summary>
		[ LocalizedDescription("LD_UltraCalendarCombo_P_ReadOnly")]
		[ LocalizedCategory("LC_Behavior")]
		public bool ReadOnly
		{
			get
			{
				return this.readOnly;
			}
			set
			{
				if ( value != this.readOnly )
				{
					this.readOnly = value;
					this.NotifyPropChange( PropertyIds.ReadOnly );
				}
			}
		}

        /// <summary>
        /// Resets the ReadOnly property
        /// </summary>
		[ EditorBrowsable(EditorBrowsableState.Advanced) ]
        public void ResetReadOnly()
        {
            this.ReadOnly = readOnlyDefault;
        }

		#endregion ReadOnly
		#region NullDateLabel
		/// <summary>
		/// The label used to indicate a null date in the combo
		/// </summary>
		[ LocalizedDescription("LD_UltraCalendarCombo_P_NullDateLabel")]
		[ LocalizedCategory("LC_Appearance")]
		public string NullDateLabel
		{
			get
			{
				return this.nullDateLabel;
			}
			set
			{
				if ( this.nullDateLabel != value )
				{
					this.nullDateLabel = value;
					// The text changes only while the null label is showing. The property change
					// notification also fires only in that case.
					if ( this.Value == System.DBNull.Value )
					{
						
						this.InternalSetText( nullDateLabel );
						this.ControlUIElement.Invalidate( );
						this.NotifyPropChange( PropertyIds.NullDateLabel );
					}
				}
			}
		}

        /// <summary>
        /// Returns a flag indicating if the Null Date Label property needs serialization
        /// </summary>
        protected bool ShouldSerializeNullDateLabel()
        {
            return !(this.nullDateLabel == nullDateLabelDefault);
        }

        /// <summary>
        /// Resets the Null Date Label property
        /// </summary>
		[ EditorBrowsable(EditorBrowsableState.Advanced) ]
        public void ResetNullDateLabel()
        {
            this.NullDateLabel = nullDateLabelDefault;
        }

		#endregion NullDateLabel
        #region UseEditContextMenu

        /// <summary>
		/// Determines whether or not the control will show the modified context menu
		/// or the default context menu on right clicks.
		/// </summary>
		[ LocalizedDescription("LD_UltraCalendarCombo_P_UseEditContextMenu")]
		[ LocalizedCategory("LC_Behavior")]
		public bool UseEditContextMenu
		{
			get
			{
				return this.useEditContextMenu;
			}
			set
			{
				if ( value != this.useEditContextMenu )
				{
					this.useEditContextMenu = value;
					this.NotifyPropChange( PropertyIds.UseEditContextMenu );
				}
			}
		}

        /// <summary>
        /// Resets the UseEditContextMenu property
        /// </summary>
		[ EditorBrowsable(EditorBrowsableState.Advanced) ]
        public void ResetUseEditContextMenu()
        {
            this.UseEditContextMenu = useEditContextMenuDefault;
        }

		#endregion UseEditContextMenu
		#region Value

		/// <summary>
		/// gets or sets the date value
		/// </summary>
		[ LocalizedDescription("LD_UltraCalendarCombo_P_Value")]
		[ LocalizedCategory("LC_Data")]
		[ Editor(typeof(NullableDateTimeEditor),typeof(System.Drawing.Design.UITypeEditor))]
		[ TypeConverter(typeof(System.ComponentModel.StringConverter))]
		[ Bindable(true) ]
		public object Value
		{
			get
			{
				return this.dateValue;
			}
			// Rejects assignments made from inside a ValidationError handler, because validation
			// would otherwise re-enter itself. Handlers should set the NewValue on the event
			// arguments instead.
			set
			{
				// This is a reference comparison. Two boxed DateTime values with the same date are
				// different objects and still go through validation.
				if ( value == this.dateValue )
					return;

				// check the validity of the date passed into here.
				if (this.EventManager.InProgress(CalendarComboEventIds.ValidationError))
					throw new System.NotSupportedException( SR.GetString("LE_NotSupportedException_30"));

				DateValidationError reason = DateValidationError.NullValueNotAllowed;
				// The result is not checked here. An invalid value leaves dateValue as it was, but
				// the text refresh and the property change notification below still run.
				IsDateValid( value, true, ref reason );

				// At design time there is no edit text box to update, so the elements are rebuilt
				// to repaint the text.
				if ( base.DesignMode )
				{
					UIElement.DirtyChildElements( true );
					
				}
				else
				{
					this.UpdateComboTextFromValue();
				}

				this.VerifySpinButtonsEnabled( );
				this.NotifyPropChange( PropertyIds.Value  );
			}
		}

        /// <summary>
        /// Returns a flag indicating if the DateValue property needs serialization
        /// </summary>
        public bool ShouldSerializeValue()
        {
            // Null is always serialized. A date equal to today is not serialized, and anything
            // that is not a DateTime, such as DBNull, falls into the catch and is serialized.
            if (this.Value == null)
                return true;

            try
            {
                return (DateTime)Value != System.DateTime.Today;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Resets the DateValue property
        /// </summary>
		[ EditorBrowsable(EditorBrowsableState.Advanced) ]
        public void ResetValue() 
        { 
            if ( dateValueDefault is System.DateTime && this.CalendarInfo.MinDate > ( System.DateTime )dateValueDefault )
            {
                this.Value = this.CalendarInfo.MinDate;
            }
            else if ( dateValueDefault is System.DateTime && this.CalendarInfo.MaxDate < ( System.DateTime )dateValueDefault )
            {
                this.Value = this.CalendarInfo.MaxDate;
            }
            else
            {
                this.Value = dateValueDefault;
            }
        }

		#endregion Value
		#region SpinButtonsVisible

		/// <summary>
		/// Determines if the spin buttons should be visible.
		/// </summary>
		[ LocalizedDescription("LD_UltraCalendarCombo_P_SpinButtonsVisible")]
		[ LocalizedCategory("LC_Appearance")]
		public bool SpinButtonsVisible
		{
			get
			{
				return this.spinButtonsVisible;
			}
			set
			{
				if ( value != this.spinButtonsVisible )
				{
					this.spinButtonsVisible = value;
					this.ControlUIElement.DirtyChildElements( );
					this.NotifyPropChange( PropertyIds.SpinButtonsVisible );
				}
			}
		}

        /// <summary>
        /// Resets the SpinButtonsVisible property
        /// </summary>
		[ EditorBrowsable(EditorBrowsableState.Advanced) ]
        public void ResetSpinButtonsVisible()
        {
            this.SpinButtonsVisible = spinButtonsVisibleDefault;
        }

		#endregion SpinButtonsVisible
		#region SpinButtonIncrement
		
		/// <summary>
		/// The unit by which a spin increments the value of the control
		/// </summary>
		[ LocalizedDescription("LD_UltraCalendarCombo_P_SpinButtonIncrement")]
		[ LocalizedCategory("LC_Behavior")]
		public SpinIncrementUnit SpinButtonIncrement
		{
			get
			{
				return this.spinButtonIncrement;
			}
			set
			{
				if (this.spinButtonIncrement != value)
				{
					this.spinButtonIncrement = value;

					if (this.SpinButtonsVisible)
						this.VerifySpinButtonsEnabled( );

					this.NotifyPropChange( PropertyIds.SpinButtonIncrement );
				}
			}
		}

		/// <summary>
		/// Indicates if the SpinButtonIncrement property should be serialized
		/// </summary>
		/// <returns>True if the property should be serialized, false otherwise</returns>
		protected bool ShouldSerializeSpinButtonIncrement()
		{
			return this.spinButtonIncrement != spinButtonIncrementDefault;
		}

        /// <summary>
        /// Resets the SpinButtonIncrement property
        /// </summary>
		[ EditorBrowsable(EditorBrowsableState.Advanced) ]
        public void ResetSpinButtonIncrement()
        {
            this.SpinButtonIncrement = spinButtonIncrementDefault;
        }
		
		#endregion SpinButtonIncrement
		#region SpinButtonIncrementValue
		/// <summary>
		/// Determines the number of units to spin for each spin button clicks
		/// </summary>
		[ LocalizedDescription("LD_UltraCalendarCombo_P_SpinButtonIncrementValue")]
		[ LocalizedCategory("LC_Behavior")]
		public int SpinButtonIncrementValue
		{
			get
			{
				return this.spinButtonIncrementValue;
			}
			set
			{
				if ( this.spinButtonIncrementValue != value )
				{
					// Zero is allowed, and a spin with zero increment keeps the date the same.
					if ( value < 0 )
					{
						throw new ArgumentOutOfRangeException( SR.GetString("LE_ArgumentOutOfRangeException_31"), value, SR.GetString("LE_V2_Exception_134") );
					}

					this.spinButtonIncrementValue = value;
					this.NotifyPropChange( PropertyIds.SpinButtonIncrementValue );
				}
			}
		}

        /// <summary>
        /// Returns a flag indicating if the SpinButtonIncrementValue property needs serialization
        /// </summary>
        protected bool ShouldSerializeSpinButtonIncrementValue()
        {
            return !(this.spinButtonIncrementValue == spinButtonIncrementValueDefault);
        }

        /// <summary>
        /// Resets the SpinButtonIncrementValue property
        /// </summary>
		[ EditorBrowsable(EditorBrowsableState.Advanced) ]
        public void ResetSpinButtonIncrementValue()
        {
            this.SpinButtonIncrementValue = spinButtonIncrementValueDefault;
        }
		#endregion SpinButtonIncrementValue
		#region Text

		/// <summary>
		/// The text of the control (localized for display)
		/// </summary>
		[ Browsable( false ) ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public override string Text
		{
			get
			{
				// In edit mode the text box's live text is returned. Otherwise it is the displayed
				// text, then a fallback built from Value.
				if ( this.EditorWithText.IsInEditMode )
					return this.EditorWithText.TextBox.Text;

				EditorWithTextDisplayTextUIElement textUIElement = this.UIElement.GetDescendant( 
					typeof( EditorWithTextDisplayTextUIElement ) ) as
					EditorWithTextDisplayTextUIElement;
				if ( null != textUIElement )
					return textUIElement.Text;
				if ( this.Value == null )
					return this.NullDateLabel;
				if ( this.Value is string )
					return this.Value as string;
				if ( this.Value is System.DateTime )
					return ((DateTime)this.Value).ToString( this.Format, this.DateTimeFormatInfoResolved );

				return String.Empty;
			}
			set
			{
				if ( value != this.Text )
				{
					// Fire the TextChanged event when Value is changed.
					//
					this.Value = value;
					this.NotifyPropChange( PropertyIds.Text );
					this.OnTextChanged( new EventArgs( ) );
				}
			}
		}

		#endregion Text

		#region TextPadding
		
		/// <summary>
		/// The padding around the text of the control
		/// </summary>
		[ LocalizedDescription("LD_UltraCalendarCombo_P_TextPadding")]
		[ LocalizedCategory("LC_Appearance")]
		public System.Drawing.Size TextPadding
		{
			get
			{
				return this.textPadding;
			}
			set
			{
				if ( value != this.textPadding )
				{
					// The padding must be at least -1 on each side, and -1 means default.
					if ( value.Width < -1 || value.Height < -1 )
					{
						throw new ArgumentOutOfRangeException(SR.GetString("LE_ArgumentOutOfRangeException_33"), value, SR.GetString("LE_V2_Exception_135") );	
					}
					this.textPadding = value;

					this.NotifyPropChange( PropertyIds.TextPadding );
				}
			}
		}

        /// <summary>
        /// Returns a flag indicating if the TextPadding property needs serialization
        /// </summary>
        protected bool ShouldSerializeTextPadding()
        {
            return !(this.textPadding == textPaddingDefault);
        }

        /// <summary>
        /// Resets the TextPadding property
        /// </summary>
		[ EditorBrowsable(EditorBrowsableState.Advanced) ]
        public void ResetTextPadding()
        {
            this.TextPadding = textPaddingDefault;
        }

		/// <summary>
		/// Returns a value that should be used for the edit text padding
		/// and does not encapsulate default values of -1  and -1
		/// </summary>
		[ Browsable( false ) ]
		[ LocalizedDescription("LD_UltraCalendarCombo_P_TextPaddingResolved")]
		public System.Drawing.Size TextPaddingResolved
		{
			get
			{
				// A padding of -1 means default: 2 pixels at the top and 1 pixel on the left.
				int top = ( -1 == this.textPadding.Height ? 2 : this.TextPadding.Height );
				int left = ( -1 == this.TextPadding.Width ? 1 : this.TextPadding.Width );

				return new System.Drawing.Size( left, top );
			}
		}
		#endregion TextPadding
		#region NonAutoSizeHeight

		/// <summary>
		/// Internally used to store the height that the control
		/// should be when not in AutoSize mode
		/// </summary>
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		[ Browsable( false ) ]
		[ LocalizedDescription("LD_UltraCalendarCombo_P_NonAutoSizeHeight")]
		public int NonAutoSizeHeight
		{
			get
			{
				return this.nonAutoSizeHeight;
			}
			set
			{
				if ( value < 0 )
				{
					throw new System.ArgumentOutOfRangeException();
				}

				this.nonAutoSizeHeight = value;
				this.NotifyPropChange( PropertyIds.NonAutoSizeHeight );
			}
		}
		/// <summary>
		/// Serialization support property for NonAutoSizeHeight
		/// </summary>
		/// <returns></returns>
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		public bool ShouldSerializeNonAutoSizeHeight()
		{
			// Always serialize. Some of the consumers of the height are inside the control and 
			// will need the non auto size height to be initialized.
			//
			return true;
		}

		#endregion NonAutoSizeHeight
		#region UIElement

		/// <summary>
		/// Returns the control's UIElement.
		/// </summary>
		[ Browsable( false ) ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		[ LocalizedDescription("LD_UltraCalendarCombo_P_UIElement")]
		[ LocalizedCategory("LC_Data")]
		public Infragistics.Win.UltraWinSchedule.CalendarCombo.UltraCalendarComboUIElement UIElement
		{
			get
			{
				return (Infragistics.Win.UltraWinSchedule.CalendarCombo.UltraCalendarComboUIElement)this.ControlUIElement;
			}
		}
		#endregion UIElement

		#region CurrentState

		/// <summary>
		/// Gets or sets the current state of the control. This property is read-only.
		/// </summary>
		/// <remarks>
		/// <p class="body">The CurrentState property indicates the current state of the <b>UltraCalendarCombo</b>, based on 
		/// a bitmask of the values in the <see cref="CalendarComboState"/> enumeration. Some examples of these values 
		/// indicate the drop-down is displayed, some months are visible and the month display area is scrolled to the earliest 
		/// date.</p>
		/// <p class="body">Use this property to determine if a particular state exists in the control.</p>
		/// </remarks>
		[ Browsable( false ) ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public CalendarComboState CurrentState
		{
			// Builds a bit mask of state flags that the key mappings test against. The first and
			// last flags check whether the active day is the first or last selectable day in its
			// month.
			get
			{
				CalendarComboState currentState = (CalendarComboState)0;

				if ( this.ReadOnly )
					currentState |= CalendarComboState.EditReadOnly;

				if ( this.DroppedDown )
					currentState |= CalendarComboState.DroppedDown;

				if ( this.AutoCloseUp )
					currentState |= CalendarComboState.AutoCloseUp;

				if ( DropDownManager.IsDroppedDown( this.CalendarDropDownControl ) )
					currentState |= CalendarComboState.MonthPopupDisplayed;

				bool visibleMonths = this.VisibleMonths.Count > 0;
				if ( visibleMonths )
					currentState |= CalendarComboState.VisibleMonths;

				UltraCalendarInfo info = this.CalendarInfo;
				if ( null != info.ActiveDay )
					currentState |= CalendarComboState.ActiveDay;

				// possibly set the firstactivedayvisible and lastactivedayvisible flags
				if ( null != info.ActiveDay )
				{
					// get the first day
					DateTime firstDay = new DateTime(info.ActiveDay.Date.Year, info.ActiveDay.Date.Month,1);

					// get the last day
					DateTime lastDay = new DateTime(info.ActiveDay.Date.Year, info.ActiveDay.Date.Month, 
						info.ActiveDay.Month.DaysInMonth);

					// date to store the range date in
					DateTime date = info.ActiveDay.Date.Date;

					// get closest on or after the first day in the month
					info.GetClosestSelectableDate( firstDay, ClosestDayToReturn.OnOrAfter, ref date );
					// if the first day on or after is the active day, then the active day is the first visible day
					if ( date.Date == info.ActiveDay.Date.Date )
						currentState |= CalendarComboState.ActiveDayIsFirstVisibleDayInMonth;

					// get closest day on or before the last day in the month
					info.GetClosestSelectableDate( lastDay, ClosestDayToReturn.OnOrBefore, ref date );
					// if the last day on or before the last day in the month is the active day
					if ( date.Date == info.ActiveDay.Date.Date )
						currentState |= CalendarComboState.ActiveDayIsLastVisibleDayInMonth;
				}
				return currentState;
			}
		}
		#endregion CurrentState
		#region KeyActionMappings

		/// <summary>
		/// Provides access to the key to action mappings for the control
		/// </summary>
		[ Browsable( false ) ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public Infragistics.Win.UltraWinSchedule.CalendarCombo.KeyActionMappings KeyActionMappings
		{
			get
			{
				if ( this.keyActionMappings == null )
					this.keyActionMappings = new KeyActionMappings();
				return this.keyActionMappings;
			}
		}

		#endregion KeyActionMappings
		#region DateTimeFormatInfo

		/// <summary>
		/// An object that has all the info about globalized date formatting.
		/// </summary>
		[ Browsable( false ) ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public System.Globalization.DateTimeFormatInfo DateTimeFormatInfo
		{
			get
			{
				return this.dateTimeFormatInfo;
			}
			set
			{
				if ( this.dateTimeFormatInfo != value )
				{
					this.dateTimeFormatInfo = value;
					this.UpdateComboTextFromValue();
					this.NotifyPropChange( PropertyIds.DateTimeFormatInfo );
				}
			}
		}
		#endregion DateTimeFormatInfo
		#region DateTimeFormatInfoResolved

		/// <summary>
		/// Returns this.DateTimeFormatInfo if it is not null (Nothing in VB), otherwise
		/// returns current culture's date-time format info.
		/// </summary>
		[ Browsable( false ) ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public System.Globalization.DateTimeFormatInfo DateTimeFormatInfoResolved
		{
			get
			{
				return null == this.dateTimeFormatInfo 
					? System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat
					: this.dateTimeFormatInfo;
			}
		}
		#endregion DateTimeFormatInfoResolved

        #region Editor

        /// <summary>
        /// The editor is created lazily. It uses the current embeddableOwner field, which may still
        /// be null at that moment.
        /// </summary>
        internal Infragistics.Win.EmbeddableEditorBase Editor
		{
			get
			{
				if ( this.editor == null )
					this.editor = new Infragistics.Win.UltraWinSchedule.CalendarCombo.CalendarComboEditor( this, true, this.embeddableOwner ); 

				return this.editor;
			}
		}

		/// <summary>
		/// Returns the underlying editor of the control.
		/// </summary>
		public EmbeddableEditorBase JustGiveMeTheActualEditorAlready_Sheesh {get {return this.Editor;}}

        internal Infragistics.Win.EditorWithText EditorWithText
		{
			get
			{
				return this.Editor as Infragistics.Win.EditorWithText;
			}
		}

		internal Infragistics.Win.EmbeddableEditorBase EditorCopy
		{
			get
			{
				if ( this.editorCopy == null )
					this.editorCopy = new Infragistics.Win.UltraWinSchedule.CalendarCombo.CalendarComboEditor( this, false );

				return this.editorCopy;
			}
		}
		#endregion Editor

		#region EmbeddableOwner
		internal EmbeddableEditorOwnerBase EmbeddableOwner
		{
			get
			{
				if (this.embeddableOwner == null)
					this.embeddableOwner = new CalendarComboEmbeddableOwner(this);

				return this.embeddableOwner;
			}
		}
		#endregion //EmbeddableOwner

		private void CreateEmbeddableOwner( ) 
		{ 			
			if (this.embeddableOwner == null)
				return;

			this.embeddableOwner = new CalendarComboEmbeddableOwner(this);
		}
		#endregion Internal Properties	

		#region Public Events and Invocator Methods

		#region AfterCloseUpCompletelyFinished

		/// <summary>
		/// The AfterCloseUpCompletelyFinished event is fired only after the control has been closed up
		/// and after the entire pop to close animation has finished.
		/// </summary>
		public event EventHandler AfterCloseUpCompletelyFinished;

		internal void OnAfterCloseUpCompletelyFinished( )
		{
			if ( null != this.AfterCloseUpCompletelyFinished )
				this.AfterCloseUpCompletelyFinished( this, new EventArgs( ) );
		}
		#endregion AfterCloseUpCompletelyFinished
		#region BeforeCloseDueToClickOutsideClient

		/// <summary>
		/// This event is fired before any forced close up of the drop down occurs-usually either due
		/// to a click on the control itself or a click outside of the client rectangle of the calendar.
		/// </summary>
		public event EventHandler BeforeCloseDueToClickOutsideClient;

		/// <summary>
		/// Raises the BeforeCloseDueToClickOutsideClient event
		/// </summary>
		public void OnBeforeCloseDueToClickOutsideClient( )
		{
			if ( null != this.BeforeCloseDueToClickOutsideClient )
				this.BeforeCloseDueToClickOutsideClient( this, new EventArgs( ) );
		}
		#endregion BeforeCloseDueToClickOutsideClient
		#region BeforeDisplayDayToolTip
		
		/// <summary>
		/// Event that is raised before a days tooltip is displayed, allows the developer to modify the tooltip
		/// displayed for a day.
		/// </summary>
		[ LocalizedDescription("LD_UltraCalendarCombo_E_BeforeDisplayDayToolTip")]
		public event BeforeDisplayDayToolTipEventHandler BeforeDisplayDayToolTip;

		/// <summary>
		/// Fired before a days tooltip is displayed, allows the developer to modify the tooltip
		/// displayed for a day.
		/// </summary>
		/// <param name="e">event args</param>
        protected override void OnBeforeDisplayDayToolTip( DayToolTipEventArgs e )
        {
            if ( null == this.BeforeDisplayDayToolTip )
                return;

			if ( !this.EventManager.CanFireEvent( CalendarComboEventIds.BeforeDisplayDayToolTip ) )
				return;

            this.BeforeDisplayDayToolTip( this, e );
        }
		#endregion BeforeDisplayDayToolTip
		#region BeforeMonthScroll

		/// <summary>
		/// Event that is raised before the drop down list scroll to a new month
		/// </summary>
		[ LocalizedDescription("LD_UltraCalendarCombo_E_BeforeMonthScroll")]
		public event BeforeMonthScrollEventHandler BeforeMonthScroll;

		/// <summary>
		/// Fired before the drop down list scrolls to a new month
		/// </summary>
		/// <param name="e">event args</param>
		protected override void OnBeforeMonthScroll(BeforeMonthScrollEventArgs e)
		{			
            if ( null == this.BeforeMonthScroll )
                return;

			if ( !this.EventManager.CanFireEvent( CalendarComboEventIds.BeforeMonthScroll ) )
				return;

            this.BeforeMonthScroll( this, e );
        }
		#endregion BeforeMonthScroll
		#region AfterMonthScroll

		/// <summary>
		/// Event that is raised after the drop down list scrolls to a new month
		/// </summary>
		[ LocalizedDescription("LD_UltraCalendarCombo_E_AfterMonthScroll")]
		public event EventHandler AfterMonthScroll;

		/// <summary>
		/// Fired after the drop down list scrolls to a new month
		/// </summary>
		/// <param name="e">event args</param>
		protected override void OnAfterMonthScroll( EventArgs e )
		{			
			if ( null == this.AfterMonthScroll )
				return;

			if ( !this.EventManager.CanFireEvent( CalendarComboEventIds.AfterMonthScroll ) )
				return;

			this.AfterMonthScroll ( this, e );
		}
		#endregion AfterMonthScroll
		#region VisibleMonthsChanged
		/// <summary>
		/// Event that is fired when the visible months changes, usually as the result of
		/// a resize or scroll.
		/// </summary>
		[ LocalizedDescription("LD_UltraCalendarCombo_E_VisibleMonthsChanged")]
		public event EventHandler VisibleMonthsChanged;


		/// <summary>
		/// Fired after VisibleMonths changes for any reason
		/// </summary>
		/// <param name="e">event args</param>
        protected override void OnVisibleMonthsChanged(EventArgs e)
        {
			if ( !this.Created )
				return;

            if ( null == this.VisibleMonthsChanged )
                return;

			if ( !this.EventManager.CanFireEvent( CalendarComboEventIds.VisibleMonthsChanged ) )
				return;

            this.VisibleMonthsChanged( this, e );
        }
		#endregion VisibleMonthsChanged

		#region BeforeDisplayMonthPopup

		/// <summary>
		/// Event that is raised before the drop down list is displayed, allows the developer to modify the selection of month from the drop down.
		/// </summary>
		[ LocalizedDescription("LD_UltraCalendarCombo_E_BeforeDisplayMonthPopup")]
		public event BeforeDisplayMonthPopupEventHandler BeforeDisplayMonthPopup;

		/// <summary>
		/// Fired before the drop down list is displayed, allows the developer to modify the selection of month from the drop down.
		/// </summary>
		/// <param name="e">event args</param>
        protected override void OnBeforeDisplayMonthPopup(BeforeDisplayMonthPopupEventArgs e)
        {
            if ( null == this.BeforeDisplayMonthPopup )
                return;

			if ( !this.EventManager.CanFireEvent( CalendarComboEventIds.BeforeDisplayMonthPopup ) )
				return;

            this.BeforeDisplayMonthPopup( this, e );
        }
		#endregion BeforeDisplayMonthPopup
		#region AfterDisplayMonthPopup

		/// <summary>
		/// Event that is raised after the drop down list is displayed, allows the developer to modify the selection of month from the drop down.
		/// </summary>
		[ LocalizedDescription("LD_UltraCalendarCombo_E_AfterDisplayMonthPopup")]
		public event AfterDisplayMonthPopupEventHandler AfterDisplayMonthPopup;

		/// <summary>
		/// Fired after the drop down list is displayed, allows the developer to modify the selection of month from the drop down.
		/// </summary>
		/// <param name="e">event args</param>
        protected override void OnAfterDisplayMonthPopup(AfterDisplayMonthPopupEventArgs e)
        {
            if ( null == this.AfterDisplayMonthPopup )
                return;

			if ( !this.EventManager.CanFireEvent( CalendarComboEventIds.AfterDisplayMonthPopup ) )
				return;

            this.AfterDisplayMonthPopup( this, e );
        }
		#endregion AfterDisplayMonthPopup

		#region BeforeDropDown
		
		/// <summary>
		/// Event that is raised before the drop down calendar is displayed, allows the developer cancel the display of the drop down
		/// </summary>
		[ LocalizedDescription("LD_UltraCalendarCombo_E_BeforeDropDown")]
		public event CancelEventHandler BeforeDropDown;

		/// <summary>
		/// Fired before the drop down calendar is displayed, allows the developer to cancel the display of the drop down
		/// </summary>
		/// <param name="e">event args</param>
		protected virtual void OnBeforeDropDown(CancelEventArgs e)
		{
			if ( null == this.BeforeDropDown )
				return;

			this.BeforeDropDown( this, e );
		}

		#endregion BeforeDropDown
		#region AfterDropDown
		
		/// <summary>
		/// Event that is raised after the drop down calendar is displayed
		/// </summary>
		[ LocalizedDescription("LD_UltraCalendarCombo_E_AfterDropDown")]
		public event EventHandler AfterDropDown;

		/// <summary>
		/// Fired after the drop down calendar is displayed
		/// </summary>
		/// <param name="e">event args</param>
		protected virtual void OnAfterDropDown(EventArgs e)
		{
			if ( null == this.AfterDropDown )
				return;

			this.AfterDropDown( this, e );
		}
		#endregion AfterDropDown
		#region AfterCloseUp
		
		/// <summary>
		/// Event that is raised after the drop down calendar is closed
		/// </summary>
		[ LocalizedDescription("LD_UltraCalendarCombo_E_AfterCloseUp")]
		public event EventHandler AfterCloseUp;

		/// <summary>
		/// Fired after the drop down calendar is closed
		/// </summary>
		/// <param name="e">event args</param>
		protected virtual void OnAfterCloseUp(EventArgs e)
		{
			if ( null == this.AfterCloseUp )
				return;

			this.AfterCloseUp ( this, e );
		}
		#endregion AfterCloseUp

		#region ValidationError
		
		/// <summary>
		/// Event that is raised after a validation error occurs when setting the Value
		/// </summary>
		[ LocalizedDescription("LD_UltraCalendarCombo_E_ValidationError")]
		public event ValidationErrorEventHandler ValidationError;

		/// <summary>
		/// Fired after a validation error occurs when setting the Value
		/// </summary>
		/// <param name="e">event args</param>
        protected virtual void OnValidationError(DateValidationErrorEventArgs e)
        {
            if (this.ValidationError == null)
				return;

            this.ValidationError( this, e );
        }

		#endregion ValidationError

		#region BeforeSpin
		
		/// <summary>
		/// Event that is raised before the value of the control is spun due to a clicking
		/// on the spin buttons. Set a new value to the control in this event handler to
		/// override the value of the control.
		/// </summary>
		[ LocalizedDescription("LD_UltraCalendarCombo_E_BeforeSpin")]
		public event BeforeSpinEventHandler BeforeSpin;

		/// <summary>
		/// Raises the BeforeSpin event.
		/// </summary>
		/// <param name="e">Event arguments to use in the BeforeSpin event.</param>
		protected virtual void OnBeforeSpin(BeforeSpinEventArgs e)
		{
			if ( null == this.BeforeSpin )
				return;

			if ( !this.EventManager.CanFireEvent( CalendarComboEventIds.BeforeSpin ) )
				return;
		
			this.BeforeSpin ( this, e );
		}

		#endregion BeforeSpin

		#region AfterSpin
		
		/// <summary>
		/// Event that is raised after the value of the control is spun due to a clicking
		/// on the spin buttons.
		/// </summary>
		[ LocalizedDescription("LD_UltraCalendarCombo_E_AfterSpin")]
		public event AfterSpinEventHandler AfterSpin;

		/// <summary>
		/// Raises the AfterSpin event
		/// </summary>
		/// <param name="e">Event information to use for the AfterSpin event.</param>
		protected virtual void OnAfterSpin(AfterSpinEventArgs e)
		{
			if ( null == this.AfterSpin )
				return;

			if ( !this.EventManager.CanFireEvent( CalendarComboEventIds.AfterSpin ) )
				return;
		
			this.AfterSpin ( this, e );
		}

		#endregion AfterSpin
		#region ValueChanged

		/// <summary>
		/// Event that is raised after the value of the control changes.
		/// </summary>
		[ LocalizedDescription("LD_UltraCalendarCombo_E_ValueChanged")]
		public event EventHandler ValueChanged;

		/// <summary>
		/// Raises the ValueChanged event.
		/// </summary>
		/// <param name="e">Event arguments to use in the ValueChanged event.</param>
		protected virtual void OnValueChanged(EventArgs e)
		{
			if ( null == this.ValueChanged )
				return;
		
			this.ValueChanged ( this, e );
		}

		#endregion ValueChanged

		#region TextChanged

		/// <summary>
		/// Raises the <see cref="System.Windows.Forms.Control.TextChanged"/> event.
		/// </summary>
		/// <param name="e">Event arguments to use in the TextChanged event.</param>
		protected override void OnTextChanged( EventArgs e )
		{
			this.isTextDirty = true;

			base.OnTextChanged( e );
		}

		#endregion TextChanged


		#region FireEvent
		
		/// <summary>
		/// Raises an event only when the event manager allows it. While the handler runs, the event
		/// is counted as in progress, and the finally block decrements the count even if a handler
		/// throws. The Value setter relies on this count.
		/// </summary>
		internal void FireEvent( CalendarComboEventIds id, EventArgs e )
		{
			if ( !this.EventManager.CanFireEvent( id ) )
				return;

			this.EventManager.IncrementInProgress( id );
			try
			{
				switch ( id )
				{
					case CalendarComboEventIds.AfterCloseUp:
						this.OnAfterCloseUp( e );
						break;
					case CalendarComboEventIds.AfterDisplayMonthPopup:
						this.OnAfterDisplayMonthPopup( e as AfterDisplayMonthPopupEventArgs );
						break;
					case CalendarComboEventIds.AfterDropDown:
						this.OnAfterDropDown( e );
						break;
					case CalendarComboEventIds.AfterMonthScroll:
						this.OnAfterMonthScroll( e );
						break;
					case CalendarComboEventIds.BeforeDisplayDayToolTip:
						this.OnBeforeDisplayDayToolTip( e as DayToolTipEventArgs );
						break;
					case CalendarComboEventIds.BeforeDisplayMonthPopup:
						this.OnBeforeDisplayMonthPopup( e as BeforeDisplayMonthPopupEventArgs );
						break;
					case CalendarComboEventIds.BeforeDropDown:
						this.OnBeforeDropDown( e as CancelEventArgs );
						break;
					case CalendarComboEventIds.BeforeMonthScroll:
						this.OnBeforeMonthScroll( e as BeforeMonthScrollEventArgs );
						break;
					case CalendarComboEventIds.ValidationError:
						this.OnValidationError( e as DateValidationErrorEventArgs );
						break;
					case CalendarComboEventIds.VisibleMonthsChanged:
						this.OnVisibleMonthsChanged( e );
						break;
					case CalendarComboEventIds.BeforeSpin:
						this.OnBeforeSpin( e as BeforeSpinEventArgs );
						break;
					case CalendarComboEventIds.AfterSpin:
						this.OnAfterSpin( e as AfterSpinEventArgs );
						break;
					case CalendarComboEventIds.ValueChanged:
						this.OnValueChanged( e );
						break;
					case CalendarComboEventIds.TextChanged:
						this.OnTextChanged( e );
						break;
				} // switch
			}
			finally
			{		
				this.EventManager.DecrementInProgress( id );
			}
		}

		#endregion FireEvent
		#endregion Public Events and Invocator Methods

		#region Methods

		/// <summary>
		/// Executes an action against the control
		/// </summary>
		/// <param name="actionCode">The action to be performed</param>
		/// <returns>True if the action is successful</returns>
		public virtual bool PerformAction( Infragistics.Win.UltraWinSchedule.CalendarCombo.CalendarComboAction actionCode )
		{
			// Runs the action with no modifier keys.
			return this.PerformAction( actionCode, false, false );
		}

		/// <summary>
		/// Executes an action against the control
		/// </summary>
		/// <param name="actionCode">The action to be performed</param>
		/// <param name="shift">flag that should be true if the shift key is down</param>
		/// <param name="control">flag that should be true if the control key is down</param>
		/// <returns>True if the action is successful</returns>
		public virtual bool PerformAction( Infragistics.Win.UltraWinSchedule.CalendarCombo.CalendarComboAction actionCode, bool shift, bool control )
		{
			// check the mappings to see if the action is allowed
			if ( !this.KeyActionMappings.IsActionAllowed( actionCode, this.CurrentState ) )
				return false;

			switch ( actionCode )
			{
				case CalendarComboAction.CloseUp:
					this.CloseUp();
					return true;

				case CalendarComboAction.DropDown:
					if ( !this.Editor.IsInEditMode )
					{
						CalendarComboEditorUIElement editUIElement = 
							this.UIElement.GetDescendant( typeof( CalendarComboEditorUIElement ) ) as CalendarComboEditorUIElement;

						if ( editUIElement != null )
							this.Editor.EnterEditMode(editUIElement);
					}

					// The drop-down can only open through the editor, so edit mode must be entered
					// first. Without an edit element the result is false.
					return this.Editor.IsInEditMode && this.Editor.DropDown();

				case CalendarComboAction.SpinDown:

					this.Spin( System.Windows.Forms.ScrollButton.Down );

					return true;

				case CalendarComboAction.SpinUp:

					this.Spin( System.Windows.Forms.ScrollButton.Up );

					return true;

				case CalendarComboAction.ToggleDropDown:

					this.ToggleDropDown();

					return true;

				case CalendarComboAction.UpdateValue:

					this.Value = this.Text;

					return true;

				// Restores the selection and value saved before the drop-down opened, then closes.
				case CalendarComboAction.CancelCloseUp:

					this.RestorePreDropDownSettings();
					this.CloseUp();

					return true;

				case CalendarComboAction.PreviousControl:

					// The text typed so far is validated and committed before focus leaves the
					// control.
					this.ValidateAndExitEditMode( );

					return this.PerformCalendarAction( UltraMonthViewMultiBase.MonthCalendarAction.PreviousControl, 
						shift, control );

				case CalendarComboAction.NextControl:

					this.ValidateAndExitEditMode( );

					return this.PerformCalendarAction( UltraMonthViewMultiBase.MonthCalendarAction.NextControl, 
						shift, control );

				default:

					// if the control isn't currently dropped down, then we don't want to do any
					// of the default actions
					if ( !this.DroppedDown )
						return false;

					switch ( actionCode ) 
					{
						case CalendarComboAction.FirstVisibleDayKeepSelection:
							return this.PerformCalendarAction( UltraMonthViewMultiBase.MonthCalendarAction.FirstVisibleDayKeepSelection,
								shift, control );

						case CalendarComboAction.FirstVisibleDay:
							return this.PerformCalendarAction( UltraMonthViewMultiBase.MonthCalendarAction.FirstVisibleDay,
								shift, control );

						case CalendarComboAction.LastVisibleDayKeepSelection:
							return this.PerformCalendarAction( UltraMonthViewMultiBase.MonthCalendarAction.LastVisibleDayKeepSelection,
								shift, control );

						case CalendarComboAction.LastVisibleDay:
							return this.PerformCalendarAction( UltraMonthViewMultiBase.MonthCalendarAction.LastVisibleDay,
							shift, control );

						case CalendarComboAction.FirstDayOfMonth:
							return this.PerformCalendarAction( UltraMonthViewMultiBase.MonthCalendarAction.FirstDayOfMonth,
							shift, control );

						case CalendarComboAction.FirstDayOfMonthKeepSelection:
							return this.PerformCalendarAction( UltraMonthViewMultiBase.MonthCalendarAction.FirstDayOfMonthKeepSelection,
							shift, control );

						case CalendarComboAction.LastDayOfMonth:
							return this.PerformCalendarAction( UltraMonthViewMultiBase.MonthCalendarAction.LastDayOfMonth,
							shift, control );

						case CalendarComboAction.LastDayOfMonthKeepSelection:
							return this.PerformCalendarAction( UltraMonthViewMultiBase.MonthCalendarAction.LastDayOfMonthKeepSelection,
							shift, control );

						case CalendarComboAction.FirstVisibleDayOfWeekKeepSelection:
							return this.PerformCalendarAction( UltraMonthViewMultiBase.MonthCalendarAction.FirstVisibleDayOfWeekKeepSelection,
							shift, control );

						case CalendarComboAction.FirstVisibleDayOfWeek:
							return this.PerformCalendarAction( UltraMonthViewMultiBase.MonthCalendarAction.FirstVisibleDayOfWeek,
							shift, control );

						case CalendarComboAction.LastVisibleDayOfWeek:
							return this.PerformCalendarAction( UltraMonthViewMultiBase.MonthCalendarAction.LastVisibleDayOfWeek,
							shift, control );

						case CalendarComboAction.LastVisibleDayOfWeekKeepSelection:
							return this.PerformCalendarAction( UltraMonthViewMultiBase.MonthCalendarAction.LastVisibleDayOfWeekKeepSelection,
							shift, control );

						case CalendarComboAction.PreviousDayKeepSelection:
							return this.PerformCalendarAction( UltraMonthViewMultiBase.MonthCalendarAction.PreviousDayKeepSelection,
							shift, control );
						case CalendarComboAction.NextDayKeepSelection:
							return this.PerformCalendarAction( UltraMonthViewMultiBase.MonthCalendarAction.NextDayKeepSelection,
							shift, control );

						case CalendarComboAction.PreviousDay:
							return this.PerformCalendarAction( UltraMonthViewMultiBase.MonthCalendarAction.PreviousDay,
							shift, control );
						case CalendarComboAction.NextDay:
							return this.PerformCalendarAction( UltraMonthViewMultiBase.MonthCalendarAction.NextDay,
							shift, control );

						case CalendarComboAction.SameDayInPreviousWeekKeepSelection:
							return this.PerformCalendarAction( UltraMonthViewMultiBase.MonthCalendarAction.SameDayInPreviousWeekKeepSelection,
							shift, control );

						case CalendarComboAction.SameDayInPreviousWeek:
							return this.PerformCalendarAction( UltraMonthViewMultiBase.MonthCalendarAction.SameDayInPreviousWeek,
							shift, control );

						case CalendarComboAction.SameDayInNextWeek:
							return this.PerformCalendarAction( UltraMonthViewMultiBase.MonthCalendarAction.SameDayInNextWeek,
							shift, control );

						case CalendarComboAction.SameDayInNextWeekKeepSelection:
							return this.PerformCalendarAction( UltraMonthViewMultiBase.MonthCalendarAction.SameDayInNextWeekKeepSelection,
							shift, control );

						case CalendarComboAction.ScrollPrevious:
							return this.PerformCalendarAction( UltraMonthViewMultiBase.MonthCalendarAction.ScrollPrevious,
							shift, control );

						case CalendarComboAction.ScrollNext:
							return this.PerformCalendarAction( UltraMonthViewMultiBase.MonthCalendarAction.ScrollNext,
							shift, control );

						case CalendarComboAction.SameDayInPreviousMonth:
							return this.PerformCalendarAction( UltraMonthViewMultiBase.MonthCalendarAction.SameDayInPreviousMonth,
							shift, control );

						case CalendarComboAction.SameDayInPreviousMonthKeepSelection:
							return this.PerformCalendarAction( UltraMonthViewMultiBase.MonthCalendarAction.SameDayInPreviousMonthKeepSelection,
							shift, control );

						case CalendarComboAction.SameDayInNextMonth:
							return this.PerformCalendarAction( UltraMonthViewMultiBase.MonthCalendarAction.SameDayInNextMonth,
							shift, control );

						case CalendarComboAction.SameDayInNextMonthKeepSelection:
							return this.PerformCalendarAction( UltraMonthViewMultiBase.MonthCalendarAction.SameDayInNextMonthKeepSelection,
							shift, control );

						case CalendarComboAction.CloseMonthPopup:
							return this.PerformCalendarAction( UltraMonthViewMultiBase.MonthCalendarAction.CloseMonthPopup,
							shift, control );
						case CalendarComboAction.ToggleDaySelection:
							bool ret = this.PerformCalendarAction( UltraMonthViewMultiBase.MonthCalendarAction.ToggleDaySelection,
								shift, control );

							// A toggled selection counts as a choice, so AutoCloseUp closes the
							// drop-down.
							if ( this.AutoCloseUp )
								this.CloseUp();

							return ret;
					}
					break;
			}

			return false;
		}
		#endregion Methods

		#region Resolution Methods
		
		/// <summary>
		/// Resolves the appearance of the control
		/// </summary>
		/// <param name="appearance">AppearanceData </param>
		/// <param name="requestedProps">AppearancePropFlags</param>
		public void ResolveAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			// return if we aren't created yet
			//
			if ( !this.Created )
				return;

			// Properties still unset after the appearance merge get system defaults, and each
			// default clears its flag.
			if (this.HasAppearance)
			{
				this.Appearance.MergeData(ref appearance, ref requestedProps);

				if (requestedProps == Infragistics.Win.AppearancePropFlags.None)
					return;
			}

			// Since other portions of our control expect certain props to be set
			// in the appearance we should set the values appropriately.
			//
			if (((AppearancePropFlags.BackColor & requestedProps) > 0) && (!appearance.HasPropertyBeenSet(AppearancePropFlags.BackColor)))
			{
				appearance.BackColor = System.Drawing.SystemColors.Window;
				requestedProps &= ~AppearancePropFlags.BackColor;
			}

			if (((AppearancePropFlags.ForeColor & requestedProps) > 0) && (!appearance.HasPropertyBeenSet(AppearancePropFlags.ForeColor)))
			{
				appearance.ForeColor = System.Drawing.SystemColors.WindowText;
				requestedProps &= ~AppearancePropFlags.ForeColor;
			}

			if (((AppearancePropFlags.BorderColor & requestedProps) > 0) && (!appearance.HasPropertyBeenSet(AppearancePropFlags.BorderColor)))
			{
				appearance.BorderColor = System.Drawing.SystemColors.WindowFrame;
				requestedProps &= ~AppearancePropFlags.BorderColor;
			}


			if (((AppearancePropFlags.ImageBackground & requestedProps) > 0) && (!appearance.HasPropertyBeenSet(AppearancePropFlags.ImageBackground)))
			{
				appearance.ImageBackground = this.BackgroundImage;
				requestedProps &= ~AppearancePropFlags.ImageBackground;
			}


			if (((AppearancePropFlags.ImageHAlign & requestedProps) > 0) && (!appearance.HasPropertyBeenSet(AppearancePropFlags.ImageHAlign)))
			{
				appearance.ImageHAlign = Infragistics.Win.HAlign.Left;
				requestedProps &= ~AppearancePropFlags.ImageHAlign;
			}


			if (((AppearancePropFlags.ImageVAlign & requestedProps) > 0) && (!appearance.HasPropertyBeenSet(AppearancePropFlags.ImageVAlign)))
			{
				appearance.ImageVAlign = Infragistics.Win.VAlign.Middle;
				requestedProps &= ~AppearancePropFlags.ImageVAlign;
			}

			if (((AppearancePropFlags.BorderColor3DBase & requestedProps) != 0) && (!appearance.HasPropertyBeenSet(AppearancePropFlags.BorderColor3DBase)))
			{
				appearance.BorderColor3DBase = System.Drawing.SystemColors.Control;
				requestedProps &= ~AppearancePropFlags.BorderColor3DBase;
			}

			// if texthalign and textvalign were requested, resolve them here
			if (((AppearancePropFlags.TextHAlign & requestedProps) > 0) && (!appearance.HasPropertyBeenSet(AppearancePropFlags.TextHAlign)))
			{
				appearance.TextHAlign = Infragistics.Win.HAlign.Left;
				requestedProps &= ~AppearancePropFlags.TextHAlign;
			}


			if (((AppearancePropFlags.TextVAlign & requestedProps) > 0) && (!appearance.HasPropertyBeenSet(AppearancePropFlags.TextVAlign)))
			{
				appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
				requestedProps &= ~AppearancePropFlags.TextVAlign;
			}

		}
		/// <summary>
		/// Resolves the appearance against the date buttons
		/// </summary>
		/// <param name="appearance">The appearance that should contain the values from the date button appearance</param>
		/// <param name="requestedProps">The requested appearance properties to check</param>
		public void ResolveDateButtonAppearace(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			if (this.HasDateButtonAppearance)
			{
				this.DateButtonAppearance.MergeData(ref appearance, ref requestedProps);
			}

			if (((AppearancePropFlags.BackColor & requestedProps) > 0) && (!appearance.HasPropertyBeenSet(AppearancePropFlags.BackColor)))
			{
				appearance.BackColor = System.Drawing.SystemColors.Control;
				requestedProps &= ~AppearancePropFlags.BackColor;
			}

			if (((AppearancePropFlags.ForeColor & requestedProps) > 0) && (!appearance.HasPropertyBeenSet(AppearancePropFlags.ForeColor)))
			{
				appearance.ForeColor = System.Drawing.SystemColors.ControlText;
				requestedProps &= ~AppearancePropFlags.ForeColor;
			}

			if (((AppearancePropFlags.TextHAlign & requestedProps) > 0) && (!appearance.HasPropertyBeenSet(AppearancePropFlags.TextHAlign)))
			{
				appearance.TextHAlign = Infragistics.Win.HAlign.Center;
				requestedProps &= ~AppearancePropFlags.TextHAlign;
			}

			// Only the font flags fall through to the button area appearance and the calendar
			// appearance. The other properties keep the date button defaults set above.
			AppearancePropFlags uninherited = requestedProps & AppearancePropFlags.FontData;
			this.ResolveDateButtonAreaAppearance( ref appearance, ref uninherited );
			requestedProps &= ~AppearancePropFlags.FontData;
		}


		/// <summary>
		/// Resolves the appearance against the date buttons area
		/// </summary>
		/// <param name="appearance">The appearance that should contain the values from the date button area appearance</param>
		/// <param name="requestedProps">The requested appearance properties to check</param>
		public void ResolveDateButtonAreaAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			if (this.HasDateButtonAreaAppearance)
			{
				this.DateButtonAreaAppearance.MergeData(ref appearance, ref requestedProps);

				if (requestedProps == Infragistics.Win.AppearancePropFlags.None)
					return;
			}

			this.ResolveCalendarAppearance(ref appearance, ref requestedProps);
		}

		#endregion Resolution Methods
		#region Private methods
		private void VerifySpinButtonsEnabled()
		{
			SpinButtonUIElement ele = 
				this.ControlUIElement.GetDescendant( typeof( SpinButtonUIElement ) ) as SpinButtonUIElement;
			if ( null != ele )
				ele.DirtyChildElements( );
		}

		/// <summary>
		/// Lets handlers replace the rejected value. The replacement is checked again without
		/// raising the event, so a bad replacement cannot raise ValidationError in a loop. If the
		/// handler leaves the value unchanged, or the control is disposing, nothing more happens.
		/// </summary>
		private void FireValidationError(object newValue, DateValidationError reason )
		{
			// notify listeners of the error
			// give them a chance to resolve the issue
			DateValidationErrorEventArgs rargs = new DateValidationErrorEventArgs(this, this.dateValue, newValue, reason);
			this.FireEvent( CalendarComboEventIds.ValidationError, rargs );

			// if this object is disposing nothing we can do here will change the situation
			if ( base.Disposing )
				return;

			// This is a reference comparison of boxed objects, so only the same object instance
			// counts as unchanged.
			if ( rargs.NewValue == rargs.PreviousValue )
				return;

			// validate the new value provided in the event
			IsDateValid( rargs.NewValue, false, ref reason );
		}

		private bool ParseDate(object valueToParse, ref DateTime parsedDate)
		{
			try
			{
				if ( valueToParse is System.DateTime )
				{
					parsedDate = (DateTime)valueToParse;
				}
				else if ( valueToParse is string )
				{
					parsedDate = this.InternalParseDate( (string)valueToParse, true );
				}
				else
				{
					parsedDate = this.InternalParseDate( (string)valueToParse, true );
				}

				return true;
			}
			catch ( System.Exception )
			{
				return false;
			}
		}

		/// <summary>
		/// Only visible buttons that have an element on screen are updated, and each one is
		/// repainted.
		/// </summary>
		private void VerifyDateButtonsEnabled()
		{
			foreach ( DateButton db in this.DateButtons )
			{
				// Only bother updating the disabled state for buttons that are visible.
				if ( !db.Visible )
					continue;

				bool isEnabled = this.IsDateButtonEnabled( db );

				DateButtonUIElement ele = this.CalendarDropDownUIElement.GetDescendant( typeof(DateButtonUIElement), db ) as DateButtonUIElement;
				if ( null != ele )
				{
					ele.Enabled = isEnabled;

					ele.Invalidate( );
				}
			}
		}

		private bool IsDateStringValid( string strDate )
		{
			try
			{
				this.InternalParseDate( strDate, true );
			}
			catch ( System.Exception )
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// A version stamp that other code can compare to detect changed drop-down metrics. It
		/// wraps from Int32.MaxValue to Int32.MinValue instead of overflowing, and
		/// ComboMetricsClass starts from int.MinValue.
		/// </summary>
		private void DropDownMetricsChanged()
		{
			// implements roll over for version number
			if ( this.dropDownMetricsVersion == Int32.MaxValue )
				this.dropDownMetricsVersion = Int32.MinValue;
			else this.dropDownMetricsVersion++;
		}

		/// <summary>
		/// Focus is taken first so that edit mode can begin, then the editor opens the drop-down.
		/// Failures to focus are swallowed so the drop-down can still open.
		/// </summary>
		private void DropDown()
		{
			try
			{
				UIPermission permission = null;
				// The UI permission assertion is made only when this type has the same public key
				// that DisposableObject checks for, and it is reverted right after Focus.
				if ( DisposableObject.HasSamePublicKey( this.GetType() ) )
				{
					permission = new System.Security.Permissions.UIPermission( System.Security.Permissions.UIPermissionWindow.AllWindows );
					permission.Assert();
				}

				this.Focus( );

				if ( permission != null )
					System.Security.CodeAccessPermission.RevertAssert();
			}
			catch
			{
			}

			this.EnterEditMode( );

			this.Editor.DropDown();
		}

		/// <summary>
		/// The embeddable editor copy is closed as well, if it is open.
		/// </summary>
		private void CloseUp( )
		{
			this.Editor.CloseUp( );

			if ( this.EditorCopy.IsDroppedDown )
				this.EditorCopy.CloseUp( );
		}


		/// <summary>
		/// Puts back the selection and value saved when the drop-down opened, for a cancelled
		/// close-up. Only the first saved range is re-applied as a single day. preDropDownSelection
		/// must have been set before this runs.
		/// </summary>
		private void RestorePreDropDownSettings()
		{
			bool changed = true;
			if ( preDropDownSelection.SelectedDaysCount == 0 )
				CalendarInfo.SelectedDateRanges.Clear( );
			else
				CalendarInfo.SelectedDateRanges.ApplySelectionChange( preDropDownSelection, preDropDownSelection[ 0 ].StartDate,
					preDropDownSelection[ 0 ].StartDate, true, false, ref changed );

			Value = this.preDropDownValue;
			UpdateComboTextFromValue();
		}

		/// <summary>
		/// The tooltip is disposed before the edited value is committed, then AfterCloseUp fires.
		/// </summary>
		private void OnCalendarCloseUp(object sender, EventArgs e)
		{
			this.ToolTip.Dispose();

			// Closing the drop-down commits the editor's value to the control.
			if ( this.Editor.IsInEditMode )
				this.Value = this.Editor.Value;

			this.FireEvent(CalendarComboEventIds.AfterCloseUp, e);
		}

		/// <summary>
		/// The auto height is the editor's preferred height plus the top and bottom border widths.
		/// It is never less than the vertical scroll bar width or 21 pixels. For example, an editor
		/// height of 17 with 2-pixel borders gives 21.
		/// </summary>
		private int CalculateAutoSizeHeight()
		{

			int minHeight = this.Editor.GetSize( this.EmbeddableOwner, null, false, true, false ).Height;

			System.Drawing.Size size = Size.Empty;
			UIElementBorderWidths widths = DrawUtility.CalculateBorderWidths( this.BorderStyleResolved,
				Border3DSide.All );
			size.Height = widths.Top + widths.Bottom;

			minHeight += size.Height;

			minHeight = Math.Max( SystemInformation.VerticalScrollBarWidth, minHeight );

			minHeight = Math.Max ( UltraCalendarCombo.minHeight, minHeight );

			return minHeight;
		}

		/// <summary>
		/// Finds the day that becomes the value. EarliestSelectedDay takes the first day of the
		/// first range. Any other setting takes the last day of the last range that has days,
		/// stepping back over empty ranges. Returns false when nothing is selected.
		/// </summary>
		private bool GetCalculatedDateValue(ref DateTime date)
		{
			bool noSelection = false;
			switch ( this.DateSelectionType )
			{
				case Infragistics.Win.UltraWinSchedule.DateSelectionType.EarliestSelectedDay:
					if ( this.CalendarInfo.SelectedDateRanges.SelectedDaysCount == 0 )
						noSelection = true;
					else date = this.CalendarInfo.SelectedDateRanges[ 0 ].Days[ 0 ].Date;
					break;

                default:		
                case Infragistics.Win.UltraWinSchedule.DateSelectionType.LatestSelectedDay:
					UltraCalendarInfo calinfo = this.CalendarInfo;
					SelectedDateRanges ranges = calinfo.SelectedDateRanges;
					if ( ranges.SelectedDaysCount == 0 )
						noSelection = true;
					else
					{
						// SelectedDaysCount is above zero here, so stepping back always finds a
						// range that has days before the index goes below zero.
						int range = ranges.Count - 1;
						while ( ranges[ range ].Days.Count == 0 )
							range--;

						Day day = ranges[ range ].Days[ ranges[ range ].Days.Count - 1 ];

						if ( day == null )
							noSelection = true;
						else date = day.Date;
					}
					break;
			}

			return !noSelection;
		}
		#endregion Private methods

		#region Overridden trapping

		/// <summary>
		/// The default size of the control
		/// </summary>
		protected override Size DefaultSize
		{
			get
			{
				// The default width is 121 pixels, and the height is left as it is.
				return new System.Drawing.Size( 121, Height );
			}
		}


		/// <summary>
		/// Called when the font of the control changes
		/// </summary>
		/// <param name="e">event args</param>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged (e);

			this.CalendarDropDownControl.Font = this.Font;
			this.ControlUIElement.DirtyChildElements( );

			this.MetricsChanged();
			this.AdjustSizeIfPossible();

			if ( this.AutoSize )
				this.Height = this.CalculateAutoSizeHeight( );

		}
        
		/// <summary>
		/// Called when the control is resized. Closes the drop down if it is displayed.
		/// </summary>
		/// <param name="e">event args</param>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			// Resizing closes an open drop-down, because its position depends on the control's
			// bounds.
			if ( DropDownManager.IsDroppedDown( this ) )
				this.CloseUp( );
		}

        /// <summary>
        /// Occurs when the value of the RightToLeft property has been changed.
        /// </summary>
        /// <param name="e"></param>
		protected override void OnRightToLeftChanged(EventArgs e)
		{
			// invalidate
			this.ControlUIElement.Invalidate( );

			if ( DropDownManager.IsDroppedDown( this ) )
				this.CalendarDropDownUIElement.Invalidate();

			// call the base
            base.OnRightToLeftChanged(e);

		}
		#endregion Overriden trapping

		#region OnCreateControl

		/// <summary>
		/// Called when the control is created. Use this method to store
		/// the initial height of the control so we can restore the 
		/// height if the user turns off autosize.
		/// </summary>
		protected override void OnCreateControl()
		{
			// The original height is saved only once, the first time the control is created with
			// AutoSize on.
			if ( this.AutoSize )
			{
				if ( this.NonAutoSizeHeight == 0 )
					this.NonAutoSizeHeight = this.Height;
	
				this.Height = this.CalculateAutoSizeHeight( );
			}
			base.OnCreateControl ();
		}
		#endregion OnCreateControl

		#region OnEnter and OnLeave

		/// <summary>
		/// Called when the control receives the input focus
		/// </summary>
		/// <param name="e">event args</param>
		protected override void OnEnter ( EventArgs e )
		{
			base.OnEnter ( e );
 
			if ( this.dontEnterEditModeOnFocus )
				return;
			
			this.EnterEditMode( );
            this.UIElement.DirtyChildElements( true );

            if (!this.DroppedDown && this.Focused)
            {
                this.Editor.Focus();
            }
		}

		/// <summary>
		/// Called when the control loses the input focus
		/// </summary>
		/// <param name="e">event args</param>
		protected override void OnLeave ( EventArgs e )
		{
			// if the exact parse was not successful, parse the raw text here.
			if ( this.dateParseExactWasSuccessful == false )
			{
				bool success = false;
				try
				{
					DateTime parsedDate = this.ParseDateTimeString( this.rawText, out success );
					if ( success )
						this.Value = parsedDate;
				}
				catch {}
			}

			// The validation is done in OnLeave instead of OnLostFocus because
			// the in place edit is on a child control.
			//
			this.ValidateAndExitEditMode( );

			this.UIElement.DirtyChildElements( true );

			base.OnLeave( e );
		}

		#region ParseDateTimeString

		/// <summary>
		/// Falls back to reading loosely typed text when the exact parse failed. The order is: one
		/// or two digits as a day of the current month, then DateTime.Parse, then the exact
		/// no-symbol formats, then zero-padded digits. The first success wins. On failure the
		/// result is DateTime.MinValue and success is false.
		/// </summary>
		private DateTime ParseDateTimeString( string val, out bool success )
		{
			DateTime retval;
			success		= false;
			retval		= DateTime.MinValue;

			// exit if nothing happened
			if ( val == null || val == string.Empty )
				return retval;
			
			// final string
			string finalStr = StripNonLettersOrNumbers( val );
			if ( finalStr.Length == 0 )
				return retval;
			
			// Check for 1 or 2 char strings
			if ( finalStr.Length < 3 )
			{
				try
				{
					int day = int.Parse( finalStr );
					System.DateTime now = System.DateTime.Now;
					retval = new DateTime( now.Year, now.Month, day,  0, 0, 0 );				
					success = true;
					return retval;
				}
				catch {}
			}

			#region First
			// CASE #1: default parse?
			try
			{
				// Uses the thread culture with default styles. This is not the Format property or
				// DateTimeFormatInfo.
				retval = DateTime.Parse( val );
				success = true;
				return retval;
			}
			catch {}
			#endregion // First

			#region Second
			// CASE #2: exact without symbols
			retval = this.TryParseExact( finalStr, out success );
			if ( success )
				return retval;
			#endregion // Second

			#region Third

			// If there are any letters or symbols in the final string, give up.
			if ( this.HasNonNumerics( finalStr ) )
				return retval;

			// CASE #3: embellish string and try parsing that
			string embellished = this.EmbellishedDateTimeString( finalStr );
			if ( embellished == string.Empty )
				return retval;

			retval = this.TryParseExact( embellished, out success );
			if ( success )
				return retval;
			#endregion // Third
			
			return retval;
		}

		private System.DateTime TryParseExact( string strVal, out bool success )
		{
			success = false;
			System.DateTime retval = DateTime.MinValue;
			
			System.IFormatProvider provider = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;

			try
			{
				// ParseExact with a format array succeeds if any single format matches the whole
				// string. It uses DateTimeStyles.None, so no white space is allowed, which the
				// stripping step has already guaranteed.
				retval = DateTime.ParseExact( strVal, this.exactDateFormatsNoSymbols, provider, 
					System.Globalization.DateTimeStyles.None );
				success = true;
			}
			catch {}

			return retval;
		}

		/// <summary>
		/// Keeps letters and digits only. For example, "1/2/34" becomes "1234" and "Jan-5" becomes
		/// "Jan5".
		/// </summary>
		private string StripNonLettersOrNumbers( string orig )
		{
			string retval = string.Empty;
			for ( int i = 0; i < orig.Length; ++i )
			{
				if ( char.IsLetter( orig, i ) || char.IsNumber( orig, i ) )
					retval += orig.Substring( i, 1 );
			}

			return retval;
		}

		/// <summary>
		/// Uses char.IsNumber, which accepts more than ASCII 0 to 9, for example other Unicode
		/// digit forms.
		/// </summary>
		private bool HasNonNumerics( string orig )
		{
			for ( int i = 0; i < orig.Length; ++i )
			{
				if ( !char.IsNumber( orig, i ) )
					return true;
			}

			return false;
		}

		/// <summary>
		/// Turns a run of digits into a string that one of the exact no-symbol formats can read, by
		/// adding the leading zeros a user usually leaves out. Lengths other than 2 to 6 give an
		/// empty string, which the caller treats as a failure.
		/// </summary>
		private string EmbellishedDateTimeString( string val )
		{
			string retval = string.Empty;
			
			// A single char can't be embellished; longer digit strings get
			// the missing zeros filled in depending on their length.
			if ( val.Length == 1 )
				return retval;

			if ( val.Length == 2 )
				return this.ConvertedTwoChar( val );

			if ( val.Length == 3 )
				return this.ConvertedThreeChar( val );

			if ( val.Length == 4 )
				return this.ConvertedFourChar( val );

			if ( val.Length == 5 )
				return this.ConvertedFiveChar( val );

			if ( val.Length == 6 )
				return this.ConvertedSixChar( val );

			return retval;
		}

		/// <summary>
		/// Pads both digits as a one-digit month and a one-digit day. For example, "12" becomes
		/// "0102", which "MMdd" reads as January 2 when the culture puts the month first.
		/// </summary>
		private string ConvertedTwoChar( string val )
		{
			return "0" + val.Substring( 0, 1 )  + "0" + val.Substring( 1, 1 );
		}



		/// <summary>
		/// Pads a three-digit string according to the culture's order. When the month comes first,
		/// "123" becomes "0123", read as January 23. When the day comes first, "123" becomes
		/// "1203", read as day 12 of March.
		/// </summary>
		private string ConvertedThreeChar( string val )
		{
			if ( !this.DateFormatIsMonthFirst )
				return val.Substring( 0, 2 ) + "0" + val.Substring( 2, 1 );

			return "0" + val;
		}

		/// <summary>
		/// The third digit decides whether the first two digits were a single month and a single
		/// day, or the first three were. A third digit below 4 or above 6 keeps the last two digits
		/// as a year. For example, "1234" becomes "0102" + "34" = "010234", which "MMddyy" reads as
		/// January 2, 2034. A third digit from 4 to 6 splits as three digits plus a one-digit year.
		/// For example, "1254" becomes "0125" + "04" when the month comes first. This method
		/// assumes every character is a digit, because int.Parse would otherwise throw.
		/// </summary>
		private string ConvertedFourChar( string val )
		{
			string strDayCatchOne = val.Substring( 2, 1 );
			int dayCatchOne = int.Parse( strDayCatchOne );
			if ( dayCatchOne < 4 || dayCatchOne > 6 )
			{
				string emb = val.Substring( 2, 2 );
				return this.ConvertedTwoChar( val.Substring( 0, 2 ) ) + emb;
			} 
			else
			{
				string emb = val.Substring( 3, 1 );
				return this.ConvertedThreeChar( val.Substring( 0, 3 ) ) + "0" + emb;
			}
		}

		/// <summary>
		/// The first three digits are the month and day and the last two are the year. For example,
		/// "12345" becomes "0123" + "45" when the month comes first.
		/// </summary>
		private string ConvertedFiveChar( string val )
		{
			return this.ConvertedThreeChar( val.Substring( 0, 3 ) ) + val.Substring( 3, 2 );
		}

		/// <summary>
		/// The first two digits are a one-digit month and day and the last four are the year. For
		/// example, "123456" becomes "0102" + "3456".
		/// </summary>
		private string ConvertedSixChar( string val )
		{
			return this.ConvertedTwoChar( val.Substring( 0, 2 ) ) + val.Substring( 2, 4 );
		}

		#endregion // ParseDateTimeString

		/// <summary>
		/// Called when the control gets the focus
		/// </summary>
		/// <param name="e">event args</param>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);

			if ( this.dontEnterEditModeOnFocus )
				return;
            
            // If edit mode is already active, only the focus moves back to the editor. In both
            // cases the text is fully selected.
            if(!this.Editor.IsInEditMode)
			{
				CalendarComboEditorUIElement editUIElement = 
					this.UIElement.GetDescendant( typeof( CalendarComboEditorUIElement ) ) as CalendarComboEditorUIElement;

				if ( editUIElement != null )
					this.Editor.EnterEditMode( editUIElement );
			}
            else
                this.EditorWithText.Focus();
			this.EditorWithText.TextBox.SelectAll();
		}
		#endregion OnEnter and OnLeave

		#region SetBoundsCore

		/// <summary>
		/// Overrides the bounds setting so we can change the height if need be
		/// when autosizing
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <param name="specified"></param>
		[EditorBrowsable(EditorBrowsableState.Advanced) ]
		protected override void SetBoundsCore(int x, int y, int width, int height, System.Windows.Forms.BoundsSpecified specified)
		{
			// only auto-adjust the height if the control has been created. 
			// otherwise, allows the height to be set explicitly as we need to
			// have the explicit height available to set the autosizeheight
			if ( this.Created && this.autoSize )
			{
				// We only take notice of width and height
				if ( ( specified & ( System.Windows.Forms.BoundsSpecified.Width | System.Windows.Forms.BoundsSpecified.Height ) ) 
					== ( System.Windows.Forms.BoundsSpecified.Width | System.Windows.Forms.BoundsSpecified.Height ) )
				{
					height = this.CalculateAutoSizeHeight();
				}
			}

			base.SetBoundsCore(x, y, width, height, specified);
		}

		#endregion SetBoundsCore
		#region OnMouseWheel

		/// <summary>
		/// Called when the mouse wheel is moved over our control
		/// </summary>
		/// <param name="e">MouseEventArgs object that contains what we need to do our wheel thing</param>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// The mouse wheel spins the value only while the calendar is closed. Scrolling down
			// moves to earlier dates.
			if ( !DropDownManager.IsDroppedDown( this ) )
				this.Spin( e.Delta < 0 ? ScrollButton.Down : ScrollButton.Up );

			base.OnMouseWheel( e );
		}
		#endregion OnMouseWheel

		#region IProvidesEmbeddableEditor Members

		/// <summary>
		/// Hosts that embed this control get the editor copy, not the primary editor.
		/// </summary>
		EmbeddableEditorBase IProvidesEmbeddableEditor.Editor
		{
			get { return this.EditorCopy; }
		}

		#endregion

		#region Internal Property Surfacing for CalendarComboEditor

		internal void InternalMetricsChanged( )
		{
			this.MetricsChanged( );
			this.AdjustSizeIfPossible( );
		}

		internal bool InternalIsTextDirty
		{
			get { return this.isTextDirty; }
		}

		internal UltraCalendarDropDownControl InternalCalendarDropDownControl
		{
			get { return this.CalendarDropDownControl; }
		}

		internal void InternalOnCalendarCloseUp( object sender, EventArgs e )
		{
			this.OnCalendarCloseUp( sender, e );
		}

		internal object InternalPreDropDownValue
		{
			set { this.preDropDownValue = value; }
			get { return this.preDropDownValue; }
		}

		internal SelectedDateRanges InternalPreDropDownSelection
		{
			set { this.preDropDownSelection = value; }
			get { return this.preDropDownSelection; }
		}

		internal void InternalInternalEnsureVisible( Month month )
		{
			this.InternalEnsureVisible( month );
		}

		#endregion // Internal Property Surfacing for CalendarComboEditor

		#region EditorKeyDownEventHandler, EditorKeyPressEventHandler, EditorKeyUpEventHandler

		/// <summary>
		/// Used as the EventHandler for the editor key down event.
		/// </summary>
		protected KeyEventHandler EditorKeyDownEventHandler
		{
			get
			{
				if ( null == this.editorKeyDownEventHandler )
					this.editorKeyDownEventHandler = new KeyEventHandler( this.OnEditorKeyDown );

				return this.editorKeyDownEventHandler;
			}
		}

		/// <summary>
		/// Used as the EventHandler for the editor key press event.
		/// </summary>
		protected KeyPressEventHandler EditorKeyPressEventHandler
		{
			get
			{
				if ( null == this.editorKeyPressEventHandler )
					this.editorKeyPressEventHandler = new KeyPressEventHandler( this.OnEditorKeyPress );

				return this.editorKeyPressEventHandler;
			}
		}

		/// <summary>
		/// Used as the handler for the editor key up event.
		/// </summary>
		protected KeyEventHandler EditorKeyUpEventHandler
		{
			get 
			{ 
				if ( null == this.editorKeyUpEventHandler )
					this.editorKeyUpEventHandler = new KeyEventHandler( this.OnEditorKeyUp );

				return this.editorKeyUpEventHandler; 
			}
		}


		/// <summary>
		/// Handles dialog keys and the drop down key and forwards the event to the control.
		/// </summary>
		/// <param name="sender">Object that sent the event.</param>
		/// <param name="args">Key event arguments.</param>
		protected virtual void OnEditorKeyDown(object sender, KeyEventArgs args)
		{
			// If this key represents a dialog key then let the base process it.
			//
			if ( args.KeyData == Keys.Tab || args.KeyData == ( Keys.Tab|Keys.Shift ) )
			{
				// wrap in try/finally since there might be derived classes
				// that respond to certain events on which we have no Form
				// to call ProcessDialogKey on
				//
				try
				{
						
					if ( this.Parent is UserControl )
					{
						this.dontEnterEditModeOnFocus = true;
						try
						{
							UIPermission permission = null;
							if ( DisposableObject.HasSamePublicKey( this.GetType() ) )
							{
								permission = new System.Security.Permissions.UIPermission( System.Security.Permissions.UIPermissionWindow.AllWindows );
								permission.Assert();
							}
							if ( !this.Focus() )
								return;
							if ( permission != null )
								System.Security.CodeAccessPermission.RevertAssert();
						}
						catch (System.Security.SecurityException ) {}

						args.Handled = this.ProcessDialogKey( args.KeyData );
						return;									
					}
				}
				finally
				{
					this.dontEnterEditModeOnFocus = false;
				}
			}

			// if someone wants us to drop down with the keyboard, do so
			if ( args.KeyCode == Keys.Down && !this.DroppedDown )
			{
				this.DropDown();
				args.Handled = true;
			}

			this.OnKeyDown( args );
		}

		/// <summary>
		/// This method actually just forwards the event since the control has no keyboard
		/// interface.
		/// </summary>
		/// <param name="sender">Object that sent the event.</param>
		/// <param name="args">Key press event arguments.</param>
		protected virtual void OnEditorKeyPress(object sender, KeyPressEventArgs args)
		{
			this.OnKeyPress( args );
		}

		/// <summary>
		/// This method actually just forwards the event since the control has no keyboard
		/// interface.
		/// </summary>
		/// <param name="sender">Object that sent the event.</param>
		/// <param name="args">Key event arguments.</param>
		protected virtual void OnEditorKeyUp(object sender, KeyEventArgs args)
		{
			this.OnKeyUp( args );
		}

		#endregion EditorKeyDownEventHandler, EditorKeyPressEventHandler, EditorKeyUpEventHandler

		internal void EnterEditMode()
		{
			// The editor element exists only once child elements are built, so they are built
			// before it is looked up.
			if ( this.UIElement.ChildElements.Count == 0 )
			{
				this.UIElement.VerifyChildElements( true );
			}

			CalendarComboEditorUIElement editUIElement = 
				this.UIElement.GetDescendant( typeof( CalendarComboEditorUIElement ) ) as CalendarComboEditorUIElement;

			if ( editUIElement != null && !this.Editor.IsInEditMode )
			{
				this.Editor.EnterEditMode( editUIElement );

				if ( this.Editor.IsInEditMode )
				{
					try
					{
						UIPermission permission = null;
						if ( DisposableObject.HasSamePublicKey( this.GetType() ) )
						{
							permission = new System.Security.Permissions.UIPermission( System.Security.Permissions.UIPermissionWindow.AllWindows );
							permission.Assert();
						}

						this.Editor.Focus();

						if ( permission != null )
							System.Security.CodeAccessPermission.RevertAssert();
					}
					catch ( System.Security.SecurityException ) {}
				}
			}
		}
        
        #region OnBeginInit

		/// <summary>
		/// Invoked by BeginInit.
		/// </summary>
		protected virtual void OnBeginInit()
		{
		}

		#endregion OnBeginInit
		#region OnEndInit

		/// <summary>
		/// Invoked by EndInit.
		/// </summary>
		protected virtual void OnEndInit()
		{
		}

		#endregion OnEndInit

		#region SuspendAutoCloseUp, ResumeAutoCloseUp

		/// <summary>
		/// Suspends the automatic closing of the drop down.
		/// </summary>
		public void SuspendAutoCloseUp( )
		{
			// The suspended flag stays set, and a selection click leaves the drop-down open,
			// until ResumeAutoCloseUp.
			CalendarComboEditor ceditor = this.Editor as CalendarComboEditor;
			ceditor.SuspendAutoCloseUp( );
			this.autoCloseUpSuspened = true;
		}

		/// <summary>
		/// Resumes the automatic closing of the drop down.
		/// </summary>
		public void ResumeAutoCloseUp( )
		{
			CalendarComboEditor ceditor = this.Editor as CalendarComboEditor;
			ceditor.ResumeAutoCloseUp( );
			this.autoCloseUpSuspened = false;
		}

		#endregion // SuspendAutoCloseUp, ResumeAutoCloseUp

        #region EmbeddedDropDownControlHandle

        /// <summary>
		/// Use this property to obtain the handle of the embedded DropDownControl. This will allow you to show the DropDownControl
		/// using the ShowWindow method call of the standard win32 call set. This property is readonly.
		/// </summary>
		public IntPtr EmbeddedDropDownControlHandle 
		{ 
			get
			{
				return this.CalendarDropDownControl.Handle;
			}
		}

		#endregion EmbeddedDropDownControlHandle

		#region ComboMetricsClass

		internal partial class ComboMetricsClass : UltraMonthViewMultiBase.MetricInfo
		{
			private Size				dateButtonSize;
			private Size				dateButtonSizeActual;
			private Size				dateButtonAreaSpacing;
			private Size				dateButtonAreaPadding;
			private Size				dateButtonTextAdjustment;
			private bool				isDateButtonAreaTooSmall;
			private Size				dateButtonAreaSize;
			private int					visibleDateButtonCount;
			private int					interButtonSpacing;
			private int					interButtonSpacingExtra;
			private Size				totalButtonAreaSize;
			private Size				totalCalendarSize;
			/// <summary>
			/// Starts at int.MinValue, so that it can be compared with the control's
			/// dropDownMetricsVersion stamp.
			/// </summary>
			private int					comboMetricsVersion		= int.MinValue;
			private bool				isUpdatingCache			= false;
			private UltraCalendarCombo	owningControl			= null;

			internal ComboMetricsClass( UltraCalendarCombo calendarCombo ) : base( calendarCombo )
			{
				if ( null == calendarCombo )
					throw new ArgumentNullException();

				this.owningControl = calendarCombo;
			}

			public UltraCalendarCombo CalendarCombo
			{
				get { return this.owningControl; }
			}

			public Size TotalCalendarSize
			{
				get
				{
					this.UpdateSizeCache( );
					this.UpdateComboSizeCache( );
					return this.totalCalendarSize;
				}
			}

			public Size TotalButtonAreaSize
			{
				get
				{
					this.UpdateSizeCache( );
					this.UpdateComboSizeCache( );
					return this.totalButtonAreaSize;
				}
			}

			public int InterButtonSpacing
			{
				get
				{
					this.UpdateSizeCache( );
					this.UpdateComboSizeCache( );
					return this.interButtonSpacing;
				}
			}

			public int InterButtonSpacingExtra
			{
				get
				{
					this.UpdateSizeCache( );
					this.UpdateComboSizeCache( );
					return this.interButtonSpacingExtra;
				}
			}

			public int VisibleDateButtonCount
			{
				get
				{
					this.UpdateSizeCache( );
					this.UpdateComboSizeCache( );
					return this.visibleDateButtonCount;
				}
			}

			public Size DateButtonSize
			{
				get
				{
					this.UpdateSizeCache( );
					this.UpdateComboSizeCache( );
					return this.dateButtonSize;
				}
			}

			public Size DateButtonSizeActual
			{
				get
				{
					this.UpdateSizeCache( );
					this.UpdateComboSizeCache( );
					return this.dateButtonSizeActual;
				}
			}

			public Size DateButtonAreaSpacing
			{
				get
				{
					this.UpdateSizeCache( );
					this.UpdateComboSizeCache( );
					return this.dateButtonAreaSpacing;
				}
			}

			public Size DateButtonAreaPadding
			{
				get
				{
					this.UpdateSizeCache( );
					this.UpdateComboSizeCache( );
					return this.dateButtonAreaPadding;
				}
			}

			public Size DateButtonTextAdjustment
			{
				get
				{
					this.UpdateSizeCache( );
					this.UpdateComboSizeCache( );
					return this.dateButtonTextAdjustment;
				}
			}

			public bool IsDateButtonAreaTooSmall
			{
				get
				{
					this.UpdateSizeCache( );
					this.UpdateComboSizeCache( );
					return this.isDateButtonAreaTooSmall;
				}
			}

			public Size DateButtonAreaSize
			{
				get
				{
					this.UpdateSizeCache( );
					this.UpdateComboSizeCache( );
					return this.dateButtonAreaSize;
				}
			}

			/// <summary>
			/// The full drop-down height is the month area plus the date button area when that area
			/// is shown.
			/// </summary>
			public override Size SizeToShowAllMonths
			{
				get
				{
					Size size = base.SizeToShowAllMonths;

					this.UpdateComboSizeCache( );

					// add the height of the date button area if it is displayed
					if ( this.CalendarCombo.DateButtonAreaVisible )
						size.Height += this.TotalButtonAreaSize.Height;

					return size;
				}
			}

			public override Size GetPotentialControlSize( int columns, int rows, DayOfWeekDisplayStyle dayOfWeekDisplayStyle, ResizeMode resizeMode, UIElementBorderStyle borderStyleControl, UIElementBorderStyle borderStyleCalendar )
			{
				this.UpdateSizeCache( );
				this.UpdateComboSizeCache( );

				Size size = base.GetPotentialControlSize( columns, rows, dayOfWeekDisplayStyle, resizeMode, borderStyleControl, borderStyleCalendar );

				if ( this.CalendarCombo.DateButtonAreaVisible )
					size.Height += this.TotalButtonAreaSize.Height;

				return size;
			}

			/// <summary>
			/// The button area height and its spacing above and below are taken from the available
			/// height, so the months do not overlap the buttons.
			/// </summary>
			protected override Size internalGetMaxMonthSize( int width, int height, out int monthsWide, out int monthsHigh )
			{
				this.UpdateComboSizeCache( );

				// leave room for the date button area
				if ( this.CalendarCombo.DateButtonAreaVisible )
				{
					height -= this.DateButtonAreaSpacing.Height * 2;
					height -= this.DateButtonAreaSize.Height;
				}

				return base.internalGetMaxMonthSize( width, height, out monthsWide, out monthsHigh );
			}

			/// <summary>
			/// Every button is sized to fit the widest and tallest visible caption in the resolved
			/// button font, plus 2 pixels of width and a raised border. With no visible buttons the
			/// size is 0 × 0.
			/// </summary>
			private Size GetButtonSize( )
			{
				if ( this.CalendarCombo.DateButtons.Count == 0 )
					return new Size( 0, 0 );

				AppearanceData appearance = new AppearanceData( );
				AppearancePropFlags requestedProps = AppearancePropFlags.FontData;
				this.CalendarCombo.ResolveDateButtonAppearace( ref appearance, ref requestedProps );

				Font font = this.CalendarCombo.Font;
				Font createdFont = appearance.CreateFont( font );
				if ( null != createdFont )
					font = createdFont;

				int maxHeight = 0;
				int maxWidth = 0;
				this.visibleDateButtonCount = 0;

				using ( Graphics graphics = DrawUtility.CreateReferenceGraphics( this.CalendarCombo ) )
				{
					// measure the captions of the visible buttons
					foreach ( DateButton button in this.CalendarCombo.DateButtons )
					{
						if ( !button.Visible )
							continue;

						Size textSize = this.MeasureString( button.Caption, font, graphics );
						maxHeight = Math.Max( textSize.Height, maxHeight );
						maxWidth = Math.Max( textSize.Width, maxWidth );
						this.visibleDateButtonCount++;
					}

					this.dateButtonTextAdjustment = this.GetTextUIElementAdjustment( font, graphics );
				}

				// The font is disposed only when it was created here. The control's own Font stays
				// untouched.
				if ( null != createdFont )
					createdFont.Dispose( );

				if ( this.visibleDateButtonCount == 0 )
					return new Size( 0, 0 );

				Size buttonSize = new Size( maxWidth + 2, maxHeight );
				this.AdjustSizeForBorder( ref buttonSize, UIElementBorderStyle.Raised, false );
				return buttonSize;
			}
		}

		#endregion ComboMetricsClass
	}
}
