using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win
{
	/// <summary>
	/// A rectangle of a control's surface that draws itself and its child elements, and takes
	/// the mouse messages that fall on it (see ControlUIElementBase, the root of the tree).
	/// </summary>
	public abstract class UIElement
	{
		private UIElement parent;
		private Rectangle rect = Rectangle.Empty;
		private bool childElementsDirty = true;
		private bool enabled = true;
		private object primaryContext;

		/// <summary>
		/// The child elements, created on first use of ChildElements.
		/// </summary>
		protected UIElementsCollection childElementsCollection;

		/// <summary>
		/// Constructor.
		/// </summary>
		protected UIElement( UIElement parent )
		{
			this.parent = parent;
		}

		#region Tree

		/// <summary>
		/// The element this one is a child of (null for the control element).
		/// </summary>
		public UIElement Parent { get { return this.parent; } }

		internal void SetParent( UIElement parent ) { this.parent = parent; }

		/// <summary>
		/// The child elements, positioned by PositionChildElements.
		/// </summary>
		public UIElementsCollection ChildElements
		{
			get
			{
				if ( null == this.childElementsCollection )
					this.childElementsCollection = new UIElementsCollection( this );

				return this.childElementsCollection;
			}
		}

		/// <summary>
		/// The object this element stands for (an appointment, a date...).
		/// </summary>
		public object PrimaryContext { get { return this.primaryContext; } set { this.primaryContext = value; } }

		/// <summary>
		/// The control element at the root of the tree.
		/// </summary>
		public virtual ControlUIElementBase ControlElement
		{
			get
			{
				UIElement e = this;
				while ( null != e.parent )
					e = e.parent;

				return e as ControlUIElementBase;
			}
		}

		/// <summary>
		/// The control the tree draws on.
		/// </summary>
		public virtual Control Control
		{
			get
			{
				ControlUIElementBase c = this.ControlElement;
				return null != c ? c.Control : null;
			}
		}

		/// <summary>
		/// The first context of type found on this element or its ancestors.
		/// </summary>
		public object GetContext( Type type )
		{
			for ( UIElement e = this; null != e; e = e.parent )
			{
				if ( null != e.primaryContext && type.IsInstanceOfType( e.primaryContext ) )
					return e.primaryContext;
			}

			return null;
		}

		/// <summary>
		/// The first descendant of the type (positions the children first).
		/// </summary>
		public UIElement GetDescendant( Type type )
		{
			return this.GetDescendant( type, null );
		}

		/// <summary>
		/// The first descendant of the type whose context is context (any when null).
		/// </summary>
		public UIElement GetDescendant( Type type, object context )
		{
			this.VerifyChildElements();

			if ( null == this.childElementsCollection )
				return null;

			foreach ( UIElement child in this.childElementsCollection )
			{
				if ( type.IsInstanceOfType( child ) && ( null == context || object.Equals( context, child.primaryContext ) ) )
					return child;

				UIElement found = child.GetDescendant( type, context );
				if ( null != found )
					return found;
			}

			return null;
		}

		/// <summary>
		/// The deepest element under point (in control coordinates), or null when the point is
		/// outside this element.
		/// </summary>
		public UIElement ElementFromPoint( Point point )
		{
			if ( !this.rect.Contains( point ) )
				return null;

			this.VerifyChildElements();

			if ( null != this.childElementsCollection )
			{
				// The last child is drawn on top, so it is hit first.
				for ( int i = this.childElementsCollection.Count - 1; i >= 0; i-- )
				{
					UIElement hit = this.childElementsCollection[i].ElementFromPoint( point );
					if ( null != hit )
						return hit;
				}
			}

			return this;
		}

		/// <summary>
		/// Finds an element of the type in elements (for reuse when children are positioned
		/// again) and takes it out of the collection when remove is true.
		/// </summary>
		public static UIElement ExtractExistingElement( UIElementsCollection elements, Type type, bool remove )
		{
			if ( null == elements )
				return null;

			for ( int i = 0; i < elements.Count; i++ )
			{
				UIElement e = elements[i];
				if ( type == e.GetType() )
				{
					if ( remove )
						elements.RemoveAt( i );

					return e;
				}
			}

			return null;
		}

		#endregion Tree

		#region Layout

		/// <summary>
		/// The element's rectangle in control coordinates. A new size or place makes the children
		/// be positioned again.
		/// </summary>
		public virtual Rectangle Rect
		{
			get { return this.rect; }
			set
			{
				if ( value == this.rect )
					return;

				this.rect = value;
				this.childElementsDirty = true;
			}
		}

		/// <summary>
		/// The rectangle inside the borders.
		/// </summary>
		public virtual Rectangle RectInsideBorders
		{
			get
			{
				UIElementBorderWidths w = DrawUtility.CalculateBorderWidths( this.BorderStyle, this.BorderSides );
				return new Rectangle( this.rect.X + w.Left, this.rect.Y + w.Top,
					Math.Max( 0, this.rect.Width - w.Left - w.Right ), Math.Max( 0, this.rect.Height - w.Top - w.Bottom ) );
			}
		}

		/// <summary>
		/// The border style; None by default.
		/// </summary>
		public virtual UIElementBorderStyle BorderStyle { get { return UIElementBorderStyle.None; } }

		/// <summary>
		/// The sides that get a border.
		/// </summary>
		public virtual Border3DSide BorderSides { get { return Border3DSide.All; } }

		/// <summary>
		/// True when the children are clipped to this element's rectangle inside its borders.
		/// </summary>
		protected virtual bool ClipChildren { get { return false; } }

		/// <summary>
		/// Whether the element takes the mouse.
		/// </summary>
		public bool Enabled
		{
			get { return this.enabled && ( null == this.parent || this.parent.Enabled ); }
			set
			{
				if ( value == this.enabled )
					return;

				this.enabled = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Makes the children be positioned again before they are next used.
		/// </summary>
		public void DirtyChildElements()
		{
			this.DirtyChildElements( true );
		}

		/// <summary>
		/// Makes the children (and with invalidate also the painting) be redone.
		/// </summary>
		public void DirtyChildElements( bool invalidate )
		{
			this.childElementsDirty = true;

			if ( invalidate )
				this.Invalidate();
		}

		/// <summary>
		/// Positions the children when they are dirty.
		/// </summary>
		public void VerifyChildElements()
		{
			this.VerifyChildElements( false );
		}

		/// <summary>
		/// Positions the children when they are dirty; with recursive also their children.
		/// </summary>
		public void VerifyChildElements( bool recursive )
		{
			if ( this.childElementsDirty )
			{
				this.childElementsDirty = false;
				this.PositionChildElements();
			}

			if ( recursive && null != this.childElementsCollection )
			{
				foreach ( UIElement child in this.childElementsCollection )
					child.VerifyChildElements( true );
			}
		}

		/// <summary>
		/// Creates (or reuses) and places the child elements.
		/// </summary>
		protected virtual void PositionChildElements()
		{
		}

		/// <summary>
		/// Repaints the element's rectangle.
		/// </summary>
		public void Invalidate()
		{
			this.Invalidate( false );
		}

		/// <summary>
		/// Repaints the element's rectangle; with recalcRects the children are positioned again.
		/// </summary>
		public void Invalidate( bool recalcRects )
		{
			if ( recalcRects )
				this.childElementsDirty = true;

			Control control = this.Control;
			if ( null != control && !control.IsDisposed )
				control.Invalidate( this.rect );
		}

		#endregion Layout

		#region Drawing

		/// <summary>
		/// Draws the element and its children onto graphics, only where invalidRect lies.
		/// </summary>
		public void Draw( Graphics graphics, Rectangle invalidRect, bool doubleBuffer, AlphaBlendMode alphaBlendMode, bool forceDrawAsFocused )
		{
			this.DrawElement( graphics, invalidRect );
		}

		internal void DrawElement( Graphics graphics, Rectangle invalidRect )
		{
			if ( this.rect.Width <= 0 || this.rect.Height <= 0 || !this.rect.IntersectsWith( invalidRect ) )
				return;

			this.OnBeforeDraw();
			this.VerifyChildElements();

			AppearanceData appearance = new AppearanceData();
			AppearancePropFlags requestedProps = AppearancePropFlags.AllRender;
			this.InitAppearance( ref appearance, ref requestedProps );

			UIElementDrawParams drawParams = new UIElementDrawParams( this, graphics, appearance, invalidRect );
			this.DrawBackColor( ref drawParams );
			this.DrawImageBackground( ref drawParams );
			this.DrawBorders( ref drawParams );
			this.DrawForeground( ref drawParams );

			if ( null == this.childElementsCollection || this.childElementsCollection.Count == 0 )
				return;

			System.Drawing.Drawing2D.GraphicsState state = null;
			if ( this.ClipChildren )
			{
				state = graphics.Save();
				graphics.IntersectClip( this.RectInsideBorders );
			}

			foreach ( UIElement child in this.childElementsCollection.ToArray() )
				child.DrawElement( graphics, invalidRect );

			if ( null != state )
				graphics.Restore( state );
		}

		/// <summary>
		/// Called before the element is drawn.
		/// </summary>
		protected virtual void OnBeforeDraw()
		{
		}

		/// <summary>
		/// Fills in the appearance the element is drawn with.
		/// </summary>
		protected virtual void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
		}

		/// <summary>
		/// Fills the rectangle with the back color (top to bottom from the back color to a
		/// lighter one for the vertical gradient).
		/// </summary>
		protected virtual void DrawBackColor( ref UIElementDrawParams drawParams )
		{
			AppearanceData app = drawParams.AppearanceData;
			if ( !app.HasPropertyBeenSet( AppearancePropFlags.BackColor ) || app.BackColor.IsEmpty || app.BackColor.A == 0 )
				return;

			Rectangle r = this.rect;
			if ( GradientStyle.Vertical == app.BackGradientStyle && r.Height > 0 )
			{
				Color light = ControlPaint.LightLight( app.BackColor );
				using ( Brush b = new System.Drawing.Drawing2D.LinearGradientBrush( r, light, app.BackColor, 90f ) )
					drawParams.Graphics.FillRectangle( b, r );
			}
			else
			{
				using ( Brush b = new SolidBrush( app.BackColor ) )
					drawParams.Graphics.FillRectangle( b, r );
			}
		}

		/// <summary>
		/// Draws the background image stretched over the rectangle inside the borders.
		/// </summary>
		protected virtual void DrawImageBackground( ref UIElementDrawParams drawParams )
		{
			Image image = drawParams.AppearanceData.ImageBackground;
			if ( null != image )
				drawParams.Graphics.DrawImage( image, this.RectInsideBorders );
		}

		/// <summary>
		/// Draws the borders of the element's border style.
		/// </summary>
		protected virtual void DrawBorders( ref UIElementDrawParams drawParams )
		{
			DrawUtility.DrawBorders( drawParams.Graphics, this.rect, this.BorderStyle, this.BorderSides, drawParams.AppearanceData.BorderColor );
		}

		/// <summary>
		/// Draws the element's own content (text, image...).
		/// </summary>
		protected virtual void DrawForeground( ref UIElementDrawParams drawParams )
		{
		}

		#endregion Drawing

		#region Mouse

		/// <summary>
		/// The cursor over this element; null leaves it to the parent.
		/// </summary>
		public virtual Cursor Cursor { get { return null; } }

		/// <summary>
		/// The item a click on this element selects, or null.
		/// </summary>
		public virtual ISelectableItem SelectableItem { get { return null; } }

		/// <summary>
		/// A mouse button went down on the element; returns true when handled (the parents are
		/// not asked then). By default the selectable item of the element is handed to the
		/// control's selection manager. Setting captureMouseForElement sends the following moves
		/// and the button up to that element.
		/// </summary>
		protected virtual bool OnMouseDown( MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement )
		{
			ISelectableItem item = this.SelectableItem;
			ISelectionManager manager = this.Control as ISelectionManager;

			if ( null != item && null != manager && this.Enabled )
				return manager.OnMouseDown( this, item, e, adjustableArea );

			return false;
		}

		/// <summary>
		/// A mouse button went up on the element; returns true when handled.
		/// </summary>
		protected virtual bool OnMouseUp( MouseEventArgs e )
		{
			return false;
		}

		/// <summary>
		/// The mouse moved over the element while it has the mouse captured.
		/// </summary>
		protected virtual void OnMouseMove( MouseEventArgs e )
		{
		}

		/// <summary>
		/// The mouse came over the element.
		/// </summary>
		protected internal virtual void OnMouseEnter()
		{
		}

		/// <summary>
		/// The mouse left the element.
		/// </summary>
		protected internal virtual void OnMouseLeave()
		{
		}

		/// <summary>
		/// A double click on the element; passed on to the parent by default.
		/// </summary>
		protected virtual void OnDoubleClick( bool adjustableArea )
		{
			if ( null != this.parent )
				this.parent.OnDoubleClick( adjustableArea );
		}

		/// <summary>
		/// True when the element scrolls by middle-button panning.
		/// </summary>
		protected virtual bool SupportsVerticalMousePanning { get { return false; } }

		/// <summary>
		/// The mouse moved by delta pixels vertically while panning.
		/// </summary>
		protected virtual void OnMousePanVertical( int delta )
		{
		}

		internal bool InternalOnMouseDown( MouseEventArgs e, ref UIElement capture ) { return this.OnMouseDown( e, false, ref capture ); }
		internal bool InternalOnMouseUp( MouseEventArgs e ) { return this.OnMouseUp( e ); }
		internal void InternalOnMouseMove( MouseEventArgs e ) { this.OnMouseMove( e ); }
		internal void InternalOnDoubleClick() { this.OnDoubleClick( false ); }
		internal bool InternalSupportsPanning { get { return this.SupportsVerticalMousePanning; } }
		internal void InternalOnMousePanVertical( int delta ) { this.OnMousePanVertical( delta ); }

		#endregion Mouse
	}

	/// <summary>
	/// The child elements of an element.
	/// </summary>
	public class UIElementsCollection : IEnumerable
	{
		private ArrayList list = new ArrayList();
		private UIElement owner;

		internal UIElementsCollection( UIElement owner )
		{
			this.owner = owner;
		}

		public int Count { get { return this.list.Count; } }

		public UIElement this[int index] { get { return (UIElement)this.list[index]; } }

		/// <summary>
		/// Adds element as a child (it becomes the element's parent).
		/// </summary>
		public void Add( UIElement element )
		{
			element.SetParent( this.owner );
			this.list.Add( element );
		}

		public void RemoveAt( int index ) { this.list.RemoveAt( index ); }

		public void Clear() { this.list.Clear(); }

		public IEnumerator GetEnumerator() { return this.list.GetEnumerator(); }

		internal UIElement[] ToArray() { return (UIElement[])this.list.ToArray( typeof( UIElement ) ); }
	}

	/// <summary>
	/// A control that takes the mouse down on selectable items of its elements (selection,
	/// dragging): after a handled down, the moves and the up go to it until the button is up.
	/// </summary>
	public interface ISelectionManager
	{
		/// <summary>
		/// The mouse went down on element, whose selectable item is item; true when handled.
		/// </summary>
		bool OnMouseDown( UIElement element, ISelectableItem item, MouseEventArgs e, bool adjustableArea );

		/// <summary>
		/// The mouse moved while a handled button is down.
		/// </summary>
		void OnMouseMove( MouseEventArgs e );

		/// <summary>
		/// The handled button went up.
		/// </summary>
		void OnMouseUp( MouseEventArgs e );
	}
}
