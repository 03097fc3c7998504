using System;
using System.ComponentModel;
using System.Reflection;  // for EventInfo class


namespace Infragistics.Win
{
	/// <summary>
	/// Argument passed to the PropertyChanged event.
	/// </summary>
	/// <seealso cref="EmbeddableUIElementBase.PropertyChanged"/>
	/// <seealso cref="UIElement.PropertyChanged"/>
	public class PropertyChangedEventArgs : System.EventArgs
	{
		private Infragistics.Shared.PropChangeInfo propChangeInfo;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="propChangeInfo"></param>
		public PropertyChangedEventArgs( Infragistics.Shared.PropChangeInfo propChangeInfo ) : base()
		{				
			// The change info is stored as passed. Null is not rejected.
			this.propChangeInfo = propChangeInfo;
		}

		/// <summary>
		/// Info about the change
		/// </summary>
		public Infragistics.Shared.PropChangeInfo ChangeInfo { get { return this.propChangeInfo; } }
	}
}
