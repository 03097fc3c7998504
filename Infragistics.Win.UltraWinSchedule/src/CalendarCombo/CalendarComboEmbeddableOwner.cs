using System;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule;

namespace Infragistics.Win.UltraWinSchedule.CalendarCombo
{
	/// <summary>
	/// Provides the framework for an embeddable editor owner.
	/// </summary>
	public class CalendarComboEmbeddableOwner : EmbeddableEditorOwnerBase
	{
		#region Protected Vars
		
		/// <summary>
		/// The owning calendar combo control.
		/// </summary>
		protected UltraCalendarCombo	control = null;

		/// <summary>
		/// The editor of the owning control.
		/// </summary>
		protected CalendarComboEditor	embeddableEditor = null;
		#endregion // Protected Vars

		#region Constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="control"></param>
		public CalendarComboEmbeddableOwner( UltraCalendarCombo control )
		{
			// The constructor needs a control, since every member reads from it; null throws
			// ArgumentException.
			if ( control == null )
				throw new System.ArgumentException( SR.GetString("LE_V2_Exception_133") );

			this.control = control;
			// Null when the control's editor is not a CalendarComboEditor.
			this.embeddableEditor = this.control.Editor as CalendarComboEditor;
		}
		#endregion // Constructor

		#region Base Class Overrides
		#region GetDataType
		/// <summary>
		/// The type of object value number used for calculations and comparisons without having to constantly
		/// cast values, take into account whether or not null values are allowed, etc.
		/// </summary>
		/// <param name="ownerContext">An optional owner context that can be used to identify a specific object/context.</param>
		/// <returns></returns>
		public override System.Type GetDataType(object ownerContext)
		{
			// Always object, so the editor never takes its string-only paths for this owner.
			return typeof(object);
		}
		#endregion // GetDataType
		
		#region GetControl
        /// <summary>
        /// Returns the control the element should be associated with.
        /// </summary>
        /// <param name="ownerContext">An optional owner context that can be used to identify a specific object/context.</param>
        /// <returns></returns>
		public override Control GetControl(	object ownerContext	)
		{
			return this.control;
		}
		#endregion // GetControl
		
		#region GetFormatInfo
		/// <summary>
		/// Sets the format string and format provider for the embeddable element.
		/// </summary>
		/// <param name="ownerContext">An optional owner context that can be used to identify a specific object/context.</param>
		/// <param name="format">Out parameter for the string for the formatting string to be used for textual display.</param>
		/// <param name="provider">Out parameter for the format provider to be used.</param>
		public override void GetFormatInfo( object ownerContext, out string format, out System.IFormatProvider provider )
		{
			format = this.control.Format;
			// The control's resolved format info is used for parsing and formatting alike.
			provider = this.control.DateTimeFormatInfoResolved;
		}
		#endregion // GetFormatInfo

		#region GetValue
		/// <summary>
		/// Gets the current value associated with the embeddable element and the owner context provided.
		/// </summary>
		/// <param name="ownerContext">An optional owner context that can be used to identify a specific object/context.</param>
		/// <returns></returns>
		public override object GetValue( object ownerContext )
		{
			return this.control.Value;
		}
		#endregion // GetValue
		
		#region IsEnabled
        /// <summary>
        /// Determines whether or not an embeddable element should be enabled or not.
        /// </summary>
        /// <param name="ownerContext">An optional owner context that can be used to identify a specific object/context.</param>
        /// <returns></returns>
		public override bool IsEnabled(object ownerContext)
		{
			return this.control.Enabled;		
		}
		#endregion // IsEnabled

		#region IsNullable
        /// <summary>
        /// Determines whether or not the value of an embeddable element can accept null values.
        /// </summary>
        /// <param name="ownerContext">An optional owner context that can be used to identify a specific object/context.</param>
        /// <returns></returns>
		public override bool IsNullable(object ownerContext)
		{
			return this.control.AllowNull;
		}
		#endregion // IsNullable

		#region GetNullText
		/// <summary>
		/// Retrieves the null text for the object (used when nulls are allowed and the editor's value is currently the null value).
		/// </summary>
		/// <param name="ownerContext">An optional owner context that can be used to identify a specific object/context.</param>
		/// <param name="nullText">Out parameter that will be populated with the null text.</param>
		/// <returns>True if nullable is allowed and the text has been set.</returns>
		public override bool GetNullText( object ownerContext, out string nullText )
		{
			nullText = this.control.NullDateLabel;
			// Always reports success, even when the control does not allow nulls.
			return true;
		}
		#endregion // GetNullText

