/*
 * Tests the ElteRo report designer control through a Designer subclass that raises its protected
 * key and mouse handlers directly, so most tests need no window or message loop. Make builds a
 * small C1Report with a visible header holding one field and a detail section holding two, and
 * puts it in a 640 by 400 designer. Tests then hit-test, click, drag and type at points taken from
 * GetFieldRectangle, and check field positions in twips, undo steps, render events and the texts
 * the designer localizes by culture.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using C1.Util.Localization;
using C1.Win.C1Report;
using C1.Win.ElteRo;
using Xunit;

public class C1Tests
{
	class Designer : ElteRo
	{
		/// <summary>
		/// The same event args go to OnKeyDown and then OnKeyUp, as one press and release.
		/// </summary>
		public void Key(Keys k) { KeyEventArgs e = new KeyEventArgs(k); OnKeyDown(e); OnKeyUp(e); }
		public void Char(char c) { OnKeyPress(new KeyPressEventArgs(c)); }
		/// <summary>
		/// A left press at a, one move to b and a release at b. With a equal to b this is a plain
		/// click.
		/// </summary>
		public void Drag(Point a, Point b)
		{
			OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, a.X, a.Y, 0));
			OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, b.X, b.Y, 0));
			OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, b.X, b.Y, 0));
		}
		public void Click(Point p) { Drag(p, p); }
	}

	// The README example's report: a header and a detail section, three fields.
	static Designer Make(out Field name, out Field phone)
	{
		C1Report r = new C1Report();
		r.Sections[SectionTypeEnum.Header].Visible = true;
		// Positions and sizes are in twips, 1440 to the inch, so the title is two inches wide.
		r.Sections[SectionTypeEnum.Header].Fields.Add("Title", "Contacts", 0, 0, 2880, 400);
		name = r.Sections[SectionTypeEnum.Detail].Fields.Add("Name", "Name", 0, 0, 2160, 300);
		// Phone starts at 2880 twips, leaving a 720 twip gap after Name's 2160 twip width.
		phone = r.Sections[SectionTypeEnum.Detail].Fields.Add("Phone", "Phone", 2880, 0, 2160, 300);
		return new Designer { Report = r, Size = new Size(640, 400) };
	}

	/// <summary>
	/// Integer division, so an odd width or height rounds the center down.
	/// </summary>
	static Point Center(Rectangle r) { return new Point(r.X + r.Width / 2, r.Y + r.Height / 2); }

	[Fact]
	public void HitTestFindsRulersSectionsEdgesFieldsAndHandles()
	{
		Field name, phone;
		Designer d = Make(out name, out phone);
		Rectangle r = d.GetFieldRectangle(name, true);
		// Header and detail rectangles come from the designer's render areas, index 0 for the
		// header and 1 for the detail band.
		Rectangle header = d.renderAreas[0].rc, detailBand = d.renderAreas[1].rcRaw;

		HitTestInfo hti = d.HitTest(r.X + 10, r.Y + 5);
		Assert.Equal(HitCodeEnum.Field, hti.Code);
		Assert.Same(name, hti.Field);
		Assert.Equal(HitHandleFlags.None, hti.HitHandleFlags);
		// Points inside the top or left margin hit the horizontal or the vertical ruler.
		Assert.Equal(HitCodeEnum.RulerHorz, d.HitTest(100, 5).Code);
		Assert.Equal(HitCodeEnum.RulerVert, d.HitTest(5, 100).Code);
		// Just below the detail band's top lies that section's header strip.
		Assert.Equal(HitCodeEnum.SectionHdr, d.HitTest(300, detailBand.Y + 5).Code);
		// The header's bottom line is its resize edge, and the hit names the header section.
		hti = d.HitTest(300, header.Bottom);
		Assert.Equal(HitCodeEnum.EdgeBottom, hti.Code);
		Assert.Equal(SectionTypeEnum.Header, hti.Section.Type);
		Assert.Equal(HitCodeEnum.EdgeRight, d.HitTest(header.Right, header.Y + 5).Code);
		Assert.Equal(HitCodeEnum.InSection, d.HitTest(header.Right - 20, r.Bottom + 20).Code);
		// Left of the section's right edge is inside it; past that edge is outside any section.
		Assert.Equal(HitCodeEnum.OutSection, d.HitTest(header.Right + 10, r.Bottom + 20).Code);

		// Handles belong to the selected field only; its exact center moves it.
		Assert.Equal(HitHandleFlags.None, d.HitTest(r.Right, r.Bottom).HitHandleFlags);
		// Clicking the center selects the field without moving it, since a drag to the same point
		// has no offset.
		d.Click(Center(r));
		// The corner gives both flags, and the middle of the right edge gives Right with CenterV.
		Assert.Equal(HitHandleFlags.Right | HitHandleFlags.Bottom, d.HitTest(r.Right, r.Bottom).HitHandleFlags);
		Assert.Equal(HitHandleFlags.Right | HitHandleFlags.CenterV, d.HitTest(r.Right, Center(r).Y).HitHandleFlags);
		Assert.Equal(HitHandleFlags.None, d.HitTest(Center(r).X, Center(r).Y).HitHandleFlags);
	}

	[Fact]
	public void KeysMoveResizeDeleteAndTab()
	{
		Field name, phone;
		Designer d = Make(out name, out phone);
		Rectangle r = d.GetFieldRectangle(name, true), p = d.GetFieldRectangle(phone, true);
		d.Click(Center(r));
		// Right moves the selection 5 pixels, converted to twips, from Left 0.
		d.Key(Keys.Right);
		Assert.Equal(d.ToTwipsX(5), name.Left, 6);
		// Shift+Down grows the height by 5 pixels; Ctrl+Left then moves 1 pixel back, so 5 - 1
		// leaves Left at 4 pixels.
		d.Key(Keys.Down | Keys.Shift);
		Assert.Equal(300 + d.ToTwipsY(5), name.Height, 6);
		d.Key(Keys.Left | Keys.Control);
		Assert.Equal(d.ToTwipsX(4), name.Left, 6);

		// A rectangle over both fields selects them; arrows move a selection of two.
		d.Drag(new Point(p.Right + 10, p.Bottom + 15), new Point(r.X + 20, r.Y + 5));
		// The band was dragged backwards, from below-right of Phone into Name, and still selects
		// both fields.
		Assert.Equal(2, d.selectedFields.Count);
		d.Key(Keys.Up);
		// Up moves both fields 5 pixels above the section top, to a negative Top.
		Assert.Equal(-d.ToTwipsY(5), name.Top, 6);
		Assert.Equal(-d.ToTwipsY(5), phone.Top, 6);

		d.Key(Keys.Delete);
		Assert.Equal(0, d.Report.Sections[SectionTypeEnum.Detail].Fields.Count);
		// Deleting the two fields undoes as one step that brings both back.
		Assert.True(d.Undo());
		Assert.Equal(2, d.Report.Sections[SectionTypeEnum.Detail].Fields.Count);

		// Tab moves the selection to the header field, so the next Delete empties the header.
		d.Key(Keys.Tab);
		d.Key(Keys.Delete);
		Assert.Equal(0, d.Report.Sections[SectionTypeEnum.Header].Fields.Count);
	}

	[Fact]
	public void InlineEditCommitsOnLeaveWithOneUndoStepAndEscCancels()
	{
		Field name, phone;
		Designer d = Make(out name, out phone);
		// A shown form gives the inline editor a parent and real focus changes, which committing
		// on leave relies on.
		using (Form form = new Form())
		{
			form.Controls.Add(d);
			form.Show();
			d.Click(Center(d.GetFieldRectangle(name, true)));
			// F2 opens the inline editor over the selected field, holding the field's text.
			d.Key(Keys.F2);
			Assert.True(d.inlineEditor.Visible);
			Assert.Equal("Name", d.inlineEditor.Text);
			d.inlineEditor.Text = "Full name";
			// Moving focus back to the designer commits the edit and hides the editor.
			d.Focus();
			Assert.False(d.inlineEditor.Visible);
			Assert.Equal("Full name", name.Text);
			// The edit is a single undo step: one Undo restores it and a second finds nothing to
			// undo.
			Assert.True(d.Undo());
			Assert.False(d.Undo());
			// Undo replaces the field object, so name is fetched again from the section.
			name = d.Report.Sections[SectionTypeEnum.Detail].Fields[0];
			Assert.Equal("Name", name.Text);

			d.Click(Center(d.GetFieldRectangle(name, true)));
			// Typing a character starts an inline edit with that character as the whole text.
			d.Char('X');
			Assert.Equal("X", d.inlineEditor.Text);
			// Char 27 is Escape, sent to the editor's protected OnKeyPress by reflection. It
			// closes the editor without changing the field or adding an undo step.
			typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(d.inlineEditor, new object[] { new KeyPressEventArgs((char)27) });
			Assert.False(d.inlineEditor.Visible);
			Assert.Equal("Name", name.Text);
			Assert.False(d.Undo());
		}
	}

	[Fact]
	public void PaintRaisesRenderEventsWithFieldAndSectionData()
	{
		Field name, phone;
		Designer d = Make(out name, out phone);
		var texts = new System.Collections.Generic.List<string>();
		// The handlers record each render event in paint order.
		d.RenderField += (s, e) => texts.Add(e.Field.Name + "=" + e.Text);
		d.RenderSectionHeader += (s, e) => texts.Add(e.Section.Type + ":" + e.SectionDescription);
		// DrawToBitmap runs a full paint, which raises the render events.
		using (Bitmap bmp = new Bitmap(640, 400)) d.DrawToBitmap(bmp, new Rectangle(0, 0, 640, 400));
		// Each section header is painted before its own fields, from top to bottom.
		Assert.Equal(new[] { "Header:Header", "Title=Contacts", "Detail:Detail", "Name=Name", "Phone=Phone" }, texts);
	}

	[Fact]
	public void MouseMoveSnapsToHalfGridTicks()
	{
		Field name, phone;
		Designer d = Make(out name, out phone);
		d.Grid.Units = GridUnitsEnum.English;
		d.Grid.Snap = true;
		// With English units and snapping on, a tick is PixelsPerTick pixels wide.
		int half = d.Grid.PixelsPerTick.X / 2;
		Point c = Center(d.GetFieldRectangle(name, true));
		// Moving half a tick plus 1 pixel right and 2 pixels up snaps x back to the half tick and
		// y back to 0.
		d.Drag(c, new Point(c.X + half + 1, c.Y - 2));
		Assert.Equal(d.ToTwipsX(half), name.Left, 6);
		Assert.Equal(0, name.Top, 6);
		Assert.True(d.Undo());
		// The snapped drag is one undo step.
		Assert.False(d.Undo());
	}

	[Fact]
	public void AttributesTakeJapaneseTextsAndDesignerHasAboutVerb()
	{
		// The culture changes several times, so the caller's culture is restored in finally.
		CultureInfo old = Thread.CurrentThread.CurrentCulture;
		try
		{
			Thread.CurrentThread.CurrentCulture = new CultureInfo("ja-JP");
			// Under ja-JP the Grid property's description comes from the Japanese resource text.
			Assert.Equal("グリッドの表示や動作を制御するための Grid オブジェクトを取得します。", TypeDescriptor.GetProperties(typeof(ElteRo))["Grid"].Description);
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			// Under en-US the attribute's own text and category pass through unchanged.
			Assert.Equal("Gets the Grid.", new LocalizedDescriptionAttribute("Grid", "Gets the Grid.").Description);
			Assert.Equal("Layout", new LocalizedCategoryAttribute("Layout").Category);
			Thread.CurrentThread.CurrentCulture = new CultureInfo("ja-JP");
			Assert.Equal("ElteRo のバージョン情報...", AboutVerbText());
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			// Invariant culture gives the English verb text.
			Assert.Equal("About ElteRo...", AboutVerbText());
		}
		finally { Thread.CurrentThread.CurrentCulture = old; }
	}

	static string AboutVerbText()
	{
		// A DesignSurface for a Form creates an ElteRo component, so its designer comes from
		// design-time metadata; the About verb is first in its list.
		IDesignerHost host = (IDesignerHost)new DesignSurface(typeof(Form)).GetService(typeof(IDesignerHost));
		return host.GetDesigner(host.CreateComponent(typeof(ElteRo))).Verbs[0].Text;
	}
}
