using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
	/// <summary>
	/// An editor that owners embed: it gives them elements that show a value, and edits the
	/// value of one element at a time (the element being edited).
	/// </summary>
	public abstract class EmbeddableEditorBase
	{
		private EmbeddableEditorOwnerBase defaultOwner;
		private EmbeddableUIElementBase elementBeingEdited;
		private bool isEnteringEditMode, isExitingEditMode, isDroppedDown, isClosingUp;
		private Control hookedOwnerControl;

		public event KeyEventHandler KeyDown;
		public event KeyEventHandler KeyUp;
		public event KeyPressEventHandler KeyPress;
		public event MouseEventHandler MouseDown;
		public event MouseEventHandler MouseUp;
		public event EventHandler ValueChanged;

		protected EmbeddableEditorBase()
		{
		}

		protected EmbeddableEditorBase( EmbeddableEditorOwnerBase defaultOwner )
		{
			this.defaultOwner = defaultOwner;
		}

		/// <summary>
		/// The owner used when none is handed in.
		/// </summary>
		public EmbeddableEditorOwnerBase DefaultOwner { get { return this.defaultOwner; } }

		#region Edit mode

		public EmbeddableUIElementBase ElementBeingEdited { get { return this.elementBeingEdited; } }

		public bool IsInEditMode { get { return null != this.elementBeingEdited; } }

		public bool IsEnteringEditMode { get { return this.isEnteringEditMode; } }

		public bool IsExitingEditMode { get { return this.isExitingEditMode; } }

		/// <summary>
		/// Starts editing the value of element (ending the edit of another element first).
		/// Returns true when the editor is in edit mode on element.
		/// </summary>
		public bool EnterEditMode( EmbeddableUIElementBase element )
		{
			if ( null == element || element.Editor != this || this.isEnteringEditMode )
				return false;

			if ( this.elementBeingEdited == element )
				return true;

			if ( this.IsInEditMode && !this.ExitEditMode( false, true ) )
				return false;

			if ( !element.Owner.IsEnabled( element.OwnerContext ) )
				return false;

			this.isEnteringEditMode = true;
			try
			{
				this.elementBeingEdited = element;

				this.hookedOwnerControl = element.Owner.GetControl( element.OwnerContext );
				if ( null != this.hookedOwnerControl )
					this.hookedOwnerControl.KeyDown += new KeyEventHandler( this.OnOwnerKeyDown );

				this.OnEnterEditMode();
			}
			finally
			{
				this.isEnteringEditMode = false;
			}

			this.OnAfterEnterEditMode();
			element.DirtyChildElements( true );
			return this.IsInEditMode;
		}

		/// <summary>
		/// Ends the edit. Unless forced, an edit whose changes are to be applied stays open while
		/// its text is not valid. The owner takes the value itself (in OnLeaveEditor, or before
		/// it ends the edit); a cancelled edit is just closed. Returns true when the editor left
		/// edit mode.
		/// </summary>
		public bool ExitEditMode( bool forceExit, bool applyChanges )
		{
			if ( !this.IsInEditMode || this.isExitingEditMode )
				return !this.IsInEditMode;

			if ( !forceExit && applyChanges && !this.IsValid )
				return false;

			this.CloseUp();

			EmbeddableUIElementBase element = this.elementBeingEdited;
			this.isExitingEditMode = true;
			this.ExitIsForced = forceExit;
			try
			{
				this.OnExitEditMode( applyChanges );
			}
			finally
			{
				if ( null != this.hookedOwnerControl )
					this.hookedOwnerControl.KeyDown -= new KeyEventHandler( this.OnOwnerKeyDown );

				this.hookedOwnerControl = null;
				this.elementBeingEdited = null;
				this.isExitingEditMode = false;
			}

			element.DirtyChildElements( true );
			return true;
		}

		// True while a forced exit (the edit lost the focus) is being carried out.
		internal bool ExitIsForced;

		/// <summary>
		/// Sets up the editing (the edit control) for ElementBeingEdited.
		/// </summary>
		protected virtual void OnEnterEditMode()
		{
		}

		/// <summary>
		/// Called after the editor has entered edit mode.
		/// </summary>
		protected virtual void OnAfterEnterEditMode()
		{
		}

		/// <summary>
		/// Ends the editing of ElementBeingEdited.
		/// </summary>
		protected virtual void OnExitEditMode( bool applyChanges )
		{
		}

		/// <summary>
		/// Puts the focus into the edit control; false when it can't.
		/// </summary>
		public virtual bool Focus()
		{
			return false;
		}

		public virtual bool CanFocus { get { return true; } }

		#endregion Edit mode

		#region Value

		/// <summary>
		/// The edited value.
		/// </summary>
		public abstract object Value { get; set; }

		/// <summary>
		/// The text being typed, null when not in edit mode.
		/// </summary>
		public virtual string CurrentEditText { get { return null; } }

		/// <summary>
		/// True when the edited text gives a value the owner accepts.
		/// </summary>
		public virtual bool IsValid { get { return true; } }

		public virtual int SelectionStart { get { return 0; } set { } }

		public virtual int SelectionLength { get { return 0; } set { } }

		public virtual bool CanEditType( Type type ) { return type == typeof( string ) || type == typeof( object ); }

		public virtual bool CanRenderType( Type type ) { return this.CanEditType( type ); }

		/// <summary>
		/// The text shown for value: formatted with the owner's format, the owner's null text for
		/// null.
		/// </summary>
		public virtual string DataValueToText( object value, EmbeddableEditorOwnerBase owner, object ownerContext )
		{
			if ( null == value || DBNull.Value == value )
			{
				string nullText;
				owner.GetNullText( ownerContext, out nullText );
				return null != nullText ? nullText : string.Empty;
			}

			string format;
			IFormatProvider provider;
			owner.GetFormatInfo( ownerContext, out format, out provider );

			IFormattable formattable = value as IFormattable;
			if ( null != formattable && null != format && format.Length > 0 )
				return formattable.ToString( format, provider );

			return Convert.ToString( value, provider );
		}

		/// <summary>
		/// value converted to the owner's data type; DBNull for a null value, or for empty text
		/// when the owner's type is not string.
		/// </summary>
		public virtual object ValueToDataValue( object value, EmbeddableEditorOwnerBase owner, object ownerContext )
		{
			if ( null == value || DBNull.Value == value || ( value is string && ( (string)value ).Length == 0 && owner.GetDataType( ownerContext ) != typeof( string ) ) )
				return DBNull.Value;

			Type type = owner.GetDataType( ownerContext );
			if ( null == type || type == typeof( object ) || type.IsInstanceOfType( value ) )
				return value;

			string format;
			IFormatProvider provider;
			owner.GetFormatInfo( ownerContext, out format, out provider );
			return Convert.ChangeType( value, type, provider );
		}

		#endregion Value

		#region Drop down

		public virtual bool SupportsDropDown { get { return false; } }

		public bool IsDroppedDown { get { return this.isDroppedDown; } }

		/// <summary>
		/// Shows the drop down of the element being edited; true when it is shown.
		/// </summary>
		public bool DropDown()
		{
			if ( !this.SupportsDropDown || !this.IsInEditMode || this.isDroppedDown )
				return false;

			this.isDroppedDown = true;
			if ( !this.DoDropDown() )
				this.isDroppedDown = false;

			return this.isDroppedDown;
		}

		/// <summary>
		/// Closes the drop down.
		/// </summary>
		public void CloseUp()
		{
			// A close-up handler that asks to close again while the drop down closes does nothing.
			if ( !this.isDroppedDown || this.isClosingUp )
				return;

			this.isClosingUp = true;
			try
			{
				this.DoCloseUp();
			}
			finally
			{
				this.isClosingUp = false;
			}
			this.isDroppedDown = false;
		}

		protected virtual bool DoDropDown() { return false; }

		protected virtual void DoCloseUp() { }

		#endregion Drop down

		#region Elements and size

		/// <summary>
		/// An element that shows the owner's value for ownerContext (previousElement is reused
		/// when it fits).
		/// </summary>
		public abstract EmbeddableUIElementBase GetEmbeddableElement( UIElement parentElement, EmbeddableEditorOwnerBase owner, object ownerContext,
			bool includeEditElements, bool reserveSpaceForEditElements, bool drawOuterBorders, bool isToolTip, EmbeddableUIElementBase previousElement );

		public abstract Type GetEmbeddableElementType();

		/// <summary>
		/// The size the element of ownerContext needs.
		/// </summary>
		public virtual Size GetSize( EmbeddableEditorOwnerBase owner, object ownerContext, bool valueOnly, bool full, bool borders )
		{
			return Size.Empty;
		}

		#endregion Elements and size

		#region Keys and events

		/// <summary>
		/// True when the editor acts on keyData while editing.
		/// </summary>
		public virtual bool IsInputKey( Keys keyData ) { return false; }

		/// <summary>
		/// A key went down in the owner's control while editing.
		/// </summary>
		protected virtual void OnOwnerKeyDown( object sender, KeyEventArgs e )
		{
		}

		internal void InternalOnOwnerKeyDown( object sender, KeyEventArgs e ) { this.OnOwnerKeyDown( sender, e ); }

		public void RaiseKeyDownEvent( KeyEventArgs e ) { if ( null != this.KeyDown ) this.KeyDown( this, e ); }

		public void RaiseKeyUpEvent( KeyEventArgs e ) { if ( null != this.KeyUp ) this.KeyUp( this, e ); }

		public void RaiseKeyPressEvent( KeyPressEventArgs e ) { if ( null != this.KeyPress ) this.KeyPress( this, e ); }

		public void RaiseValueChangedEvent() { if ( null != this.ValueChanged ) this.ValueChanged( this, EventArgs.Empty ); }

		internal void RaiseMouseEvent( bool down, EmbeddableUIElementBase element, MouseEventArgs e )
		{
			MouseEventHandler handler = down ? this.MouseDown : this.MouseUp;
			if ( null != handler )
				handler( element, e );
		}

		#endregion Keys and events
	}
}
