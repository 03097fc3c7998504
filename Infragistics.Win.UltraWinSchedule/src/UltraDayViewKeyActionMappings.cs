using System;
using System.Collections;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using Infragistics.Shared;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinSchedule
{
	#region UltraDayViewKeyActionMapping class

	/// <summary>
	/// Maps one key, with the view states and modifier keys it depends on, to an
	/// UltraDayViewAction. States are passed to the base as long bit flags, so combined
	/// UltraDayViewState values act as masks.
	/// </summary>
	public class UltraDayViewKeyActionMapping : KeyActionMappingBase
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="UltraDayViewKeyActionMapping"/> class.
		/// </summary>
		public UltraDayViewKeyActionMapping( Keys keyCode, UltraDayViewAction actionCode, UltraDayViewState stateDisallowed, UltraDayViewState stateRequired, SpecialKeys specialKeysDisallowed, SpecialKeys specialKeysRequired )
			: base( keyCode, actionCode, (long)stateDisallowed, (long)stateRequired, specialKeysDisallowed, specialKeysRequired )
		{
		}
		#endregion Constructor

		#region ActionCode

		/// <summary>
		/// Gets or sets the <see cref="UltraDayViewAction"/> that will be generated when the this <see cref="KeyActionMappingBase.KeyCode"/> and <see cref="KeyActionMappingBase.SpecialKeysDisallowed"/> combination is pressed, unless a specified state or focus condition exists.
		/// </summary>
		/// <exception cref="ArgumentException">The specified <see cref="UltraDayViewAction"/> is not a defined <see cref="UltraDayViewAction"/></exception>
		public new UltraDayViewAction ActionCode
		{
			get
			{
				// The base stores the action untyped, so this cast relies on the setter having
				// accepted only UltraDayViewAction values.
				return (UltraDayViewAction)base.ActionCode;
			}
            set 
            {
				// Rejects undefined values, including numeric casts outside the enum. Because
				// IsDefined is used, an OR of two actions is rejected too.
				if ( !Enum.IsDefined( typeof(UltraDayViewAction), value ) )
				{
					throw new ArgumentException(SR.GetString("LE_ArgumentException_84"));
                }

				// This is only reached after validation, so the base never holds an undefined
				// action through this property.
				base.ActionCode = value;
			}
		}

		#endregion ActionCode
		
		#region StateDisallowed

		/// <summary>
		/// Gets or sets the <see cref="UltraDayViewState"/> that must not exist for the <see cref="UltraDayViewAction"/> to be generated. NOTE: the state can equal <b>[0]</b>, which means that no states are disallowed (there needs to exist a state that is explicitly disallowed).
		/// </summary>
		public new UltraDayViewState StateDisallowed
		{
			get
			{
				return (UltraDayViewState)base.StateDisallowed;
			}
			set
			{
				// Stored widened to long to match the base, which tests states as bit masks. Zero
				// means no state is disallowed.
				base.StateDisallowed = (long)value;
			}
		}
		#endregion StateDisallowed

		#region StateRequired

		/// <summary>
		/// Gets or sets the <see cref="UltraDayViewState"/> that must exist for the <see cref="UltraDayViewAction"/> to be generated. NOTE: the state can equal <b>[0]</b>, which means that no states are required (there needs to exist a state that is explicitly required).
		/// </summary>
		public new UltraDayViewState StateRequired
		{
			get
			{
				return (UltraDayViewState)base.StateRequired;
			}
			set
			{
				// Zero means no state is required. Non-zero flags must all be present for the
				// mapping to apply.
				base.StateRequired = (long)value;
			}
		}
		#endregion StateRequired
	}

	#endregion UltraDayViewKeyActionMapping class

	#region UltraDayViewKeyActionMappings class

	/// <summary>
	/// The collection of key mappings for the day view. The base is given 75 as its initial size.
	/// </summary>
	public class UltraDayViewKeyActionMappings: KeyActionMappingsBase
	{
		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="UltraDayViewKeyActionMappings"/> class.
		/// </summary>
		public UltraDayViewKeyActionMappings() : base(75)
		{
		}
		#endregion Constructor

		#region LoadDefaultMappings

		/// <summary>
		/// Loads all of the default <see cref="UltraDayViewKeyActionMapping"/>s.
		/// </summary>
		public override void LoadDefaultMappings()
		{
			// Right and Left each appear twice, and the pair is kept apart by VisibleDaySelected.
			// A time-slot move requires TimeSlotSelected and disallows VisibleDaySelected, while
			// the day move requires VisibleDaySelected. Dropping that disallowed flag would let
			// one key press match both mappings.
			UltraDayViewKeyActionMapping[] defaultMappings = 
				new UltraDayViewKeyActionMapping[]
				{
					// (SelectNextAppointment)
					new UltraDayViewKeyActionMapping
						(
						Keys.Tab,													// keyCode
						UltraDayViewAction.SelectNextAppointment,					// actionCode
						UltraDayViewState.None,										// stateDisallowed,
						UltraDayViewState.None,										// stateRequired,
						SpecialKeys.None,											// specialKeysDisallowed
						SpecialKeys.None											// specialKeysRequired
						),

					// (SameTimeSlotNextDay)
					new UltraDayViewKeyActionMapping
						(
						Keys.Right,													// keyCode
						UltraDayViewAction.SameTimeSlotNextDay,						// actionCode
						UltraDayViewState.AppointmentInEdit | UltraDayViewState.VisibleDaySelected,		// stateDisallowed,
						UltraDayViewState.TimeSlotSelected,							// stateRequired,
						SpecialKeys.None,											// specialKeysDisallowed
						SpecialKeys.None											// specialKeysRequired
						),

					// (SameTimeSlotPreviousDay)
					new UltraDayViewKeyActionMapping
						(
						Keys.Left,													// keyCode
						UltraDayViewAction.SameTimeSlotPreviousDay,					// actionCode
						UltraDayViewState.AppointmentInEdit | UltraDayViewState.VisibleDaySelected,		// stateDisallowed,
						UltraDayViewState.TimeSlotSelected,							// stateRequired,
						SpecialKeys.None,											// specialKeysDisallowed
						SpecialKeys.None											// specialKeysRequired
						),

					// (PreviousTimeSlot)
					new UltraDayViewKeyActionMapping
						(
						Keys.Up,													// keyCode
						UltraDayViewAction.PreviousTimeSlot,						// actionCode
						UltraDayViewState.AppointmentInEdit,										// stateDisallowed,
						UltraDayViewState.TimeSlotSelected,							// stateRequired,
						SpecialKeys.None,											// specialKeysDisallowed
						SpecialKeys.None											// specialKeysRequired
						),

					// (NextTimeSlot)
					new UltraDayViewKeyActionMapping
						(
						Keys.Down,													// keyCode
						UltraDayViewAction.NextTimeSlot,							// actionCode
						UltraDayViewState.AppointmentInEdit,										// stateDisallowed,
						UltraDayViewState.TimeSlotSelected,							// stateRequired,
						SpecialKeys.None,											// specialKeysDisallowed
						SpecialKeys.None											// specialKeysRequired
						),

					// (FirstWorkingHourTimeSlot)
					new UltraDayViewKeyActionMapping
						(
						Keys.Home,													// keyCode
						UltraDayViewAction.FirstWorkingHourTimeSlot,				// actionCode
						UltraDayViewState.AppointmentInEdit,										// stateDisallowed,
						UltraDayViewState.None,										// stateRequired,
						SpecialKeys.None,											// specialKeysDisallowed
						SpecialKeys.None											// specialKeysRequired
						),

					// (LastWorkingHourTimeSlot)
					new UltraDayViewKeyActionMapping
						(
						Keys.End,													// keyCode
						UltraDayViewAction.LastWorkingHourTimeSlot,					// actionCode
						UltraDayViewState.AppointmentInEdit,										// stateDisallowed,
						UltraDayViewState.None,										// stateRequired,
						SpecialKeys.None,											// specialKeysDisallowed
						SpecialKeys.None											// specialKeysRequired
						),

					// (PageUp)
					new UltraDayViewKeyActionMapping
						(
						Keys.PageUp,												// keyCode
						UltraDayViewAction.PageUp,									// actionCode
						UltraDayViewState.None,										// stateDisallowed,
						UltraDayViewState.None,										// stateRequired,
						SpecialKeys.None,											// specialKeysDisallowed
						SpecialKeys.None											// specialKeysRequired
						),

					// (PageDown)
					new UltraDayViewKeyActionMapping
						(
						Keys.PageDown,												// keyCode
						UltraDayViewAction.PageDown,								// actionCode
						UltraDayViewState.None,										// stateDisallowed,
						UltraDayViewState.None,										// stateRequired,
						SpecialKeys.None,											// specialKeysDisallowed
						SpecialKeys.None											// specialKeysRequired
						),

					// (NextVisibleDay)
					new UltraDayViewKeyActionMapping
						(
						Keys.Right,													// keyCode
						UltraDayViewAction.NextVisibleDay,							// actionCode
						UltraDayViewState.AppointmentInEdit,										// stateDisallowed,
						UltraDayViewState.VisibleDaySelected,						// stateRequired,
						SpecialKeys.None,											// specialKeysDisallowed
						SpecialKeys.None											// specialKeysRequired
						),

					// (PreviousVisibleDay)
					new UltraDayViewKeyActionMapping
						(
						Keys.Left,													// keyCode
						UltraDayViewAction.PreviousVisibleDay,						// actionCode
						UltraDayViewState.AppointmentInEdit,										// stateDisallowed,
						UltraDayViewState.VisibleDaySelected,						// stateRequired,
						SpecialKeys.None,											// specialKeysDisallowed
						SpecialKeys.None											// specialKeysRequired
						),

					// (DeleteSelectedAppointments)
					new UltraDayViewKeyActionMapping
						(
						Keys.Delete,												// keyCode
						UltraDayViewAction.DeleteSelectedAppointments,				// actionCode
						UltraDayViewState.AppointmentInEdit,										// stateDisallowed,
						UltraDayViewState.AppointmentsSelected,						// stateRequired,
						SpecialKeys.None,											// specialKeysDisallowed
						SpecialKeys.None											// specialKeysRequired
						),

					// (EndCurrentEditSaveChanges)
					new UltraDayViewKeyActionMapping
						(
						Keys.Enter,													// keyCode
						UltraDayViewAction.EndCurrentEditSaveChanges,				// actionCode
						UltraDayViewState.None,											// stateDisallowed,
						UltraDayViewState.AppointmentInEdit,							// stateRequired,
						SpecialKeys.All,													// specialKeysDisallowed
						SpecialKeys.None											// specialKeysRequired
						),

					// (EndCurrentEditDiscardChanges)
					new UltraDayViewKeyActionMapping
						(
						Keys.Escape,												// keyCode
						UltraDayViewAction.EndCurrentEditDiscardChanges,			// actionCode
						UltraDayViewState.None,											// stateDisallowed,
						UltraDayViewState.AppointmentInEdit,							// stateRequired,
						SpecialKeys.All,													// specialKeysDisallowed
						SpecialKeys.None											// specialKeysRequired
						),

					// (EnterEditMode)
					new UltraDayViewKeyActionMapping
						(
						Keys.F2,													// keyCode
						UltraDayViewAction.EnterEditMode,							// actionCode
						UltraDayViewState.AppointmentInEdit | UltraDayViewState.ResizingAppointment | UltraDayViewState.DraggingAppointments,		// stateDisallowed,
						UltraDayViewState.AppointmentsSelected,						// stateRequired,
						SpecialKeys.All,										// specialKeysDisallowed
						SpecialKeys.None											// specialKeysRequired
						)
				};

			// Mappings are added in array order. When more than one mapping for the same key
			// matches the current state, this order may decide which action runs.
			foreach ( UltraDayViewKeyActionMapping mapping in defaultMappings )
				this.Add( mapping );
		}

		#endregion LoadDefaultMappings	

		#region this

		/// <summary>
		/// Indexer property.
		/// </summary>
		public new UltraDayViewKeyActionMapping this[ int index ]
		{
			get
			{
				// Loads the default mappings on first access, so an index refers to the collection
				// after defaults are present.
				this.VerifyMappingsAreLoaded();
				return (UltraDayViewKeyActionMapping)this.GetItem( index );
			}
			set
			{
				this.VerifyMappingsAreLoaded();
				// The value is written straight to the list without a type check, unlike the
				// ActionCode setter.
				this.List[ index ] = value;
			}
		}

		#endregion this

		#region GetEnumerator

		/// <summary>
		/// Returns the enumerator.
		/// </summary>
		public new UltraDayViewKeyActionMappingEnumerator GetEnumerator( )
		{
			// Loads the defaults before enumerating, so enumeration never starts on a collection
			// that has not been loaded.
			this.VerifyMappingsAreLoaded();
			return new UltraDayViewKeyActionMappingEnumerator( this );
		}

		#endregion GetEnumerator

		#region CopyTo

		/// <summary>
		/// Copies the collection to an array.
		/// </summary>
		public void CopyTo( UltraDayViewKeyActionMapping[] array, int index )
		{
			base.CopyTo( ( System.Array )array, index );
		}

		#endregion CopyTo

		#region CreateActionStateMappingsCollection

		/// <summary>
		/// Creates the <see cref="ActionStateMappings"/> set that governs the logic used when determining whether or not to generate an action.
		/// </summary>
		protected override KeyActionMappingsBase.ActionStateMappingsCollection CreateActionStateMappingsCollection()
		{
			// These entries repeat the state rules of the default key mappings and are kept per
			// action, so they still apply when a user remaps keys. The one exception is
			// SelectNextAppointment, which requires TimeSlotSelected and disallows editing here,
			// although its Tab mapping has no state rules. If a mapping's states change, the
			// matching entry here must be kept consistent with it.
			KeyActionMappingsBase.ActionStateMapping[] defaultActionStateMappings =
				new KeyActionMappingsBase.ActionStateMapping[]
				{
					// (SelectNextAppointment)
					new KeyActionMappingsBase.ActionStateMapping(
						UltraDayViewAction.SelectNextAppointment,						// actionCode
						(long)UltraDayViewState.AppointmentInEdit,							// stateDisallowed,
						(long)UltraDayViewState.TimeSlotSelected),							// stateRequired,
				
					// (SameTimeSlotNextDay)
					new KeyActionMappingsBase.ActionStateMapping(
						UltraDayViewAction.SameTimeSlotNextDay,						// actionCode
						(long)UltraDayViewState.AppointmentInEdit | (long)UltraDayViewState.VisibleDaySelected,			// stateDisallowed,
						(long)UltraDayViewState.TimeSlotSelected),				// stateRequired,
				
					// (SameTimeSlotPreviousDay)
					new KeyActionMappingsBase.ActionStateMapping(
						UltraDayViewAction.SameTimeSlotPreviousDay,					// actionCode
						(long)UltraDayViewState.AppointmentInEdit | (long)UltraDayViewState.VisibleDaySelected,			// stateDisallowed,
						(long)UltraDayViewState.TimeSlotSelected),				// stateRequired,
				
					// (PreviousTimeSlot)
					new KeyActionMappingsBase.ActionStateMapping(
						UltraDayViewAction.PreviousTimeSlot,							// actionCode
						(long)UltraDayViewState.AppointmentInEdit,								// stateDisallowed,
						(long)UltraDayViewState.TimeSlotSelected),				// stateRequired,
				
					// (NextTimeSlot)
					new KeyActionMappingsBase.ActionStateMapping(
						UltraDayViewAction.NextTimeSlot,								// actionCode
						(long)UltraDayViewState.AppointmentInEdit,								// stateDisallowed,
						(long)UltraDayViewState.TimeSlotSelected),				// stateRequired,
				
					// (FirstWorkingHourTimeSlot)
					new KeyActionMappingsBase.ActionStateMapping(
						UltraDayViewAction.FirstWorkingHourTimeSlot,					// actionCode
						(long)UltraDayViewState.AppointmentInEdit,								// stateDisallowed,
						(long)UltraDayViewState.None),							// stateRequired,
				
					// (LastWorkingHourTimeSlot)
					new KeyActionMappingsBase.ActionStateMapping(
						UltraDayViewAction.LastWorkingHourTimeSlot,					// actionCode
						(long)UltraDayViewState.AppointmentInEdit,								// stateDisallowed,
						(long)UltraDayViewState.None),							// stateRequired,
				
					// (PageUp)
					new KeyActionMappingsBase.ActionStateMapping(
						UltraDayViewAction.PageUp,									// actionCode
						(long)UltraDayViewState.None,							// stateDisallowed,
						(long)UltraDayViewState.None),							// stateRequired,
				
					// (PageDown)
					new KeyActionMappingsBase.ActionStateMapping(
						UltraDayViewAction.PageDown,									// actionCode
						(long)UltraDayViewState.None,							// stateDisallowed,
						(long)UltraDayViewState.None),							// stateRequired,
				
					// (NextVisibleDay)
					new KeyActionMappingsBase.ActionStateMapping(
						UltraDayViewAction.NextVisibleDay,							// actionCode
						(long)UltraDayViewState.AppointmentInEdit,								// stateDisallowed,
						(long)UltraDayViewState.VisibleDaySelected),				// stateRequired,
				
					// (PreviousVisibleDay)
					new KeyActionMappingsBase.ActionStateMapping(
						UltraDayViewAction.PreviousVisibleDay,						// actionCode
						(long)UltraDayViewState.AppointmentInEdit,								// stateDisallowed,
						(long)UltraDayViewState.VisibleDaySelected),				// stateRequired,
				
					// (DeleteSelectedAppointments)
					new KeyActionMappingsBase.ActionStateMapping(
						UltraDayViewAction.DeleteSelectedAppointments,				// actionCode
						(long)UltraDayViewState.AppointmentInEdit,								// stateDisallowed,
						(long)UltraDayViewState.AppointmentsSelected),			// stateRequired,

					// (EndCurrentEditSaveChanges)
					new KeyActionMappingsBase.ActionStateMapping(
						UltraDayViewAction.EndCurrentEditSaveChanges,			// actionCode
						0,														// stateDisallowed,
						(long)UltraDayViewState.AppointmentInEdit),								// stateRequired,
				
					// (EndCurrentEditDiscardChanges)
					new KeyActionMappingsBase.ActionStateMapping(
						UltraDayViewAction.EndCurrentEditDiscardChanges,		// actionCode
						0,														// stateDisallowed,
						(long)UltraDayViewState.AppointmentInEdit),								// stateRequired,
				
					// (EnterEditMode)
					new KeyActionMappingsBase.ActionStateMapping(
						UltraDayViewAction.EnterEditMode,						// actionCode
						(long)UltraDayViewState.AppointmentInEdit | (long)UltraDayViewState.ResizingAppointment | (long)UltraDayViewState.DraggingAppointments,				// stateDisallowed,
						(long)UltraDayViewState.AppointmentsSelected)				// stateRequired,
				};

			// Builds a fresh collection each call from the array above.
			return new KeyActionMappingsBase.ActionStateMappingsCollection( defaultActionStateMappings );
		}

		#endregion CreateActionStateMappingsCollection

		#region UltraDayViewKeyActionMappingEnumarator class

		/// <summary>
		/// A type-safe enumerator.
		/// </summary>
		public class UltraDayViewKeyActionMappingEnumerator : DisposableObjectEnumeratorBase
		{
			public UltraDayViewKeyActionMappingEnumerator( UltraDayViewKeyActionMappings mappings ) : base( mappings )
			{
			}

			public UltraDayViewKeyActionMapping Current
			{
				// Casts the untyped current item, so only UltraDayViewKeyActionMapping items may
				// be in the collection.
				get	{ return (UltraDayViewKeyActionMapping)((IEnumerator)this).Current; }
			}
		}

		#endregion UltraDayViewKeyActionMappingEnumarator class
	}

	#endregion UltraDayViewKeyActionMappings class		
}