		#region ResolveAppearance
        /// <summary>
        /// Called by an embeddable editor to potentially retrieve appearance porperties.
        /// </summary>
        /// <param name="ownerContext">An optional owner context that can be used to identify a specific object/context.</param>
        /// <param name="appearance">So that appropriate values can be updated.</param>
        /// <param name="requestedProps">flags that are set to indicate what properties we are interested in (set flags will be preserved).</param>
        /// <param name="area">An enumerated value of the EmbeddableEditorArea that identifies what portion of an embeddable UI element is being drawn.</param>
        /// <param name="hotTracking">Determines whether or not the element is currently in hot tracking mode.</param>
        /// <param name="customArea">An optional area key that can be passed in (Ex. if multiple custom areas have been defined during intialization of the EmbeddableEditorBase.</param>
        /// <returns>Boolean flag indicating whether or not appearance properties were updated by the call.</returns>
		public override bool ResolveAppearance( 
			object ownerContext, 
			ref Infragistics.Win.AppearanceData appearance, 
			ref AppearancePropFlags requestedProps, 
			Infragistics.Win.EmbeddableEditorArea area, 
			bool hotTracking,
			string customArea	)
		{
			bool returnFlag = false;

			// The custom area named DateButton gets the control's date-button appearance; text and
			// value areas get its main appearance; other areas are left unchanged and report
			// false.
			if ( area == EmbeddableEditorArea.Custom && null != customArea && "DateButton".Equals( customArea ) )
			{
				this.control.ResolveDateButtonAppearace(ref appearance, ref requestedProps);
				returnFlag = true;
			}
			else if ( area == EmbeddableEditorArea.Text || area == EmbeddableEditorArea.Value )
			{
				this.control.ResolveAppearance(ref appearance, ref requestedProps);
				returnFlag = true;
			}

			return returnFlag;
		}

		#endregion // ResolveAppearance

		#region ShouldDrawFocus
		/// <summary>
		/// Determines whether or not an embeddable editor should draw the focus appearance/rect.
		/// </summary>
		/// <param name="ownerContext">An optional owner context that can be used to identify a specific object/context.</param>
		/// <returns></returns>
		public override bool ShouldDrawFocus( object ownerContext )
		{
			// Always false, so the embedded element never draws its own focus rectangle.
			return false;
		}
		#endregion // ShouldDrawFocus

		#region GetMaxValue
		/// <summary>
		/// Retrieves the maximum value possible/allowed by the owner.
		/// </summary>
		/// <param name="ownerContext">An optional owner context that can be used to identify a specific object/context.</param>
		/// <returns></returns>
		public override object GetMaxValue(object ownerContext)
		{
			// Together with GetMinValue these bounds drive IsValid's range check;
			// GetDateFromTextBoxText clamps to the minimum only.
			return this.control.CalendarInfo.MaxDate;
		}
		#endregion // GetMaxValue

		#region GetMinValue
		/// <summary>
		/// Retrieves the minimum value possible/allowed by the owner.
		/// </summary>
		/// <param name="ownerContext">An optional owner context that can be used to identify a specific object/context.</param>
		/// <returns></returns>
		public override object GetMinValue(object ownerContext)
		{
			return this.control.CalendarInfo.MinDate;
		}
		#endregion // GetMinValue

		#region IsReadOnly
        /// <summary>
        /// Determines whether or not an embeddable element should be read-only or not.
        /// </summary>
        /// <param name="ownerContext">An optional owner context that can be used to identify a specific object/context.</param>
        /// <returns></returns>
		public override bool IsReadOnly(object ownerContext)
		{
			return this.control.ReadOnly;
		}
		#endregion // IsReadOnly
		
		#region GetBorderStyle
		/// <summary>
		/// Border style for an embeddable user interface element.
		/// </summary>
		/// <param name="ownerContext">An optional owner context that can be used to identify a specific object/context.</param>
		/// <param name="borderStyle"></param>
		/// <returns></returns>
		public override bool GetBorderStyle(object ownerContext, out Infragistics.Win.UIElementBorderStyle borderStyle)
		{
			borderStyle = this.control.BorderStyleResolved;
			return true;
		}
		#endregion // GetBorderStyle
		
