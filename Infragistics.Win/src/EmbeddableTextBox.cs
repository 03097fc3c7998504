using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace Infragistics.Win
{
    /// <summary>
    /// Hidden from the toolbox because an instance only works once an owning element has been set
    /// through Initialize; with no owner, most overrides return early and do nothing.
    /// </summary>
    [System.ComponentModel.ToolboxItemAttribute(false)]
    public class EmbeddableTextBox : TextBox
    {
        private EmbeddableUIElementBase owningElement = null;
        private bool disableOnLeave = false;
        private bool disableOwnerOnLeaveNotification = false;

        private VAlign textVAlign = VAlign.Top;
        private HAlign textHAlign = HAlign.Left;
        private bool disableOnTextChanged = false;

        private EditorWithText owningEditor = null;

        // Auto size edit.
        private bool autoSizeEdit = false;
        //
        // Start size.
        private Size startSize = Size.Empty;
        //
        // Maximum size.
        private Size maxSize = Size.Empty;

        // Added recalcAutoSize for recalculating auto size the next time PositionControl is called.
        //
        private bool recalcAutoSize = false;

        /// <summary>
		/// Constructor
		/// </summary>
		public EmbeddableTextBox( ) : base( )
		{			
			this.InitializeDefaults( );
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public EmbeddableTextBox( EditorWithText owningEditor ) : base( )
		{			
			this.InitializeDefaults( );

			this.owningEditor = owningEditor;
		}



		private void InitializeDefaults( )
		{
			// initialize defaults
			this.WordWrap = false;
			this.ReadOnly = false;
			this.AutoSize = false;
			this.BorderStyle = BorderStyle.None;
			this.MaxLength = 0;
			this.Enabled = true;
			this.TextAlign = HorizontalAlignment.Left;
		}


		// IsInputKey
		protected override bool IsInputKey(Keys keyData)
		{
			// Added null check on owningElement.
			// 
			if ( null == this.OwningElement )
				return false;
		
			if ( base.IsInputKey( keyData ) )
				return true;
			
			if ( this.OwningElement.Owner.IsKeyMapped( keyData, this.OwningElement ) )
				return true;

			if (this.OwningElement.Editor.IsInputKey(keyData))
				return true;
			
			return false;				
        }

		// OnEnter
		protected override void OnEnter( EventArgs e )
		{
			// Embeddable editor needs to set up it's font, appearance etc. Note that we only
			// need to apply the font, appearance and align information because the other
			// properties are set by the core editor.
			//
			if ( null == this.OwningElement )
				return;
			AppearanceData appData = new AppearanceData();

			AppearancePropFlags requestedProps = AppearancePropFlags.BackColor | AppearancePropFlags.ForeColor 
				| AppearancePropFlags.FontName | AppearancePropFlags.TextHAlign | AppearancePropFlags.TextVAlign
				| AppearancePropFlags.FontBold | AppearancePropFlags.FontItalic | AppearancePropFlags.FontUnderline
				| AppearancePropFlags.FontStrikeout | AppearancePropFlags.FontSize
                | AppearancePropFlags.ThemedElementAlpha
                | AppearancePropFlags.Cursor;
				

			// Added null check on owningElement and Owner.
			// 
			if ( null != this.OwningElement && null != this.OwningElement.Owner )
			{
				this.OwningElement.Owner.ResolveAppearance( this.OwningElement.OwnerContext, ref appData, 
					ref requestedProps, EmbeddableEditorArea.Text, this.OwningElement.IsHotTracking );
				            
				this.ApplyAppearance( appData );				

				// Notify the owner that we are entering the editor.
				//
				this.OwningElement.Owner.OnEnterEditor( this.OwningElement.Editor );
			}

			// base class
			//
			base.OnEnter( e );
        }

		// Notify the owning editor when the text box is disposed.
		//
		protected override void Dispose( bool disposing )
		{
			// The editor is notified only for an explicit dispose. During finalization, other
			// managed objects may already have been collected.
			if ( disposing && null != this.owningEditor )
				this.owningEditor.OnEmbeddableTextBoxDisposed( );

			base.Dispose( disposing );
		}

		// ApplyAppearance( AppearanceData appData )
		public void ApplyAppearance( AppearanceData appData )
		{
			Control owningControl = null;

			// Added null check on owningElement and Owner.
			// 
			if ( null != this.OwningElement && null != this.OwningElement.Owner )
				owningControl = this.OwningElement.Owner.GetControl( this.OwningElement.OwnerContext );

			this.ForeColor = appData.ForeColor;

			// A transparent back color can only be used if the control style supports it.
			//
			if ( this.GetStyle( ControlStyles.SupportsTransparentBackColor ) )
				this.BackColor = appData.BackColor;
			else
			{
				// Forces full opacity when transparency is not allowed. For example,
				// ARGB(0,255,0,0) becomes ARGB(255,255,0,0).
				this.BackColor = Color.FromArgb( 255, appData.BackColor );
			}

			TextHAlign = appData.TextHAlign;
			TextVAlign = appData.TextVAlign;

			// The Font property of the edit is initialized to the font of the owning control
			// so that the edit and the actual cell remain in sync as elements get reused and
			// different elements may have different font sizes.
			//
			this.SetFont( ref appData, owningControl );        

			if ( appData.Cursor != null )
				this.Cursor = appData.Cursor;
			else
				this.Cursor = Cursors.IBeam;
		}

		// Initialize
		public void Initialize(EmbeddableUIElementBase owningElement)
		{
			try
			{
				if ( null == owningElement )
					return;

				// When already initialized, only a missing Parent is restored and every other
				// setting is left as it is. Call UnInitialize first to pick up new owner settings.
				if ( null != this.OwningElement )
				{
					try
					{
						// GetControl can throw. A failure only leaves Parent unset, so it is
						// ignored.
						if ( null == this.Parent )
							this.Parent = this.OwningElement.Owner.GetControl( this.OwningElement.OwnerContext );
					}
					catch { }
					return;
				}
				
				// WARNING: Make sure that the cell's edit control is not getting enabled.
				//
				this.disableOnLeave = true;
			
				// Initialize the fields
				//
				this.PasswordChar = '\0';
				this.CharacterCasing = CharacterCasing.Normal;
                this.TabStop = false;

				EmbeddableEditorOwnerBase owner = owningElement.Owner;

				// Set the control's parent
				//				
				// GetControl can throw exception. Added try/catch around retrieving the value
				// from the owner so we don't blow up.
				//
				try 
				{
					this.Parent = owner.GetControl( owningElement.OwnerContext );
				} 
				catch {}

				if ( null != this.Parent )
					this.ImeMode = this.Parent.ImeMode;

				// Use recalcAutoSize to make things more reliable.
				//
				// ----------------------------------------------------------------------------------				
				this.recalcAutoSize = true;
				// ----------------------------------------------------------------------------------
			
				// Initialization for AutoSizeEdit property notifications.
				//
				this.autoSizeEdit = false;
				if ( owner.GetAutoSizeEditInfo( 
					owningElement.OwnerContext, out this.autoSizeEdit, out this.startSize, 
					out this.maxSize ) )
				{	
					if ( this.autoSizeEdit )
					{
						//
						if ( this.maxSize != Size.Empty )
						{
							if ( this.startSize.Width > this.maxSize.Width )
								this.startSize.Width = this.maxSize.Width;

							if ( this.startSize.Height > this.maxSize.Height )
								this.startSize.Height = this.maxSize.Height;
						}

						// Set the size that was provided by the caller.
						//
						if ( this.startSize != System.Drawing.Size.Empty )
							this.SetBounds( this.Left, this.Top, this.startSize.Width, this.startSize.Height );

						// Set border if exceeds the default size of the owning element.
						//
						int rectX = ( owningElement.Rect.Right - this.Left );
						int rectY = ( owningElement.Rect.Bottom - this.Top );

						// A border is drawn only when the start size reaches past the right or
						// bottom edge of the element.
						if ( this.startSize.Width > rectX || this.startSize.Height > rectY )
							this.BorderStyle = BorderStyle.FixedSingle;
					}
				}
                else
                    this.autoSizeEdit = false;

				CharacterCasing chCasing = owner.GetCharacterCasing( owningElement.OwnerContext );

				if ( this.CharacterCasing != chCasing )
					this.CharacterCasing = chCasing;

				int maxLength;
				if ( owner.GetMaxLength( owningElement.OwnerContext, out maxLength ) )
				{
					if ( this.MaxLength != maxLength )
						this.MaxLength = maxLength;
				}
				else
					this.MaxLength = 0;
				
				char passwordChar;
				if ( owner.GetPasswordChar( owningElement.OwnerContext, out passwordChar ) )
				{
					if ( this.PasswordChar != passwordChar )
						this.PasswordChar = passwordChar;
				}
				else
					this.PasswordChar = '\0';

				bool newEnabled = owner.IsEnabled( owningElement.OwnerContext );
				if ( this.Enabled != newEnabled)
					this.Enabled = newEnabled;

				bool newMultiLine = owner.IsMultiLine( owningElement.OwnerContext );
				if ( this.Multiline != newMultiLine)
					this.Multiline = newMultiLine;
				
				bool newReadOnly = owner.IsReadOnly( owningElement.OwnerContext 				);
				if ( this.ReadOnly != newReadOnly)
					this.ReadOnly = newReadOnly;

				// Get the word wrap information from the embeddable owner and set it on the
				// text editor.
				//
				bool newWordWrap = owner.WrapText( owningElement.OwnerContext ); 
				if ( this.WordWrap != newWordWrap )
				{
                    this.WordWrap = newWordWrap;
				}

				// Get the ContextMenu for the text editor from the embeddable owner.
				//
				ContextMenu cm = owningElement.Owner.GetContextMenu( owningElement.OwnerContext );
				if ( this.ContextMenu != cm ) 
					this.ContextMenu = cm;

				// Get the scrollbars to use on the edit control from the owner and apply it 
				// to the text editor.
				//
				this.ScrollBars = owningElement.Owner.GetTextBoxScrollBars( owningElement.OwnerContext );

				// GetElementText will return the edit text for the element, which may or may not
				// be the actual value of the element.
				// 
				// ------------------------------------------------------------------------
				EditorWithText editorWithText = owningElement.Editor as EditorWithText;

				if ( editorWithText != null )
				{
					// --------------------------------------------------------------------------
					this.SetBounds( this.Left, this.Top, 0, 0 );
					this.SetTextWithoutFiringValueChangedEvent(
						editorWithText.GetElementText( owningElement, true ) );
					// --------------------------------------------------------------------------
				}
				else
				{
					object val = owningElement.Owner.GetValue( owningElement.OwnerContext );
					string nullText = string.Empty;
					owningElement.Owner.GetNullText( owningElement.OwnerContext, out nullText );
					
					// Data value may not be a string. Take into account that the data value
					// to text can convert data of any type to text.
					// 
					// --------------------------------------------------------------------------
					if ( null != val )
					{
						string inputText = owningElement.Editor.DataValueToText(val, owningElement.Owner, owningElement.OwnerContext);
						if (inputText!=null)
						{
							this.SetTextWithoutFiringValueChangedEvent(inputText);
						}
						else
						{
							this.SetTextWithoutFiringValueChangedEvent(string.Empty);
						}
					}
						// --------------------------------------------------------------------------
					else
						this.SetTextWithoutFiringValueChangedEvent( nullText );
				}
				// ------------------------------------------------------------------------
				
				// --------------------------------------
				this.ProcessAutoSizeEdit();
				// --------------------------------------
				
				AppearanceData appData = new AppearanceData();

				AppearancePropFlags requestedProps = AppearancePropFlags.BackColor | AppearancePropFlags.ForeColor 
					| AppearancePropFlags.FontName | AppearancePropFlags.TextHAlign | AppearancePropFlags.TextVAlign
					| AppearancePropFlags.FontBold | AppearancePropFlags.FontItalic | AppearancePropFlags.FontUnderline
					| AppearancePropFlags.FontStrikeout | AppearancePropFlags.FontSize
					| AppearancePropFlags.Cursor;
				

				owner.ResolveAppearance( owningElement.OwnerContext, ref appData, ref requestedProps, 
					EmbeddableEditorArea.Text, owningElement.IsHotTracking ); 

				this.ApplyAppearance( appData );

				// Select the entire content if the focus is coming into the cell in edit mode.
				//
				if ( null != owningElement && null != editorWithText && editorWithText.ShouldSelectAllTextOnFocus )
					this.SelectAll( );
                
				// This is reached only on success. Any exception leaves leave processing disabled.
				this.disableOnLeave = false;
			}
			finally
			{
				// The element is stored in finally, after all setup, so OwningElement stays null
				// during setup and the early-return guards keep events raised by property changes
				// from reaching the editor.
				if ( null != owningElement )
                    this.owningElement = owningElement;
			}
		}

		public void UnInitialize()
		{
			this.owningElement = null;
		}

		// PositionControl()

		/// <summary>
		/// Sets the text edit control's location and size.
		/// </summary>
		/// <param name="bounds"></param>
		public void PositionControl( Rectangle bounds )
		{
			// Only recalculate the auto size edit when it has been flagged.
			//
			if ( this.autoSizeEdit && !this.recalcAutoSize )
				return;

			this.recalcAutoSize = false;

			// If the bounds are the same then return.
			//
			if ( this.Bounds.X >= 0 && this.Bounds.Y >= 0 
				&& ( bounds == this.Bounds || null == this.owningElement ) )
				return;

			int top = bounds.Top;
			int left = bounds.Left;
			int width = bounds.Width;
			int height = this.GetTextHeight( );

			// Adjust the text position for the vertical alignment of single line text.
			//
			if ( !this.Multiline )
			{
				if ( this.TextVAlign == VAlign.Middle )
					top = top + bounds.Height / 2 - height / 2;
				else if ( this.TextVAlign == VAlign.Bottom )
					top = bounds.Bottom - height;
			}
			else
			{
				height = bounds.Height;
			}

			Rectangle newBounds = new Rectangle( left, top, width, height );

			if ( newBounds == this.Bounds )
				return;

			// The selection is read from the editor, not from this box, and is cleared during
			// SetBounds and then put back.
			int selectionStart = 0;
			int selectionLength = 0;

			if ( null != this.OwningElement )
			{
				selectionStart = this.OwningElement.Editor.SelectionStart;
				selectionLength = this.OwningElement.Editor.SelectionLength;
			}

			// Clear the selection while the control is repositioned.
			//
			if ( selectionLength > 0 && null != this.OwningElement && !this.autoSizeEdit )
			{
				this.SelectionStart = 0;
				this.SelectionLength = 0;
			}

			this.SetBounds( left, top, newBounds.Width, newBounds.Height );

			// Restore the selection.
			//
			if ( selectionLength > 0 && null != this.OwningElement && !this.autoSizeEdit )
			{
				this.SelectionStart = selectionStart;
				this.SelectionLength = selectionLength;
			}

			this.ProcessAutoSizeEdit( );
		}

		/// <summary>
		/// Called by the element to initialize the contents of the editor.
		/// </summary>
		/// <param name="text">Text to initialize with</param>
		public void InitializeText( string text ) 
		{
            SetTextWithoutFiringValueChangedEvent( text );
		}


		// setter/getter to disable OnTextChanged causing a value change ON Init
		// 
		internal void SetTextWithoutFiringValueChangedEvent( string text )
		{
			// Text set through this method skips the listener's OnTextChanged, so loading a value
			// is not reported as a user edit. The auto-size step still runs.
			this.disableOnTextChanged = true;
			this.Text = text;
			this.disableOnTextChanged = false;
		}


		public VAlign TextVAlign
		{
			get
			{
				return this.textVAlign;
			}
			
			set
			{
				// This assignment is overwritten by the next line, so Default is stored as it is.
				if ( value == VAlign.Default )
					textVAlign = VAlign.Top;
                
				textVAlign = value;
			}
		}

		public HAlign TextHAlign
		{
			get
			{
				return this.textHAlign;
			}
			
			set
			{
				this.textHAlign = value;	

				// HAlign values not listed here leave the base TextAlign unchanged.
				if ( value == HAlign.Left || value == HAlign.Default )
					base.TextAlign = HorizontalAlignment.Left;
                    
				if ( value == HAlign.Center )
					base.TextAlign = HorizontalAlignment.Center;
                    
				if ( value == HAlign.Right )
					base.TextAlign = HorizontalAlignment.Right;
			}
		}

		/// <summary>
		/// EmbeddableUIElementBase associated with this TextBox instance
		/// </summary>
		internal EmbeddableUIElementBase OwningElement { get { return this.owningElement; } }

		/// <summary>
		/// Gets/sets a boolean, that at the time in development, disableOnLeave, was used for. It's 
		/// use was by the SpinTextbox when it processed KeyDown when to increment the value and update
		/// the cell displayed value. It had so be done before the OnLeave event fired. Tis member is now depricated
		/// as it was just used for a fix that has been revised with another implementation.
		/// </summary>
		public bool DisableOwnerOnLeaveNotification
		{
			get
			{
				return this. disableOwnerOnLeaveNotification;
			}
			set
			{
                this.disableOwnerOnLeaveNotification = value;
			}
		}

		private void InitializeComponent()
		{
		}

		protected override void OnKeyDown( KeyEventArgs e )
		{
			if ( null == this.OwningElement )
				return;

			// raise the key down event for the editor
			//
			this.OwningElement.Editor.RaiseKeyDownEvent( e );

			if( e.Handled )
				return;

			// The owning element may have been released while the event was raised.
            //
			if ( null == this.OwningElement )
				return;

			IEmbeddableTextBoxListener editorTextBoxListener = 
				this.OwningElement.Editor as IEmbeddableTextBoxListener;

			if ( editorTextBoxListener != null )
			{
				editorTextBoxListener.OnKeyDown(e);

				if ( e.Handled )
					return;
			}

			base.OnKeyDown( e );
		}


		// OnKeyUp
		protected override void OnKeyUp( KeyEventArgs e )
		{		
			if ( null == this.OwningElement )
				return;

			// raise the key up event for the editor
			//
			this.OwningElement.Editor.RaiseKeyUpEvent( e );

			if( e.Handled )
				return;

			if ( null == this.OwningElement )
				return;

			IEmbeddableTextBoxListener editorTextBoxListener = 
				this.OwningElement.Editor as IEmbeddableTextBoxListener;

			if ( editorTextBoxListener != null )
			{
				editorTextBoxListener.OnKeyUp( e );

				if ( e.Handled )
					return;
			}

			base.OnKeyUp( e );

		}


		protected override void OnKeyPress( KeyPressEventArgs e )
		{
			if ( null == this.OwningElement )
				return;

			// raise the key press event for the editor
			//
			this.OwningElement.Editor.RaiseKeyPressEvent( e );

			if( e.Handled )
				return;

			if ( null == this.OwningElement )
				return;

			IEmbeddableTextBoxListener editorTextBoxListener =
				this.OwningElement.Editor as IEmbeddableTextBoxListener;

			if ( editorTextBoxListener != null )
			{
				editorTextBoxListener.OnKeyPress( e );

				if ( e.Handled )
					return;
			}

			base.OnKeyPress( e );
		}


		protected override void OnTextChanged( EventArgs e )
		{
			// Text set before Initialize finishes does not raise the base TextChanged event.
			if ( null == owningElement )
				return;

			
			// Use RecalcAutoSize instead to make things more reliable.
			// 
			// --------------------------------------------------------------------------
			this.recalcAutoSize = true;
			this.ProcessAutoSizeEdit();
			// --------------------------------------------------------------------------
			

			if ( !this.disableOnTextChanged && null != this.OwningElement )
			{
				IEmbeddableTextBoxListener editorTextBoxListener =
					this.OwningElement.Editor as IEmbeddableTextBoxListener;

				if ( null != editorTextBoxListener )
					editorTextBoxListener.OnTextChanged( );
			}

			// base class
			//
			base.OnTextChanged( e );
		}


		// OnLostFocus
		protected override void OnLostFocus( System.EventArgs e )
		{
			if ( null == this.OwningElement )
			{
				base.OnLostFocus( e );
				return;
			}
			
			// Losing focus without a Leave, for example to a control outside this container, is
			// treated as a leave only on a user control in the active form, and only when the
			// active control moved elsewhere.
			Form parentForm = UltraControlBase.GetParentForm( this );
			if (  null != parentForm && this.IsOnUserControl()
				&& parentForm == Form.ActiveForm && parentForm.ActiveControl != this )
				this.ProcessOnLeave( new EventArgs());
			
			base.OnLostFocus( e );
		}

		// OnLeave
		protected override void OnLeave( EventArgs e )
		{
			if ( null == this.OwningElement )
			{
				base.OnLeave( e );
				return;
			}
            
			this.ProcessOnLeave( e );

			// base class
			//
			base.OnLeave( e );
		}


		
		#region OnMouse

		// Added OnMouseDown method.
		//
		protected override void OnMouseDown( MouseEventArgs e )
		{
			if ( null != this.OwningElement )
				this.OwningElement.RaiseMouseDownEvent( OwningElement, e, false );

			// base class
			//
			base.OnMouseDown(e);
		}

		// Added OnMouseUp method.
		//
		protected override void OnMouseUp( MouseEventArgs e )
		{
			if ( null != this.OwningElement )
				this.OwningElement.RaiseMouseUpEvent( OwningElement, e, false );

			// base class
			//
			base.OnMouseUp(e);
		}

		// OnMouseEnter
		//
		protected override void OnMouseEnter( EventArgs e )
		{
			if ( this.OwningElement != null )
				this.OwningElement.OnMouseEnter( );

			base.OnMouseEnter( e );
		}

		// OnMouseLeave
		protected override void OnMouseLeave( EventArgs e )
		{
			if ( this.OwningElement != null )
				this.OwningElement.OnMouseLeave( );

			base.OnMouseLeave( e );
		}

		// Added OnMouseWheel override.
		//
		protected override void OnMouseWheel( MouseEventArgs e )
		{
			// Wheel input is dropped completely, even by the base class, when the editor is not in
			// edit mode.
			if ( null == this.OwningElement || !this.OwningElement.Editor.IsInEditMode )
				return;

			IEmbeddableTextBoxListener editor =
				this.OwningElement.Editor as IEmbeddableTextBoxListener;

			if ( null != editor )
				editor.OnMouseWheel( e );

			// base class
			//
			base.OnMouseWheel(e);
		}

		#endregion // OnMouse








		#region Private/Internal

		// GetTextHeight()
		//
		private int GetTextHeight( )
		{
			System.Drawing.Graphics g = this.CreateGraphics();
			// Measures a string that has both an ascender and a descender, which gives the full
			// height of one line in the current font.
			int height = g.MeasureString( "Wj", this.Font ).ToSize().Height;
			g.Dispose();
            return height;
		}


		// Added a method that calls the base class's IsInputKey method. This needs
		// to be done in order for celpart to process spacebar to toggle checked state.
		//
		protected internal bool InternalIsInputKey( Keys keyData )
		{
			return base.IsInputKey( keyData );
		}

		// ProcessAutoSizeEdit()
		//
		private void ProcessAutoSizeEdit( )
		{
			if ( !this.autoSizeEdit || null == this.OwningElement )
				return;

			// The edit control's width and height must not exceeds it's max size.
			//
			if ( this.maxSize != Size.Empty )
			{
				// Auto-size stops once either dimension has reached its max. It never shrinks back
				// in this case.
				if ( this.Bounds.Width >= this.maxSize.Width || this.Bounds.Height >= this.maxSize.Height )
					return;
			}

			// Get owning control.
			//
			Control owningControl = this.OwningElement.Owner.GetControl( this.OwningElement.OwnerContext );

			// Initialization
			//
			int width = 0;
			int height = 0;

			// This property returns the location of the caret.
			//
			int selectionStart = this.SelectionStart;

			// This property returns count of the selected characters.
			//
			int selectionLength = this.SelectionLength;

			// User graphics to determine the size of text.
			//
			System.Drawing.Graphics g = null;

			try
			{
				g = this.CreateGraphics();

				// Determine width dimension
				//
				if ( this.Multiline )
				{
					// The rectangle of EmbeddableEditorBase is larger then the default
					// one of EmbeddableUIElementBase, so we should grow off this size.
					//
					width = this.Bounds.Width;
					// A multiline box grows to the max width, then wraps text to that width to get
					// its height.
					if ( width < this.maxSize.Width )
						width = this.maxSize.Width;

					// Get the actual size of the string.
					//
					height = g.MeasureString( this.Text, this.Font, width ).ToSize().Height;

					// Use specified max height if exceeds
					//
					if ( this.maxSize != Size.Empty && height > this.maxSize.Height )
						height = this.maxSize.Height;

					// Clip client area.
					//
					if ( null != owningControl )
					{
						Rectangle r1 = owningControl.RectangleToScreen( owningControl.ClientRectangle );
						Rectangle r2 = owningControl.RectangleToScreen( this.Bounds );

						// Height is clipped to the distance from the top of this box to the bottom
						// of the owning control, in screen coordinates.
						int clippedHeight = r1.Bottom - r2.Y;

						if ( clippedHeight > 0 && clippedHeight < height )
							height = clippedHeight;
					}
				}
				else
				{
					Size textSize = g.MeasureString( this.Text, this.Font ).ToSize();

					if ( this.maxSize != Size.Empty )
					{
						if ( textSize.Width > this.maxSize.Width )
							width = this.maxSize.Width;
						else
							width = textSize.Width;

						if ( textSize.Height > this.maxSize.Height )
							height = this.maxSize.Height;
						else
							height = textSize.Height;
					}
					else
					{
						width = textSize.Width;
						height = textSize.Height;
					}

				}

				int rectX = ( this.OwningElement.Rect.Right - this.Left );
				int rectY = ( this.OwningElement.Rect.Bottom - this.Top );

				// Set border if exceeds the default size of the owning element.
				//
				try
				{
					disableOnLeave = true;

					if ( width > rectX || height > rectY )
						this.BorderStyle = BorderStyle.FixedSingle;
					else
						this.BorderStyle = BorderStyle.None;
				}
				finally
				{
					disableOnLeave = false;
				}

				// The box is never smaller than the area from its origin to the element's
				// bottom-right corner.
				if ( width < rectX )
					width = rectX;

				if ( height < rectY )
					height = rectY;

				//
				if ( null != owningControl )
				{
					// Clip owning control's content area.
					//
					// There may be a null reference exception returned by Forms when the app has
					// been closed because you have jumped off of the focus and then this occurs.
						try
						{
							// Width is clipped to the right edge of the owning control. Parent may
							// be null during shutdown, so any failure is ignored.
							Rectangle contentRect = owningControl.Parent.RectangleToScreen( owningControl.Bounds );
							Rectangle rect = this.Parent.RectangleToScreen( this.Bounds );
							int newParentWidth = contentRect.Right - rect.Left;
							width = Math.Min( width, newParentWidth );
						}
						catch
						{
						}
				}

				this.SetBounds( this.Left, this.Top, width, height );

                if ( null != this.Text && this.Text.Length > 0 )
                {
                    // The caret is moved near the end first so that the new size brings the text
                    // into view. After that, the saved selection is put back.
                    this.SelectionStart = this.Text.Length - 1;
				}
                
                // Restore the SelectionStart.
				//
                this.SelectionStart = selectionStart;
				this.SelectionLength = selectionLength;
			}
			finally
			{
				// If CreateGraphics threw, g is null here and this line throws.
				g.Dispose();
			}
		}


		// SetFocusWithValidation
		//
		internal bool SetFocusWithValidation()
		{
			bool focusMoved = this.Focus( );

			// If focus cannot be taken, edit mode is ended so that the editor is not left editing
			// without focus.
			if ( !focusMoved && null != this.OwningElement )
                this.OwningElement.Editor.ExitEditMode( true, true );

			return focusMoved;
		}


		// IsOnUserControl
		//
		internal bool IsOnUserControl()
		{
			if ( null == this.Parent )
				return false;
            
			for ( Control ctl = this.Parent;ctl != null; ctl = ctl.Parent )
			{
				if (ctl is UserControl) 
					return true;
			}
			return false;
		}

		// ProcessOnLeave()
		//
		private void ProcessOnLeave( System.EventArgs e )
		{
			try
			{

				System.Windows.Forms.Form activeForm = System.Windows.Forms.Form.ActiveForm;

				System.Windows.Forms.Control owningControl = this.OwningElement.Owner.GetControl( this.OwningElement.OwnerContext );
				System.Windows.Forms.Form owningForm = owningControl.FindForm();
    
				// If the owning control's form is not the active form, the leave notifications
				// must not be suppressed.
				if ( owningForm == null || owningForm != activeForm )
				{
					disableOwnerOnLeaveNotification = false;
					// Leave notifications are re-enabled only when the owning control's form is
					// not the active form. Inside the active form, any suppression set elsewhere
					// stays in force.
					disableOnLeave = false;
				}
			}
				// Safeguard against calls to ActiveForm when a child ultracombo list dropdown under mouse
				// has been closed because we are exiting the app
			//
			catch
			{
			}

			// Both flags must be clear before the owner and the editor are told that the edit is
			// being left. While Initialize or ProcessAutoSizeEdit change properties,
			// disableOnLeave is true, so focus churn from those changes cannot end the edit.
			if (	!disableOnLeave &&
				!disableOwnerOnLeaveNotification)
			{
				// Notify the owner that we are going to be exitting edit mode. This is
				// so that the owner (most likely grid/umbrella control) can capture
				// focus away to some other control (like itself).
				//
				this.OwningElement.Owner.OnLeaveEditor( this.OwningElement.Editor );

				// OnLeaveEditor may release the element through UnInitialize, so it is checked
				// again before use.
				if ( null == this.OwningElement )
					return;

				IEmbeddableTextBoxListener editorTextBoxListener =
					this.OwningElement.Editor as IEmbeddableTextBoxListener;

				if ( null != editorTextBoxListener )
					editorTextBoxListener.OnLeave( );

				// Mark the element's children that its dirty when this element gets unloaded.
				// This is for the clippedrowuielement or clippediteminsummaryuielement for 
				// super fast scrolling. If we don't do this, then the rowuielement would think
				// that the children are still up to date because the zorder has not changed.
				// So we force all the children to be dirty when we need to unload. 				
				if ( this.OwningElement != this.OwningElement.Editor.ElementBeingEdited )
                    owningElement.DirtyChildElements( true );
				// Release the element when we are exiting edit mode.
				// Thsi is because we don't necessarily like to rely on just the disposal of
				// the element to know when to release it.
				//
				if ( null != this.OwningElement && this.OwningElement.Editor.IsExitingEditMode )
					this.owningElement = null;                
			}

		}

		
		// Added SetFont method.
		//
		internal void SetFont( ref AppearanceData appData, Control owningControl ) 
		{
			// Set the default font of the TextBox to control's font, if provided. Owning control 
			// is usually the control containing the EmbeddableUIElement for which the TextBox
			// is created. Helps in the case of super large fonts.
			// 
			this.Font = null != owningControl ? owningControl.Font : this.Font;

			// Set the font attributes
			//
			Font fontAttrs = appData.FontData.CreateFont( this.Font );

			if ( null != fontAttrs )
				this.Font = fontAttrs.Clone() as Font;

			if ( null != fontAttrs )
				fontAttrs.Dispose( );
		}


		#endregion Private/Internal








		
	}
}
