using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
	/// <summary>
	/// The object whose values an embeddable editor shows and edits (a control, a grid...): it
	/// gives the editor the value, the settings and the appearance for an owner context, and is
	/// told when the edit is entered and left.
	/// </summary>
	public abstract class EmbeddableEditorOwnerBase
	{
		#region Value

		/// <summary>
		/// The value shown for ownerContext.
		/// </summary>
		public abstract object GetValue( object ownerContext );

		/// <summary>
		/// The type of the value.
		/// </summary>
		public virtual Type GetDataType( object ownerContext ) { return typeof( string ); }

		/// <summary>
		/// The text shown for a null value; false when the owner has none.
		/// </summary>
		public virtual bool GetNullText( object ownerContext, out string nullText )
		{
			nullText = string.Empty;
			return false;
		}

		public virtual bool IsNullable( object ownerContext ) { return true; }

		public virtual object GetMinValue( object ownerContext ) { return null; }

		public virtual object GetMaxValue( object ownerContext ) { return null; }

		/// <summary>
		/// The format string and provider the value is shown with.
		/// </summary>
		public virtual void GetFormatInfo( object ownerContext, out string format, out IFormatProvider provider )
		{
			format = null;
			provider = null;
		}

		#endregion Value

		#region Settings

		/// <summary>
		/// The control the editor's elements (and its text box) are on.
		/// </summary>
		public abstract Control GetControl( object ownerContext );

		/// <summary>
		/// The editor used for ownerContext.
		/// </summary>
		public virtual EmbeddableEditorBase GetEditor( object ownerContext ) { return null; }

		public virtual bool IsEnabled( object ownerContext ) { return true; }

		public virtual bool IsReadOnly( object ownerContext ) { return false; }

		public virtual bool IsMultiLine( object ownerContext ) { return false; }

		public virtual bool WrapText( object ownerContext ) { return false; }

		public virtual CharacterCasing GetCharacterCasing( object ownerContext ) { return CharacterCasing.Normal; }

		/// <summary>
		/// The longest text the user may type; false when there is no limit.
		/// </summary>
		public virtual bool GetMaxLength( object ownerContext, out int maxLength )
		{
			maxLength = 0;
			return false;
		}

		/// <summary>
		/// The character shown for each typed one; false when the text is shown.
		/// </summary>
		public virtual bool GetPasswordChar( object ownerContext, out char passwordChar )
		{
			passwordChar = '\0';
			return false;
		}

		public virtual ContextMenu GetContextMenu( object ownerContext ) { return null; }

		public virtual ScrollBars GetTextBoxScrollBars( object ownerContext ) { return ScrollBars.None; }

		/// <summary>
		/// Whether the edit box grows with its text, from which size and up to which size; false
		/// when the owner does not say.
		/// </summary>
		public virtual bool GetAutoSizeEditInfo( object ownerContext, out bool autoSizeEdit, out Size startSize, out Size maxSize )
		{
			autoSizeEdit = false;
			startSize = Size.Empty;
			maxSize = Size.Empty;
			return false;
		}

		/// <summary>
		/// True when keyData is a key the owner acts on (the edit box then passes it on rather
		/// than handling it itself).
		/// </summary>
		public virtual bool IsKeyMapped( Keys keyData, EmbeddableUIElementBase element ) { return false; }

		/// <summary>
		/// True when a click on the element puts it in edit mode.
		/// </summary>
		public virtual bool EnterEditModeOnClick( object ownerContext ) { return true; }

		public virtual bool GetBorderStyle( object ownerContext, out UIElementBorderStyle borderStyle )
		{
			borderStyle = UIElementBorderStyle.Default;
			return false;
		}

		public virtual bool GetButtonStyle( object ownerContext, out UIElementButtonStyle buttonStyle )
		{
			buttonStyle = UIElementButtonStyle.Default;
			return false;
		}

		public virtual EmbeddableElementDisplayStyle GetDisplayStyle( object ownerContext ) { return EmbeddableElementDisplayStyle.Default; }

		public virtual Size GetDropDownListOffset( object ownerContext ) { return Size.Empty; }

		public virtual DefaultableBoolean DrawAsActive( object ownerContext ) { return DefaultableBoolean.Default; }

		public virtual bool ShouldDrawFocus( object ownerContext ) { return true; }

		public virtual bool DesignMode { get { return false; } }

		#endregion Settings

		#region Appearance

		/// <summary>
		/// Merges the owner's appearance of the element area into appearance; true when the owner
		/// resolved it.
		/// </summary>
		public virtual bool ResolveAppearance( object ownerContext, ref AppearanceData appearance, ref AppearancePropFlags requestedProps,
			EmbeddableEditorArea area, bool hotTracking, string customArea )
		{
			return false;
		}

		public bool ResolveAppearance( object ownerContext, ref AppearanceData appearance, ref AppearancePropFlags requestedProps,
			EmbeddableEditorArea area, bool hotTracking )
		{
			return this.ResolveAppearance( ownerContext, ref appearance, ref requestedProps, area, hotTracking, null );
		}

		/// <summary>
		/// Resolves the appearance of the whole element (its value area).
		/// </summary>
		public bool ResolveAppearance( object ownerContext, ref AppearanceData appearance, ref AppearancePropFlags requestedProps, bool hotTracking )
		{
			return this.ResolveAppearance( ownerContext, ref appearance, ref requestedProps, EmbeddableEditorArea.Value, hotTracking, null );
		}

		#endregion Appearance

		#region Notifications

		/// <summary>
		/// The edit box of editor got the focus.
		/// </summary>
		public virtual void OnEnterEditor( EmbeddableEditorBase editor )
		{
		}

		/// <summary>
		/// The edit box of editor is being left: the edit ends, and the owner takes the editor's
		/// value here.
		/// </summary>
		public virtual void OnLeaveEditor( EmbeddableEditorBase editor )
		{
		}

		#endregion Notifications
	}
}