		#region GetDropDownListOffset
		/// <summary>
		/// Retrieves an offset value to make available the ability to adjust the drop down list elements.
		/// </summary>
		/// <param name="ownerContext">An optional owner context that can be used to identify a specific object/context.</param>
		/// <returns></returns>
		public override Size GetDropDownListOffset(object ownerContext)
		{
            // The offset is the right and bottom border widths, so the popup lines up with the
            // outer edge of the border.
            Size returnValue = Size.Empty;
            Win.UIElementBorderWidths borders = Win.DrawUtility.CalculateBorderWidths(control.BorderStyleResolved, System.Windows.Forms.Border3DSide.All);
            returnValue.Width = borders.Right;
            returnValue.Height = borders.Bottom;
            return returnValue;
		}
		#endregion // GetDropDownListOffset

		#region DesignMode
        /// <summary>
        /// Determines whether or not an embeddable element is currently in
        /// design mode or not.
        /// </summary>
		public override bool DesignMode { get { return this.control.IsDesignMode; } }
		#endregion // DesignMode
		
		#region GetDisplayStyle
        /// <summary>
        /// Returns an enmumerated value of the DisplayStyle that determines
        /// what elements (if any) are to be drawn.
        /// </summary>
        /// <param name="ownerContext">An optional owner context that can be used to identify a specific object/context.</param>
        /// <returns></returns>
		public override EmbeddableElementDisplayStyle GetDisplayStyle( object ownerContext )
		{
			return EmbeddableElementDisplayStyle.Default;
		}
 		#endregion // GetDisplayStyle

		#region DrawAsActive
        /// <summary>
        /// Determines whether or not an editor should appear active or not.
        /// </summary>
        /// <param name="ownerContext">An optional owner context that can be used to identify a specific object/context.</param>
        /// <returns>An enumerated value of the type Infragistics.Win.DefaultableBoolean.</returns>
		public override Infragistics.Win.DefaultableBoolean DrawAsActive( object ownerContext )
		{
            // Drawn as active in design mode or when the control has focus; drawn inactive when
            // its form is not the active form.
            if (this.DesignMode)
				return Infragistics.Win.DefaultableBoolean.True;

			if (this.control.Focused )
				return Infragistics.Win.DefaultableBoolean.True;

			// Check null just in case the control is not on a form.
			//
            try
            {
				// Checks that the control is on a form before comparing with the active form; any
				// exception falls back to Default.
				if (null != this.control.FindForm() && Form.ActiveForm != this.control.FindForm() )
					return Infragistics.Win.DefaultableBoolean.False;
            }
            catch
            {
                // Ignore any exception while determining the Active form
            }

			return Infragistics.Win.DefaultableBoolean.Default;
		}
 		#endregion // DrawAsActive

		#region EnterEditModeOnClick
		/// <summary>
		/// Should return true if the mouse has to be clicked on the editor to allow the
		/// editor to enter edit mode.
		/// </summary>
		/// <returns></returns>
		public override bool EnterEditModeOnClick( object ownerContext )
		{
			// Always true, so a left click always enters edit mode.
			return true;
		}
		#endregion // EnterEditModeOnClick

		
		#region GetButtonStyle
		/// <summary>
		/// Retrieves the button style to be used when drawing/positioning the button UI Element.
		/// </summary>
		/// <param name="ownerContext">An optional owner context that can be used to identify a specific object/context.</param>
		/// <param name="buttonStyle">An enumerated value of the UIElementButton</param>
		/// <returns></returns>
		public override bool GetButtonStyle(object ownerContext, out UIElementButtonStyle buttonStyle)
		{
			buttonStyle = this.control.ButtonStyle;			

			// An unset style falls back to VisualStudioButton.
			if ( buttonStyle == UIElementButtonStyle.Default )
				buttonStyle = UIElementButtonStyle.VisualStudioButton;

			return true;
		}
		#endregion // GetButtonStyle

		#region IsKeyMapped
		/// <summary>
		/// Determines whether the key is mapped for this owner and item.
		/// </summary>
		/// <param name="keyData">Keys including modifiers.</param>
		/// <param name="element">The element that the editor is currently being edit.</param>
		/// <returns>True if key is mapped, false otherwise.</returns>
		public override bool IsKeyMapped(Keys keyData, EmbeddableUIElementBase element)
		{
			// For embedded control, allow tab thru 
			//
			if ( keyData == Keys.Tab || keyData == (Keys.Shift | Keys.Tab))
				return true;

			return this.control.InternalIsInputKey(keyData);
		}
		#endregion // IsKeyMapped
        #region GetEditor
        /// <summary>
        /// Returns the editor.
        /// </summary>
        /// <param name="ownerContext"></param>
        /// <returns></returns>
        public override Infragistics.Win.EmbeddableEditorBase GetEditor(object ownerContext) 
        {
            return this.control.Editor;
        }
        #endregion // GetEditor

		#endregion // Base Class Overrides
	}
}
