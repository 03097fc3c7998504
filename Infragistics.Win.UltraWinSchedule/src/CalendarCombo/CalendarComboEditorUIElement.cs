using System.Drawing;
using System.Windows.Forms;

using Infragistics.Shared;
using Infragistics.Win;
using System.Drawing.Drawing2D;

using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinSchedule.MonthViewMulti;
using Infragistics.Win.UltraWinSchedule.CalendarCombo;

namespace Infragistics.Win.UltraWinSchedule.CalendarCombo
{
	/// <summary>
	/// An embeddable ui element that can be provided by an embeddable editor and
	/// is drawn by an owner of that editor.
	/// </summary>
	public class CalendarComboEditorUIElement : EmbeddableUIElementBase
	{
		#region Private Vars

		private Infragistics.Win.UltraWinSchedule.MonthViewMulti.CalendarDropDownButtonUIElement dropButtonElement = null;
        private SpinButtonUIElement spinUIElement = null;	
		private Infragistics.Win.EditorWithTextUIElement editElement = null;

		#endregion //Private Vars

		#region Constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="parentElement"></param>
		/// <param name="owner"></param>
		/// <param name="editor"></param>
		/// <param name="ownerContext"></param>
		/// <param name="includeEditElements"></param>
		/// <param name="reserveSpaceForEditElements"></param>
		/// <param name="drawOuterBorders"></param>
		/// <param name="isToolTip"></param>
		public CalendarComboEditorUIElement(
			UIElement parentElement,
			Infragistics.Win.EmbeddableEditorOwnerBase owner,
			Infragistics.Win.EmbeddableEditorBase editor,
			object ownerContext,
			bool includeEditElements,
			bool reserveSpaceForEditElements,
			bool drawOuterBorders,
			bool isToolTip) : 
			base( parentElement,
				owner,
				editor,
				ownerContext,
				includeEditElements,
				reserveSpaceForEditElements,
				drawOuterBorders,
				isToolTip)
		{
		}
		#endregion // Constructor

		#region UIElement-derived Members
		#region PositionChildElements
		/// <summary>
		/// Guards OnBeforeDraw so layout triggered during positioning does not dirty the children
		/// again.
		/// </summary>
		private bool inPositionChildElements = false;

        /// <summary>
        /// Since ButtonUiElements contain positioning logic we need to 
        /// override this method so the embedded button element can be added.
        /// </summary>
        protected override void PositionChildElements()
		{
			// Flag that we are positioning the child elements so that
			// OnBeforeDraw doesn't dirty them again.
			//
			try
			{
				this.inPositionChildElements = true;

				// Children are rebuilt on every layout; the button, spin and edit elements are
				// cached and reused.
				this.ChildElements.Clear( );

				Rectangle r = this.RectInsideBorders;
				
				// Buttons are laid out from the right edge inward: the drop-down button first,
				// then spin buttons to its left, leaving the rest for text.
				if ( this.IncludeEditElements )
				{
					// start with drop down button
					Infragistics.Win.UltraWinSchedule.MonthViewMulti.CalendarDropDownButtonUIElement buttonElement = this.DropDownButtonElement;

					// position at top right
					int sbWidth = SystemInformation.VerticalScrollBarWidth;
					// The buttons are square in width to a scroll bar and as tall as the area
					// inside the borders.
					Size buttonSize = new Size( sbWidth, r.Height );
					
					Point pt = new Point( r.Right - sbWidth, r.Top );
                    
                    buttonElement.Rect = new Rectangle ( pt, buttonSize );					
                    
					r.Width -= sbWidth;
					
                    this.ChildElements.Add( buttonElement );

					// only add the spin button if it is supported by the control
					//
					if ( this.CalendarComboEditor.CalendarComboControl.SpinButtonsVisible )
					{
						SpinButtonUIElement spinButton = this.SpinElement;
						
						// position it to the left of the drop down button
						pt.Offset( -sbWidth, 0 ); 

						spinButton.Rect = new Rectangle ( pt, buttonElement.Rect.Size );						
					
						r.Width -= sbWidth;
		
						this.ChildElements.Add( spinButton );						
					}
				}
				else
				{
					// Reserve space at the right hand side for the spin buttons
					// and drop down button.
					//
					if ( this.ReserveSpaceForEditElements )
					{ 
						int width = SystemInformation.VerticalScrollBarWidth;
						
						// Reserve space for the Spin buttons if they are visible.
						//
						if ( this.CalendarComboEditor.CalendarComboControl.SpinButtonsVisible )
							width += SystemInformation.VerticalScrollBarWidth;
						
						r = new Rectangle( r.Left, r.Top, r.Width - width, r.Height );
					}
				}
					
				// position the editor element in the remaining area
				// of this element
				Infragistics.Win.EditorWithTextUIElement element = this.EditElement;

				// initialize and associate it with the current editor, owner,
				// etc. The previous element may have been being edited prior
				// to this last drawing
				//
				this.editElement.Initialize( this.Owner, this.Editor, this.OwnerContext, true, false, false, false );
                    
				element.Rect = r;

				this.ChildElements.Add( element ); 					
			}
			finally
			{
				// Cleared in finally so a layout failure does not leave child dirtying disabled.
				this.inPositionChildElements = false;
			}

			
		}
		#endregion // PositionChildElements
        
