using System;
using System.Collections;
using System.Reflection;

namespace Infragistics.Shared
{
	/// <summary>
	/// Base of objects that send property change notifications to their listeners and can be
	/// disposed.
	/// </summary>
	public abstract class DisposableObject : IDisposable
	{
		private bool disposed = false;
		private PropChangeEventHandler subObjectPropChanged;

		/// <summary>
		/// Raised when a property of this object (or of one of its sub-objects) changes.
		/// </summary>
		public event PropChangeEventHandler SubObjectPropChanged
		{
			add { this.subObjectPropChanged += value; }
			remove { this.subObjectPropChanged -= value; }
		}

		/// <summary>
		/// True once Dispose was called.
		/// </summary>
		public bool Disposed { get { return this.disposed; } }

		/// <summary>
		/// Tells the listeners that the property propId changed; trigger is the sub-object's change
		/// that caused it, if any.
		/// </summary>
		protected virtual void NotifyPropChange( object propId, PropChangeInfo trigger )
		{
			if ( null != this.subObjectPropChanged )
				this.subObjectPropChanged( this, new PropChangeInfo( this, propId, trigger ) );
		}

		/// <summary>
		/// Passes a change on to the listeners as it is.
		/// </summary>
		protected void RaiseSubObjectPropChanged( PropChangeInfo propChange )
		{
			if ( null != this.subObjectPropChanged )
				this.subObjectPropChanged( this, propChange );
		}

		/// <summary>
		/// Tells the listeners that the property propId changed.
		/// </summary>
		protected void NotifyPropChange( object propId )
		{
			this.NotifyPropChange( propId, null );
		}

		/// <summary>
		/// True when the type's assembly is signed with the same public key as this assembly.
		/// </summary>
		public static bool HasSamePublicKey( Type type )
		{
			if ( null == type )
				return false;

			byte[] mine = typeof( DisposableObject ).Assembly.GetName().GetPublicKey();
			byte[] theirs = type.Assembly.GetName().GetPublicKey();

			if ( null == mine || null == theirs || mine.Length == 0 || mine.Length != theirs.Length )
				return false;

			for ( int i = 0; i < mine.Length; i++ )
			{
				if ( mine[i] != theirs[i] )
					return false;
			}

			return true;
		}

		/// <summary>
		/// Releases the listeners and resources.
		/// </summary>
		public void Dispose()
		{
			if ( this.disposed )
				return;

			this.disposed = true;
			this.OnDispose();
			this.subObjectPropChanged = null;
			GC.SuppressFinalize( this );
		}

		/// <summary>
		/// Called once by Dispose.
		/// </summary>
		protected virtual void OnDispose()
		{
		}
	}

	/// <summary>
	/// Enumerator over the items of a collection.
	/// </summary>
	public abstract class DisposableObjectEnumeratorBase : IEnumerator
	{
		private IEnumerator inner;

		/// <summary>
		/// Constructor.
		/// </summary>
		protected DisposableObjectEnumeratorBase( IEnumerable collection )
		{
			this.inner = collection.GetEnumerator();
		}

		object IEnumerator.Current { get { return this.inner.Current; } }

		/// <summary>
		/// Moves to the next item.
		/// </summary>
		public bool MoveNext() { return this.inner.MoveNext(); }

		/// <summary>
		/// Moves before the first item.
		/// </summary>
		public void Reset() { this.inner.Reset(); }
	}

	/// <summary>
	/// An item that the selection strategy of a control can select.
	/// </summary>
	public interface ISelectableItem
	{
	}
}
