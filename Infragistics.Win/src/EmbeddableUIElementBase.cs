using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
	/// <summary>
	/// An element an editor gives its owner to show (and edit) the owner's value for an owner
	/// context.
	/// </summary>
	public abstract class EmbeddableUIElementBase : UIElement
	{
		private EmbeddableEditorOwnerBase owner;
		private EmbeddableEditorBase editor;
		private object ownerContext;
		private bool includeEditElements, reserveSpaceForEditElements, drawOuterBorders, isToolTip;
		private bool isHotTracking;

		protected EmbeddableUIElementBase( UIElement parentElement, EmbeddableEditorOwnerBase owner, EmbeddableEditorBase editor, object ownerContext,
			bool includeEditElements, bool reserveSpaceForEditElements, bool drawOuterBorders, bool isToolTip )
			: base( parentElement )
		{
			this.Initialize( owner, editor, ownerContext, includeEditElements, reserveSpaceForEditElements, drawOuterBorders, isToolTip );
		}

		/// <summary>
		/// Points the element (kept for reuse) at another owner context.
		/// </summary>
		public void Initialize( EmbeddableEditorOwnerBase owner, EmbeddableEditorBase editor, object ownerContext,
			bool includeEditElements, bool reserveSpaceForEditElements, bool drawOuterBorders, bool isToolTip )
		{
			this.owner = owner;
			this.editor = editor;
			this.ownerContext = ownerContext;
			this.includeEditElements = includeEditElements;
			this.reserveSpaceForEditElements = reserveSpaceForEditElements;
			this.drawOuterBorders = drawOuterBorders;
			this.isToolTip = isToolTip;
			this.DirtyChildElements( false );
		}

		public EmbeddableEditorOwnerBase Owner { get { return this.owner; } }

		public EmbeddableEditorBase Editor { get { return this.editor; } }

		public object OwnerContext { get { return this.ownerContext; } }

		public bool IncludeEditElements { get { return this.includeEditElements; } }

		public bool ReserveSpaceForEditElements { get { return this.reserveSpaceForEditElements; } }

		public bool DrawOuterBorders { get { return this.drawOuterBorders; } }

		public bool IsToolTip { get { return this.isToolTip; } }

		/// <summary>
		/// True while the mouse is over the element.
		/// </summary>
		public bool IsHotTracking { get { return this.isHotTracking; } }

		/// <summary>
		/// True when the whole value fits in the element.
		/// </summary>
		public virtual bool IsDataFullyVisible { get { return true; } }

		/// <summary>
		/// The owner's border style when the outer borders are drawn.
		/// </summary>
		public override UIElementBorderStyle BorderStyle
		{
			get
			{
				UIElementBorderStyle borderStyle;
				if ( this.drawOuterBorders && this.owner.GetBorderStyle( this.ownerContext, out borderStyle ) )
					return borderStyle;

				return UIElementBorderStyle.None;
			}
		}

		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			this.owner.ResolveAppearance( this.ownerContext, ref appearance, ref requestedProps, this.isHotTracking );
		}

		protected internal override void OnMouseEnter()
		{
			this.isHotTracking = true;
			base.OnMouseEnter();
		}

		protected internal override void OnMouseLeave()
		{
			this.isHotTracking = false;
			base.OnMouseLeave();
		}

		/// <summary>
		/// A left click puts the element in edit mode when the owner wants that (an element inside
		/// another element of the same editor leaves it to that one).
		/// </summary>
		protected override bool OnMouseDown( MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement )
		{
			EmbeddableUIElementBase outer = this.Parent as EmbeddableUIElementBase;
			if ( null != outer && outer.Editor == this.editor )
				return false;

			if ( e.Button == MouseButtons.Left && !this.editor.IsInEditMode
				&& this.owner.IsEnabled( this.ownerContext ) && this.owner.EnterEditModeOnClick( this.ownerContext ) )
			{
				this.editor.EnterEditMode( this );
				return this.editor.IsInEditMode;
			}

			return base.OnMouseDown( e, adjustableArea, ref captureMouseForElement );
		}

		/// <summary>
		/// Raises the editor's MouseDown event for element.
		/// </summary>
		public void RaiseMouseDownEvent( EmbeddableUIElementBase element, MouseEventArgs e, bool adjustableArea )
		{
			this.editor.RaiseMouseEvent( true, element, e );
		}

		/// <summary>
		/// Raises the editor's MouseUp event for element.
		/// </summary>
		public void RaiseMouseUpEvent( EmbeddableUIElementBase element, MouseEventArgs e, bool adjustableArea )
		{
			this.editor.RaiseMouseEvent( false, element, e );
		}
	}

	/// <summary>
	/// A control that edits its value with an embeddable editor.
	/// </summary>
	public interface IProvidesEmbeddableEditor
	{
		EmbeddableEditorBase Editor { get; }
	}
}
