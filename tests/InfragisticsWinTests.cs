/*
 * Tests Infragistics.Win editor embedding, appearance merging, key mappings and UI element hit
 * testing through small subclasses of its base classes. Owner answers each editor query from a
 * context object cast to int, so contexts 0 and 1 give two editor setups from one owner. Element
 * asks EditorWithText for its embeddable element under a Root element over the owner's control.
 * Box exposes the protected key processing of the embedded text box, and Mappings and Parent
 * supply fixed data for the mapping and hit-test checks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Xunit;
using Appearance = Infragistics.Win.Appearance;

public class InfragisticsWinTests
{
	// An owner with one value per context: 0 is a password with max length, 1 multiline read-only text.
	class Owner : EmbeddableEditorOwnerBase
	{
		/// <summary>
		/// The control the editor's text box is placed in.
		/// </summary>
		public Control Control;
		public object[] Values = { "abc", "one\r\ntwo" };
		public Keys Mapped = Keys.None;
		public string Taken;

		/// <summary>
		/// The context is cast to int, so only 0 and 1 can index Values.
		/// </summary>
		public override object GetValue( object c ) { return Values[(int)c]; }
		public override Control GetControl( object c ) { return Control; }
		public override bool IsMultiLine( object c ) { return 1 == (int)c; }
		public override bool WrapText( object c ) { return 1 == (int)c; }
		public override bool IsReadOnly( object c ) { return 1 == (int)c; }
		public override CharacterCasing GetCharacterCasing( object c ) { return 0 == (int)c ? CharacterCasing.Upper : CharacterCasing.Normal; }
		/// <summary>
		/// '#' is always written, but true is returned only for context 0, so only there is it a
		/// password character.
		/// </summary>
		public override bool GetPasswordChar( object c, out char p ) { p = '#'; return 0 == (int)c; }
		public override bool GetMaxLength( object c, out int n ) { n = 5; return 0 == (int)c; }
		/// <summary>
		/// Only the key stored in Mapped counts as an owner key.
		/// </summary>
		public override bool IsKeyMapped( Keys k, EmbeddableUIElementBase e ) { return k == Mapped; }
		/// <summary>
		/// Keeps the editor's value when edit mode ends, so the test can check that the value was
		/// handed back.
		/// </summary>
		public override void OnLeaveEditor( EmbeddableEditorBase editor ) { Taken = (string)editor.Value; }
		/// <summary>
		/// Gives every context a khaki, right-aligned appearance.
		/// </summary>
		public override bool ResolveAppearance( object c, ref AppearanceData app, ref AppearancePropFlags props, EmbeddableEditorArea area, bool hot, string custom )
		{
			app.BackColor = Color.Khaki;
			app.TextHAlign = HAlign.Right;
			return true;
		}
	}

	class Root : ControlUIElementBase
	{
		public Root( Control c ) : base( c ) { }
	}

	class Box : EmbeddableTextBoxWithUIPermissions
	{
		public Box( EditorWithText editor ) : base( editor ) { }
		/// <summary>
		/// Builds a message with the key code as wParam, runs it through ProcessKeyMessage, and
		/// returns whether it was handled.
		/// </summary>
		public bool Key( int msg, Keys key ) { Message m = Message.Create( Handle, msg, (IntPtr)(int)key, IntPtr.Zero ); return ProcessKeyMessage( ref m ); }
	}

	static EmbeddableUIElementBase Element( EditorWithText editor, Owner owner, int context )
	{
		// The rectangle gives the element a place inside the owner's control.
		EmbeddableUIElementBase e = editor.GetEmbeddableElement( new Root( owner.Control ), owner, context, true, false, true, false, null );
		e.Rect = new Rectangle( 5, 5, 120, 40 );
		return e;
	}

	[Fact]
	public void EditBoxTakesOwnerSettingsAndGivesValueBackOnLeave()
	{
		Form form = new Form();
		TextBox other = new TextBox { Top = 100 };
		Owner owner = new Owner { Control = new Panel { Size = new Size( 200, 80 ) } };
		form.Controls.Add( owner.Control );
		form.Controls.Add( other );
		form.Show();
		EditorWithText editor = new EditorWithText();

		// In context 0 the text box takes the password character, the length limit of 5, upper
		// casing and the owner's appearance.
		Assert.True( editor.EnterEditMode( Element( editor, owner, 0 ) ) );
		EmbeddableTextBox box = editor.TextBox;
		Assert.Equal( new object[] { owner.Control, '#', 5, CharacterCasing.Upper, false, "abc", Color.Khaki.ToArgb(), HorizontalAlignment.Right },
			new object[] { box.Parent, box.PasswordChar, box.MaxLength, box.CharacterCasing, box.Multiline, box.Text, box.BackColor.ToArgb(), box.TextAlign } );

		box.Text = "xyz";
		// Focusing another control leaves the editor; DoEvents lets the focus messages run so
		// OnLeaveEditor stores the value.
		other.Focus();
		Application.DoEvents();
		Assert.Equal( "xyz", owner.Taken );
		Assert.False( editor.IsInEditMode );

		// The same text box is reused for context 1, and the password character and length limit
		// are cleared.
		Assert.True( editor.EnterEditMode( Element( editor, owner, 1 ) ) );
		Assert.Equal( new object[] { '\0', 0, true, true, true, "one\r\ntwo" },
			new object[] { box.PasswordChar, box.MaxLength, box.Multiline, box.ReadOnly, box.WordWrap, box.Text } );
		form.Close();
	}

	[Fact]
	public void EscapeBecomesOwnerKeyOnlyWhenMapped()
	{
		Owner owner = new Owner { Control = new Panel() };
		EditorWithText editor = new EditorWithText();
		Keys seen = Keys.None;
		editor.KeyDown += ( s, e ) => seen = e.KeyData;
		Box box = new Box( editor );
		box.Initialize( Element( editor, owner, 0 ) );

		// While unmapped, Escape must not be both handled and raised as KeyDown.
		Assert.False( box.Key( NativeWindowMethods.WM_KEYDOWN, Keys.Escape ) && seen == Keys.Escape );

		owner.Mapped = Keys.Escape;
		// Once mapped, Escape is handled and raised as KeyDown.
		Assert.True( box.Key( NativeWindowMethods.WM_KEYDOWN, Keys.Escape ) );
		Assert.Equal( Keys.Escape, seen );
		// The char of a key taken as an owner key does not reach the text.
		Assert.True( box.Key( NativeWindowMethods.WM_CHAR, Keys.Escape ) );
	}

	[Fact]
	public void Office2003ColorsGiveThePaletteOfTheActiveTheme()
	{
		// No theme is active on this host: the silver set; the blue set for a themed desktop.
		Color expected = XPThemes.AppControlsThemeThemed && XPThemes.CurrentThemeName == "NormalColor"
			? Color.FromArgb( 220, 235, 254 ) : Color.FromArgb( 243, 244, 250 );
		// Both colors are compared as ARGB values.
		Assert.Equal( expected.ToArgb(), Office2003Colors.ToolbarGradientLight.ToArgb() );
	}

	[Fact]
	public void AppearanceMergeKeepsWhatIsAlreadySetAndTakesOutWhatItSets()
	{
		Appearance first = new Appearance { ForeColor = Color.Red };
		Appearance second = new Appearance { ForeColor = Color.Blue, BackColor = Color.Green };
		AppearanceData data = new AppearanceData();
		AppearancePropFlags props = AppearancePropFlags.ForeColor | AppearancePropFlags.BackColor | AppearancePropFlags.BorderColor;

		// Merging fills only the properties still flagged in props and clears their flags, so
		// first sets red text and second can add only its back color; BorderColor is still unset.
		first.MergeData( ref data, ref props );
		second.MergeData( ref data, ref props );

		Assert.Equal( new object[] { Color.Red, Color.Green, AppearancePropFlags.BorderColor },
			new object[] { data.ForeColor, data.BackColor, props } );
	}

	enum Action { Move, Edit }

	class Mapping : KeyActionMappingBase
	{
		/// <summary>
		/// As the Right | Alt check shows, holding Alt makes a key unmatched.
		/// </summary>
		public Mapping( Keys k, Action a, long disallowed, long required ) : base( k, a, disallowed, required, SpecialKeys.Alt, SpecialKeys.None ) { }
	}

	class Mappings : KeyActionMappingsBase
	{
		public Mappings() : base( 4 ) { }
		public override void LoadDefaultMappings()
		{
			// Right needs state bit 1 and is barred by bit 2, so states 1, 0 and 3 give true,
			// false and false.
			Add( new Mapping( Keys.Right, Action.Move, 2, 1 ) );
			Add( new Mapping( Keys.F2, Action.Edit, 0, 0 ) );
		}
		protected override ActionStateMappingsCollection CreateActionStateMappingsCollection()
		{
			// Edit is barred in state 4 through its action mapping, so F2 fails there even though
			// its key mapping has no state rules.
			return new ActionStateMappingsCollection( new[] { new ActionStateMapping( Action.Edit, 4, 0 ) } );
		}
	}

	[Fact]
	public void KeyMappingsFollowRequiredAndDisallowedStatesAndModifiers()
	{
		Mappings m = new Mappings();
		Assert.Equal( new[] { true, false, false, false, true, false },
			new[] { m.IsKeyMapped( Keys.Right, 1 ), m.IsKeyMapped( Keys.Right, 0 ), m.IsKeyMapped( Keys.Right, 3 ),
				m.IsKeyMapped( Keys.Right | Keys.Alt, 1 ), m.IsKeyMapped( Keys.F2, 1 ), m.IsKeyMapped( Keys.F2, 4 ) } );
	}

	class Leaf : UIElement
	{
		public Leaf( UIElement p, Rectangle r ) : base( p ) { Rect = r; }
	}

	class Parent : UIElement
	{
		public Parent( UIElement p ) : base( p ) { }
		/// <summary>
		/// Rebuilt at each layout; the second child overlaps the first from (25, 25).
		/// </summary>
		protected override void PositionChildElements()
		{
			ChildElements.Clear();
			ChildElements.Add( new Leaf( this, new Rectangle( 0, 0, 50, 50 ) ) { PrimaryContext = "under" } );
			ChildElements.Add( new Leaf( this, new Rectangle( 25, 25, 50, 50 ) ) { PrimaryContext = "over" } );
		}
	}

	[Fact]
	public void HitTestingFindsTheTopmostChildAndItsContext()
	{
		Parent p = new Parent( null ) { Rect = new Rectangle( 0, 0, 100, 100 ) };
		// At (30, 30) both leaves contain the point and the later one wins. (10, 10) hits only the
		// first leaf, and (200, 10) lies outside the parent, so no element comes back.
		Assert.Equal( new object[] { "over", "under", null, "over" },
			new object[] { p.ElementFromPoint( new Point( 30, 30 ) ).GetContext( typeof( string ) ),
				p.ElementFromPoint( new Point( 10, 10 ) ).PrimaryContext, p.ElementFromPoint( new Point( 200, 10 ) ),
				p.GetDescendant( typeof( Leaf ), "over" ).PrimaryContext } );
	}
}
