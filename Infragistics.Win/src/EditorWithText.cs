using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
	/// <summary>
	/// What an EmbeddableTextBox tells the editor it edits for.
	/// </summary>
	public interface IEmbeddableTextBoxListener
	{
		void OnKeyDown( KeyEventArgs e );
		void OnKeyUp( KeyEventArgs e );
		void OnKeyPress( KeyPressEventArgs e );
		void OnTextChanged();
		void OnLeave();
		void OnMouseWheel( MouseEventArgs e );
	}

	/// <summary>
	/// An editor that shows the owner's value as text and edits it in an EmbeddableTextBox put
	/// over the element being edited.
	/// </summary>
	public class EditorWithText : EmbeddableEditorBase, IEmbeddableTextBoxListener
	{
		private EmbeddableTextBox textBox;

		public EditorWithText()
		{
		}

		public EditorWithText( EmbeddableEditorOwnerBase defaultOwner ) : base( defaultOwner )
		{
		}

		/// <summary>
		/// The edit box (created on first use).
		/// </summary>
		public EmbeddableTextBox TextBox
		{
			get
			{
				if ( null == this.textBox )
				{
					this.textBox = new EmbeddableTextBoxWithUIPermissions( this );
					this.textBox.Visible = false;
				}

				return this.textBox;
			}
		}

		internal void OnEmbeddableTextBoxDisposed()
		{
			this.textBox = null;
		}

		/// <summary>
		/// Text is selected as a whole when the edit starts.
		/// </summary>
		internal bool ShouldSelectAllTextOnFocus { get { return true; } }

		/// <summary>
		/// The text element of the element being edited (where the edit box goes).
		/// </summary>
		protected virtual EditorWithTextUIElement EditorWithTextUIElement
		{
			get { return this.ElementBeingEdited as EditorWithTextUIElement; }
		}

		/// <summary>
		/// The text of the owner's value for element.
		/// </summary>
		internal string GetElementText( EmbeddableUIElementBase element, bool editText )
		{
			return this.DataValueToText( element.Owner.GetValue( element.OwnerContext ), element.Owner, element.OwnerContext );
		}

		#region Edit mode

		protected override void OnEnterEditMode()
		{
			EmbeddableUIElementBase element = this.ElementBeingEdited;
			EmbeddableTextBox box = this.TextBox;

			box.UnInitialize();
			box.Initialize( element );

			// A multiline edit takes Enter as a new line (unless the owner maps Enter).
			box.AcceptsReturn = box.Multiline;

			UIElement textElement = this.EditorWithTextUIElement;
			Rectangle bounds = ( null != textElement ? textElement : element ).RectInsideBorders;

			box.PositionControl( bounds );
			box.Visible = true;
			box.BringToFront();
			box.SetFocusWithValidation();

			// A click that started the edit goes on to the edit box (places the caret there).
			EmbeddableTextBoxWithUIPermissions withPermissions = box as EmbeddableTextBoxWithUIPermissions;
			if ( null != withPermissions )
				withPermissions.SimulateLButtonDown();
		}

		/// <summary>
		/// Hides the edit box. The edit box tells the owner only of a leave the user makes, not
		/// of the one hiding it causes.
		/// </summary>
		protected override void OnExitEditMode( bool applyChanges )
		{
			if ( null == this.textBox )
				return;

			bool hadFocus = this.textBox.Focused;

			this.textBox.DisableOwnerOnLeaveNotification = true;
			try
			{
				this.textBox.Visible = false;

				// The owner keeps the focus, unless the edit ends because the focus is leaving it.
				if ( hadFocus && !this.ExitIsForced && null != this.textBox.Parent )
					this.textBox.Parent.Focus();
			}
			finally
			{
				this.textBox.DisableOwnerOnLeaveNotification = false;
			}
		}

		public override bool Focus()
		{
			if ( !this.IsInEditMode || null == this.textBox )
				return false;

			return this.textBox.Focus();
		}

		#endregion Edit mode

		#region Value

		public override string CurrentEditText
		{
			get { return this.IsInEditMode ? this.TextBox.Text : null; }
		}

		/// <summary>
		/// The edited text as a value of the owner's type (in edit mode), or the owner's value.
		/// </summary>
		public override object Value
		{
			get
			{
				EmbeddableUIElementBase element = this.ElementBeingEdited;
				if ( null == element )
					throw new InvalidOperationException( "Value is only available in edit mode." );

				return this.ValueToDataValue( this.TextBox.Text, element.Owner, element.OwnerContext );
			}
			set
			{
				EmbeddableUIElementBase element = this.ElementBeingEdited;
				if ( null == element )
					throw new InvalidOperationException( "Value is only available in edit mode." );

				this.TextBox.Text = this.DataValueToText( value, element.Owner, element.OwnerContext );
			}
		}

		/// <summary>
		/// True when the text converts to the owner's type (empty text only for a nullable owner).
		/// </summary>
		public override bool IsValid
		{
			get
			{
				EmbeddableUIElementBase element = this.ElementBeingEdited;
				if ( null == element )
					return false;

				try
				{
					object value = this.ValueToDataValue( this.TextBox.Text, element.Owner, element.OwnerContext );
					return DBNull.Value != value || element.Owner.IsNullable( element.OwnerContext );
				}
				catch ( FormatException ) { return false; }
				catch ( InvalidCastException ) { return false; }
				catch ( OverflowException ) { return false; }
			}
		}

		public override int SelectionStart
		{
			get { return null != this.textBox ? this.textBox.SelectionStart : 0; }
			set { this.TextBox.SelectionStart = value; }
		}

		public override int SelectionLength
		{
			get { return null != this.textBox ? this.textBox.SelectionLength : 0; }
			set { this.TextBox.SelectionLength = value; }
		}

		#endregion Value

		#region Elements and size

		public override EmbeddableUIElementBase GetEmbeddableElement( UIElement parentElement, EmbeddableEditorOwnerBase owner, object ownerContext,
			bool includeEditElements, bool reserveSpaceForEditElements, bool drawOuterBorders, bool isToolTip, EmbeddableUIElementBase previousElement )
		{
			EditorWithTextUIElement element = previousElement as EditorWithTextUIElement;

			if ( null == element || element.GetType() != typeof( EditorWithTextUIElement ) )
				return new EditorWithTextUIElement( parentElement, owner, this, ownerContext, includeEditElements, reserveSpaceForEditElements, drawOuterBorders, isToolTip );

			element.Initialize( owner, this, ownerContext, includeEditElements, reserveSpaceForEditElements, drawOuterBorders, isToolTip );
			return element;
		}

		public override Type GetEmbeddableElementType()
		{
			return typeof( EditorWithTextUIElement );
		}

		/// <summary>
		/// The size of the value's text in the owner's font (one line), with the borders when
		/// asked.
		/// </summary>
		public override Size GetSize( EmbeddableEditorOwnerBase owner, object ownerContext, bool valueOnly, bool full, bool borders )
		{
			Control control = owner.GetControl( ownerContext );
			Font font = null != control ? control.Font : Control.DefaultFont;

			AppearanceData app = new AppearanceData();
			AppearancePropFlags props = AppearancePropFlags.FontData;
			owner.ResolveAppearance( ownerContext, ref app, ref props, EmbeddableEditorArea.Text, false );
			Font created = app.CreateFont( font );

			string text = this.DataValueToText( owner.GetValue( ownerContext ), owner, ownerContext );
			if ( null == text || text.Length == 0 )
				text = "Wj";

			Size size;
			using ( Graphics g = DrawUtility.CreateReferenceGraphics( control ) )
				size = Size.Ceiling( g.MeasureString( text, null != created ? created : font ) );

			if ( null != created )
				created.Dispose();

			if ( borders )
			{
				UIElementBorderStyle borderStyle;
				if ( owner.GetBorderStyle( ownerContext, out borderStyle ) )
				{
					UIElementBorderWidths w = DrawUtility.CalculateBorderWidths( borderStyle, Border3DSide.All );
					size.Width += w.Left + w.Right;
					size.Height += w.Top + w.Bottom;
				}
			}

			return size;
		}

		#endregion Elements and size

		#region IEmbeddableTextBoxListener

		void IEmbeddableTextBoxListener.OnKeyDown( KeyEventArgs e ) { }

		void IEmbeddableTextBoxListener.OnKeyUp( KeyEventArgs e ) { }

		void IEmbeddableTextBoxListener.OnKeyPress( KeyPressEventArgs e ) { }

		/// <summary>
		/// Typing changes the value.
		/// </summary>
		void IEmbeddableTextBoxListener.OnTextChanged()
		{
			this.RaiseValueChangedEvent();
		}

		/// <summary>
		/// Leaving the edit box ends the edit (the owner has taken the value in OnLeaveEditor).
		/// </summary>
		void IEmbeddableTextBoxListener.OnLeave()
		{
			this.ExitEditMode( true, true );
		}

		void IEmbeddableTextBoxListener.OnMouseWheel( MouseEventArgs e ) { }

		#endregion IEmbeddableTextBoxListener
	}

	/// <summary>
	/// The element of an EditorWithText: the value's text inside the owner's borders.
	/// </summary>
	public class EditorWithTextUIElement : EmbeddableUIElementBase
	{
		public EditorWithTextUIElement( UIElement parentElement, EmbeddableEditorOwnerBase owner, EmbeddableEditorBase editor, object ownerContext,
			bool includeEditElements, bool reserveSpaceForEditElements, bool drawOuterBorders, bool isToolTip )
			: base( parentElement, owner, editor, ownerContext, includeEditElements, reserveSpaceForEditElements, drawOuterBorders, isToolTip )
		{
		}

		/// <summary>
		/// The text element with the owner's value (its null text for none), over the area
		/// inside the borders.
		/// </summary>
		protected override void PositionChildElements()
		{
			EditorWithTextDisplayTextUIElement text = (EditorWithTextDisplayTextUIElement)ExtractExistingElement(
				this.ChildElements, typeof( EditorWithTextDisplayTextUIElement ), true );

			this.ChildElements.Clear();

			if ( null == text )
				text = new EditorWithTextDisplayTextUIElement( this );

			string s = this.Editor.DataValueToText( this.Owner.GetValue( this.OwnerContext ), this.Owner, this.OwnerContext );

			char passwordChar;
			if ( null != s && this.Owner.GetPasswordChar( this.OwnerContext, out passwordChar ) && '\0' != passwordChar )
				s = new string( passwordChar, s.Length );

			text.Text = s;
			text.MultiLine = this.Owner.IsMultiLine( this.OwnerContext );
			text.WrapText = this.Owner.WrapText( this.OwnerContext );
			text.Rect = this.RectInsideBorders;
			this.ChildElements.Add( text );
		}

		/// <summary>
		/// True when the value's text fits in the text area.
		/// </summary>
		public override bool IsDataFullyVisible
		{
			get
			{
				EditorWithTextDisplayTextUIElement text = this.GetDescendant( typeof( EditorWithTextDisplayTextUIElement ) ) as EditorWithTextDisplayTextUIElement;
				Control control = this.Control;
				if ( null == text || null == control || null == text.Text )
					return true;

				using ( Graphics g = DrawUtility.CreateReferenceGraphics( control ) )
				{
					SizeF size = g.MeasureString( text.Text, control.Font );
					return size.Width <= text.Rect.Width && size.Height <= text.Rect.Height;
				}
			}
		}
	}

	/// <summary>
	/// The text element of an EditorWithTextUIElement; drawn with the owner's text appearance.
	/// </summary>
	public class EditorWithTextDisplayTextUIElement : TextUIElement
	{
		public EditorWithTextDisplayTextUIElement( UIElement parent ) : base( parent, string.Empty )
		{
		}

		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			EmbeddableUIElementBase element = this.Parent as EmbeddableUIElementBase;
			if ( null != element )
				element.Owner.ResolveAppearance( element.OwnerContext, ref appearance, ref requestedProps, EmbeddableEditorArea.Text, element.IsHotTracking );

			base.InitAppearance( ref appearance, ref requestedProps );
		}
	}
}
