using System;

namespace Infragistics.Shared
{
	/// <summary>
	/// Handler of a sub-object's property change notification.
	/// </summary>
	public delegate void PropChangeEventHandler( object sender, PropChangeInfo propChange );

	/// <summary>
	/// Tells which property of which object changed. A change that was caused by the change of a
	/// sub-object keeps that sub-object's info as its Trigger, so the chain leads to the origin.
	/// </summary>
	public class PropChangeInfo
	{
		private object source;
		private object propId;
		private PropChangeInfo trigger;

		/// <summary>
		/// Constructor.
		/// </summary>
		public PropChangeInfo( object source, object propId, PropChangeInfo trigger )
		{
			this.source = source;
			this.propId = propId;
			this.trigger = trigger;
		}

		/// <summary>
		/// The object whose property changed.
		/// </summary>
		public object Source { get { return this.source; } }

		/// <summary>
		/// Identifies the property that changed (usually an enum value).
		/// </summary>
		public object PropId { get { return this.propId; } }

		/// <summary>
		/// The change of a sub-object that caused this change, or null.
		/// </summary>
		public PropChangeInfo Trigger { get { return this.trigger; } }

		/// <summary>
		/// Returns the first info of this chain (this one, then its triggers) with the given
		/// property id, or null.
		/// </summary>
		public PropChangeInfo FindPropId( object propId )
		{
			for ( PropChangeInfo info = this; null != info; info = info.trigger )
			{
				if ( object.Equals( info.propId, propId ) )
					return info;
			}

			return null;
		}
	}
}