		#region OnBeforeDraw
		/// <summary>
		/// Called before the control is drawn.
		/// </summary>
		protected override void OnBeforeDraw()
		{
			// Don't dirty the child elements if we are already positioning them
			//
			if ( !this.inPositionChildElements )
				this.DirtyChildElements(false);

			base.OnBeforeDraw();
		}
		#endregion // OnBeforeDraw 		

		#region InitAppearance
		/// <summary>
		/// called to initialize the appearance that will be used draw the element.
		/// </summary>
		/// <param name="appearance">appearance structure that should be initialized and passed back. </param>
		/// <param name="requestedProps">The appearance properties that are requested.</param>
		protected override void InitAppearance(ref Infragistics.Win.AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			// Appearance comes from the owner for the context this element draws, taking hot
			// tracking into account.
			this.Owner.ResolveAppearance( this.OwnerContext, ref appearance, ref requestedProps, this.IsHotTracking );
		}
		#endregion // InitAppearance

		#region OnMouseDown
		/// <summary>
		/// Called when the mouse button has been pressed.
		/// </summary>
		/// <param name="e">Mouse event arguments</param>
		/// <param name="adjustableArea">True if the mouse pointer is within the element's adjustable area.</param>
		/// <param name="captureMouseForElement">Element that should capture the Mouse.</param>
		/// <returns>True if the message has been handled and no further processing is necessary.</returns>
		protected override bool OnMouseDown(MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement )
		{		
			// The mouse-down event is raised before the enabled check, so it fires even on a
			// disabled owner.
			this.RaiseMouseDownEvent(this, e, false);
                
			// don't do anything if the owner is not enabled
			if ( ! this.Owner.IsEnabled( this.OwnerContext ) )
				return base.OnMouseDown (e, adjustableArea, ref captureMouseForElement);
			
			// For the left button, the editor is allowed to set the position of the caret when the Text property
			// of the control is set, thus if we're supposed to allow edit mode when the user clicks, we have to
			// start edit mode before allowing the base click processing to occur.
			if ( e.Button == MouseButtons.Left )
			{
				// Edit mode is entered before base handling so the text box exists when the click
				// places the caret.
				if (  !this.Editor.IsInEditMode && this.Owner.EnterEditModeOnClick(this.OwnerContext) )
					this.Editor.EnterEditMode( this );

				if ( !this.Editor.IsInEditMode )
					// The base element performs the owner's mouse actions even if
					// edit mode was not entered.
					//
					return base.OnMouseDown( e, adjustableArea, ref captureMouseForElement );
			}

			return base.OnMouseDown (e, adjustableArea, ref captureMouseForElement);			
		}
		#endregion // OnMouseDown	
		#endregion // UIElement-derived Members

		#region Properties 

		#region CalendarComboEditor
		internal CalendarComboEditor CalendarComboEditor { get { return this.Editor as CalendarComboEditor; } }
		#endregion // CalendarComboEditor
		
		#region DropDownButtonElement
		internal Infragistics.Win.UltraWinSchedule.MonthViewMulti.CalendarDropDownButtonUIElement DropDownButtonElement 
		{ 
			get 
			{ 
				if ( null == this.dropButtonElement )
					this.dropButtonElement = new Infragistics.Win.UltraWinSchedule.MonthViewMulti.CalendarDropDownButtonUIElement( this );

				return this.dropButtonElement; 
			} 
		}
		#endregion // DropDownButtonElement

		#region SpinElement
		internal SpinButtonUIElement SpinElement 
		{ 
			get 
			{ 
                if ( null == this.spinUIElement )
					this.spinUIElement = new SpinButtonUIElement( this, 100, 750 );

				return this.spinUIElement; 
			} 
		}
        		
		#endregion // SpinElement

		#region EditElement
		internal Infragistics.Win.EditorWithTextUIElement EditElement
		{
			get
			{
				if ( null == this.editElement )
					this.editElement = new EditorWithTextUIElement( this, this.Owner, this.Editor, this.OwnerContext, true, false, false, false );
			

				return this.editElement;
			}
		}
		#endregion // EditElement		

		#region OwnerControl
		internal Control OwnerControl { get { return this.Owner.GetControl( this.OwnerContext ); } }		
		#endregion // OwnerControl

		#region IsInEditMode
		internal bool IsInEditMode
		{
			get
			{
				// True only when the editor is editing this exact element, not another element it
				// shares.
				return this.Editor.IsInEditMode && this.Editor.ElementBeingEdited == this;
			}
		}
		#endregion // IsInEditMode
        #region IsDataFullyVisible
        /// <summary>
        /// Indicates whether the data of the text element is fully visible.
        /// </summary>
        public override bool IsDataFullyVisible
        {
            get
            {
                // Returns false when no text element has been positioned yet.
                EditorWithTextUIElement editorTextElement = this.GetDescendant(typeof(Infragistics.Win.EditorWithTextUIElement)) as Infragistics.Win.EditorWithTextUIElement;

                if (null == editorTextElement)
                    return false;

                return editorTextElement.IsDataFullyVisible;
            }
        }
        #endregion
		#endregion // Properties 
	}
}
