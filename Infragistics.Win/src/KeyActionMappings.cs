using System;
using System.Collections;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win
{
	/// <summary>
	/// Maps a key, in control states and with modifier keys, to an action of a control. States
	/// are bit masks: every StateRequired bit must be in the current state, no StateDisallowed
	/// bit may be.
	/// </summary>
	public abstract class KeyActionMappingBase
	{
		private Keys keyCode;
		private Enum actionCode;
		private long stateDisallowed, stateRequired;
		private SpecialKeys specialKeysDisallowed, specialKeysRequired;

		protected KeyActionMappingBase( Keys keyCode, Enum actionCode, long stateDisallowed, long stateRequired,
			SpecialKeys specialKeysDisallowed, SpecialKeys specialKeysRequired )
		{
			this.keyCode = keyCode;
			this.actionCode = actionCode;
			this.stateDisallowed = stateDisallowed;
			this.stateRequired = stateRequired;
			this.specialKeysDisallowed = specialKeysDisallowed;
			this.specialKeysRequired = specialKeysRequired;
		}

		public Keys KeyCode { get { return this.keyCode; } set { this.keyCode = value; } }

		public Enum ActionCode { get { return this.actionCode; } set { this.actionCode = value; } }

		public long StateDisallowed { get { return this.stateDisallowed; } set { this.stateDisallowed = value; } }

		public long StateRequired { get { return this.stateRequired; } set { this.stateRequired = value; } }

		public SpecialKeys SpecialKeysDisallowed { get { return this.specialKeysDisallowed; } set { this.specialKeysDisallowed = value; } }

		public SpecialKeys SpecialKeysRequired { get { return this.specialKeysRequired; } set { this.specialKeysRequired = value; } }

		/// <summary>
		/// True when the mapping applies to keyCode in currentState with the modifiers pressed.
		/// </summary>
		internal bool Matches( Keys keyCode, long currentState, SpecialKeys modifiers )
		{
			return keyCode == this.keyCode
				&& ( currentState & this.stateRequired ) == this.stateRequired
				&& ( currentState & this.stateDisallowed ) == 0
				&& ( modifiers & this.specialKeysRequired ) == this.specialKeysRequired
				&& ( modifiers & this.specialKeysDisallowed ) == 0;
		}
	}

	/// <summary>
	/// The key mappings of a control. The defaults are loaded on first use; the action state
	/// mappings say in which states an action may run at all (whatever key asks for it).
	/// </summary>
	public abstract class KeyActionMappingsBase : CollectionBase
	{
		private bool mappingsLoaded;
		private ActionStateMappingsCollection actionStateMappings;

		protected KeyActionMappingsBase( int initialCapacity )
		{
			this.InnerList.Capacity = initialCapacity;
		}

		/// <summary>
		/// Adds the control's default mappings.
		/// </summary>
		public abstract void LoadDefaultMappings();

		/// <summary>
		/// The action state mappings of the control.
		/// </summary>
		protected abstract ActionStateMappingsCollection CreateActionStateMappingsCollection();

		/// <summary>
		/// Loads the default mappings once.
		/// </summary>
		protected void VerifyMappingsAreLoaded()
		{
			if ( this.mappingsLoaded )
				return;

			this.mappingsLoaded = true;
			this.LoadDefaultMappings();
		}

		public int Add( KeyActionMappingBase mapping )
		{
			this.VerifyMappingsAreLoaded();
			return this.List.Add( mapping );
		}

		protected KeyActionMappingBase GetItem( int index )
		{
			return (KeyActionMappingBase)this.List[index];
		}

		public KeyActionMappingBase this[int index]
		{
			get
			{
				this.VerifyMappingsAreLoaded();
				return this.GetItem( index );
			}
		}

		public void CopyTo( Array array, int index )
		{
			this.VerifyMappingsAreLoaded();
			this.List.CopyTo( array, index );
		}

		/// <summary>
		/// The modifier keys pressed with keyData.
		/// </summary>
		private static SpecialKeys ModifiersOf( Keys keyData )
		{
			SpecialKeys modifiers = SpecialKeys.None;
			if ( 0 != ( keyData & Keys.Shift ) ) modifiers |= SpecialKeys.Shift;
			if ( 0 != ( keyData & Keys.Control ) ) modifiers |= SpecialKeys.Ctrl;
			if ( 0 != ( keyData & Keys.Alt ) ) modifiers |= SpecialKeys.Alt;
			return modifiers;
		}

		/// <summary>
		/// True when a mapping of keyData (key and modifiers) applies in currentState.
		/// </summary>
		public bool IsKeyMapped( Keys keyData, long currentState )
		{
			return this.GetActionMappings( keyData & Keys.KeyCode, currentState, ModifiersOf( keyData ) ).Length > 0;
		}

		/// <summary>
		/// The mappings of keyCode that apply in currentState with the modifiers, in order;
		/// an action whose state mapping forbids currentState is left out.
		/// </summary>
		public KeyActionMappingBase[] GetActionMappings( Keys keyCode, long currentState, SpecialKeys modifiers )
		{
			this.VerifyMappingsAreLoaded();

			ArrayList result = new ArrayList();
			foreach ( KeyActionMappingBase mapping in this.List )
			{
				if ( mapping.Matches( keyCode, currentState, modifiers ) && this.IsActionAllowed( mapping.ActionCode, currentState ) )
					result.Add( mapping );
			}

			return (KeyActionMappingBase[])result.ToArray( typeof( KeyActionMappingBase ) );
		}

		/// <summary>
		/// True when the action may run in currentState (an action without state mapping
		/// always may).
		/// </summary>
		public bool IsActionAllowed( Enum actionCode, long currentState )
		{
			if ( null == this.actionStateMappings )
				this.actionStateMappings = this.CreateActionStateMappingsCollection();

			if ( null == this.actionStateMappings )
				return true;

			foreach ( ActionStateMapping mapping in this.actionStateMappings )
			{
				if ( object.Equals( mapping.ActionCode, actionCode ) )
					return ( currentState & mapping.StateRequired ) == mapping.StateRequired
						&& ( currentState & mapping.StateDisallowed ) == 0;
			}

			return true;
		}

		/// <summary>
		/// The states in which an action may run.
		/// </summary>
		public class ActionStateMapping
		{
			private Enum actionCode;
			private long stateDisallowed, stateRequired;

			public ActionStateMapping( Enum actionCode, long stateDisallowed, long stateRequired )
			{
				this.actionCode = actionCode;
				this.stateDisallowed = stateDisallowed;
				this.stateRequired = stateRequired;
			}

			public Enum ActionCode { get { return this.actionCode; } }

			public long StateDisallowed { get { return this.stateDisallowed; } }

			public long StateRequired { get { return this.stateRequired; } }
		}

		/// <summary>
		/// The action state mappings of a control.
		/// </summary>
		public class ActionStateMappingsCollection : ReadOnlyCollectionBase
		{
			public ActionStateMappingsCollection( ActionStateMapping[] mappings )
			{
				this.InnerList.AddRange( mappings );
			}
		}
	}
}
