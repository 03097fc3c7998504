using System;

namespace Infragistics.Win
{
	/// <summary>
	/// Event arguments used for events associated with UIElements.
	/// </summary>
	public class UIElementEventArgs : EventArgs
	{
		private UIElement element;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="element">UIElement associated with this event argument instance.</param>
		public UIElementEventArgs( UIElement element )			
		{
			// A null element is rejected, so Element is never null.
			if ( null == element )
				throw new ArgumentNullException();

			this.element		= element;
		}

		/// <summary>
		/// Gets UIElement associated with this event instance.
		/// </summary>		 
		public UIElement Element { get { return this.element; } }
	}

}
