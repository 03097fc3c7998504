using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

// Two values of an editor owner shown in EditorWithText elements: a multiline note and a PIN
// (password char '*', at most 4 characters). Click a value: the EmbeddableTextBox covers it with
// the owner's settings. Leaving the box (Tab, or a click on the other value) gives the typed value
// to the owner, Enter does so in the PIN, Esc cancels. Each value the owner receives is printed.
// The colors come from the Office2003Colors palette of the active theme.
static class Program
{
	[STAThread]
	static void Main()
	{
		Console.WriteLine( "palette: toolbar {0} / {1}, border {2}",
			Office2003Colors.ToolbarGradientLight, Office2003Colors.ToolbarGradientDark, Office2003Colors.ToolBorder );

		Form form = new Form { Text = "In-place editing", Width = 360, Height = 200 };
		form.Controls.Add( new ValuesControl { Dock = DockStyle.Fill } );
		Application.Run( form );
	}
}

// A control drawn by an element tree: one EditorWithText element per value.
class ValuesControl : UltraControlBase
{
	internal readonly string[] Values = { "First line\r\nSecond line", "1234" };
	internal readonly EditorWithText Editor = new EditorWithText();
	private readonly Owner owner;
	private readonly MainElement element;

	public ValuesControl()
	{
		this.SetStyle( ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true );
		this.owner = new Owner( this );
		this.element = new MainElement( this );
		this.Editor.KeyDown += this.OnEditorKeyDown;
	}

	protected override ControlUIElementBase ControlUIElement { get { return this.element; } }

	// A click moves the focus here first, so an open edit box is left (and its value given back).
	protected override void OnMouseDown( MouseEventArgs e )
	{
		if ( !this.Focused )
			this.Focus();

		base.OnMouseDown( e );
	}

	// The keys the owner maps (Esc, Tab, Enter in the PIN) come here from the edit box.
	private void OnEditorKeyDown( object sender, KeyEventArgs e )
	{
		if ( !this.owner.IsKeyMapped( e.KeyData, this.Editor.ElementBeingEdited ) )
			return;

		if ( e.KeyCode == Keys.Escape )
		{
			Console.WriteLine( "value {0} edit cancelled", this.Editor.ElementBeingEdited.OwnerContext );
			this.Editor.ExitEditMode( false, false );
		}
		else
		{
			this.TakeValue();
			this.Editor.ExitEditMode( false, true );
		}

		e.Handled = true;
	}

	internal void TakeValue()
	{
		int index = (int)this.Editor.ElementBeingEdited.OwnerContext;
		this.Values[index] = (string)this.Editor.Value;
		Console.WriteLine( "value {0} = \"{1}\"", index, this.Values[index].Replace( "\r", "" ).Replace( "\n", "\\n" ) );
		this.Invalidate();
	}

	private class MainElement : ControlUIElementBase
	{
		private readonly ValuesControl control;
		private readonly EmbeddableUIElementBase[] elements = new EmbeddableUIElementBase[2];

		public MainElement( ValuesControl control ) : base( control ) { this.control = control; }

		protected override void PositionChildElements()
		{
			this.ChildElements.Clear();
			Rectangle r = Rectangle.Inflate( this.Rect, -10, -10 );
			int[] heights = { 60, 24 };

			for ( int i = 0; i < 2; i++ )
			{
				this.elements[i] = this.control.Editor.GetEmbeddableElement( this, this.control.owner, i, true, false, true, false, this.elements[i] );
				this.elements[i].Rect = new Rectangle( r.X, r.Y, r.Width, heights[i] );
				this.ChildElements.Add( this.elements[i] );
				r.Y += heights[i] + 10;
			}
		}
	}

	private class Owner : EmbeddableEditorOwnerBase
	{
		private readonly ValuesControl control;

		public Owner( ValuesControl control ) { this.control = control; }

		public override object GetValue( object ownerContext ) { return this.control.Values[(int)ownerContext]; }

		public override Control GetControl( object ownerContext ) { return this.control; }

		public override bool IsMultiLine( object ownerContext ) { return 0 == (int)ownerContext; }

		public override bool WrapText( object ownerContext ) { return 0 == (int)ownerContext; }

		public override bool GetPasswordChar( object ownerContext, out char passwordChar )
		{
			passwordChar = '*';
			return 1 == (int)ownerContext;
		}

		public override bool GetMaxLength( object ownerContext, out int maxLength )
		{
			maxLength = 4;
			return 1 == (int)ownerContext;
		}

		public override bool GetBorderStyle( object ownerContext, out UIElementBorderStyle borderStyle )
		{
			borderStyle = UIElementBorderStyle.Solid;
			return true;
		}

		public override bool IsKeyMapped( Keys keyData, EmbeddableUIElementBase element )
		{
			return keyData == Keys.Escape || keyData == Keys.Tab || ( keyData == Keys.Enter && 1 == (int)element.OwnerContext );
		}

		public override bool ResolveAppearance( object ownerContext, ref AppearanceData appearance, ref AppearancePropFlags requestedProps,
			EmbeddableEditorArea area, bool hotTracking, string customArea )
		{
			appearance.BackColor = hotTracking ? Office2003Colors.HighlightNotPressedGradientLight : Office2003Colors.ToolbarGradientLight;
			appearance.BorderColor = Office2003Colors.ToolBorder;
			appearance.ForeColor = SystemColors.ControlText;
			requestedProps &= ~( AppearancePropFlags.BackColor | AppearancePropFlags.BorderColor | AppearancePropFlags.ForeColor );
			return true;
		}

		// The edit box is being left: the owner takes the typed value.
		public override void OnLeaveEditor( EmbeddableEditorBase editor ) { this.control.TakeValue(); }
	}
}
