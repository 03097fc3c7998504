using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
	/// <summary>
	/// Base of the controls whose surface is a tree of elements: paints its ControlUIElement.
	/// </summary>
	public abstract class UltraControlBase : Control
	{
		/// <summary>
		/// The root element of the control (null draws nothing).
		/// </summary>
		protected virtual ControlUIElementBase ControlUIElement { get { return null; } }

		/// <summary>
		/// Draws the element tree.
		/// </summary>
		protected override void OnPaint( PaintEventArgs pe )
		{
			ControlUIElementBase element = this.ControlUIElement;

			if ( null != element )
			{
				if ( element.Rect != this.ClientRectangle )
					element.Rect = this.ClientRectangle;

				element.Draw( pe.Graphics, pe.ClipRectangle, false, AlphaBlendMode.Optimized, this.Focused );
			}

			base.OnPaint( pe );
		}

		/// <summary>
		/// The form the control is on: its top-level form, or the MDI child it is on.
		/// </summary>
		public static Form GetParentForm( Control control )
		{
			for ( Control c = control; null != c; c = c.Parent )
			{
				Form form = c as Form;
				if ( null != form )
					return form;
			}

			return null;
		}
	}
}
