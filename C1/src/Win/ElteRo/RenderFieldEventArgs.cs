/*
 * Supports an interactive report designer control, ElteRo, that lays out report sections and
 * fields on screen. Two event-argument classes carry a field or a section together with text that
 * a handler may overwrite. InlineEditor overlays a text box on a field and writes the edited text
 * back behind an undo step. Grid turns metric or English units into a pixel tick spacing, which
 * both grid drawing and point snapping use. HitTestInfo classifies a mouse point against the
 * owner's rulers, renderAreas, fields and selectedFields. KeyHandler collects key-down actions and
 * commits them on key-up, and RectangleSelection tracks drawn rectangles and their union.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using C1.Win.C1Report;

namespace C1.Win.ElteRo
{
    /// <summary>
    /// Field is readonly, but Text is a public writable field, so an event handler can replace the
    /// text that is passed back.
    /// </summary>
    public class RenderFieldEventArgs : EventArgs
    {
		public readonly C1.Win.C1Report.Field Field;
		public string Text;

		/// <summary>
		/// Initializes a new instance of the RenderFieldEventArgs class.
		/// </summary>
		internal RenderFieldEventArgs(C1.Win.C1Report.Field field, string text)
		{
			this.Field = field;
			this.Text = text;
		}
	}

	/// <summary>
	/// Both description strings are writable fields, so a handler can change either of them while
	/// Section stays fixed.
	/// </summary>
	public class RenderSectionHeaderEventArgs : EventArgs
	{
		public readonly C1.Win.C1Report.Section Section;
		public string SectionDescription, GroupDescription;
		
		internal RenderSectionHeaderEventArgs(C1.Win.C1Report.Section section, string sectionDescription, string groupDescription)
		{
			this.Section = section;
			this.SectionDescription = sectionDescription;
			this.GroupDescription = groupDescription;
		}
	}

	/// <summary>
	/// Created hidden and added to the owner's Controls once. ShowEditor places it over a field,
	/// and losing focus commits the edit.
	/// </summary>
	internal class InlineEditor : TextBox
	{
		ElteRo owner;
		C1.Win.C1Report.Field field;
		internal InlineEditor(ElteRo owner)
		{
			this.owner = owner;
			Visible = false;
			base.Multiline = true;
			WordWrap = true;
			MaxLength = 256000;
			BorderStyle = BorderStyle.FixedSingle;
			owner.Controls.Add(this);
		}

		/// <summary>
		/// A printable character (c &gt;= ' ') starts a fresh edit that holds only that character,
		/// with the caret after it. Any other value loads the field's current text and selects all
		/// of it. The bounds grow by one pixel each way so the border covers the field's edges.
		/// </summary>
		internal void ShowEditor(C1.Win.C1Report.Field field, char c)
		{
			this.field = field;
			Rectangle r = owner.GetFieldRectangle(field, true);
			r.Width += 1;
			r.Height += 1;
			Bounds = r;

			Color color = owner.BackColor;
			// The colour falls back from the field to its section and then to white whenever the
			// candidate is not fully opaque. An exception stops the chain at whatever value color
			// held at that point.
			try
			{
				color = field.BackColor;
				if (color.A != 255) color = owner.Report.Sections[field.Section].BackColor;
				if (color.A != 255) color = Color.White;
			}
			catch{}

			Font = field.Font;
			ForeColor = field.ForeColor;
			BackColor = color;
			
			if (c >= ' ')
			{
				Text = c.ToString(System.Globalization.CultureInfo.CurrentCulture);
				Select(1, 0);
			}
			else
			{
				Text = field.Text;
				SelectAll();
			}
			Visible = true;
			Focus();
		}

		/// <summary>
		/// The undo step is pushed before Text is assigned, so the step holds the value from before
		/// the edit. A null field, which Escape sets, or unchanged text commits nothing.
		/// </summary>
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus (e);
			Visible = false;
			if (field != null && field.Text != Text)
			{
				owner.PushUndoStep();
				field.Text = Text;
				owner.RecordDirty();
			}
		}

		protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
			base.OnKeyDown (e);
		}

		protected override void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			switch (e.KeyChar)
			{
				// Clearing field before focus returns to the owner means the OnLostFocus raised by
				// that focus change discards the edit.
				case (char)27: // escape
				{
					field = null;
					Visible = false;
					owner.Focus();
				}
					break;
				// Enter keeps field set, so the OnLostFocus raised when focus moves to the owner
				// commits the text.
				case '\r':
				{
					Visible = false;
					owner.Focus();
				}
					break;
			}
		}
	}

    /// <summary>
    /// The setters for both colours dispose the previous hatch brush before they create a new
    /// translucent one (alpha 50 for major lines, 40 for minor). The brushes and tickSize are what
    /// DrawGrid and SnapPoint read.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Grid
	{
		ElteRo owner;
		GridUnitsEnum units;
		bool bVisible, bSnap, bMetric;
        Color colorMajor = Color.Black;
		Color colorMinor = Color.DimGray;
		Brush brushMajor, brushMinor;
		internal Point tickSize;
		internal int majorInterval;

		/// <summary>
		/// Setting the colour properties to their own defaults creates the two brushes. ApplyUnits
		/// then computes tickSize from the owner's pixel conversion.
		/// </summary>
		internal Grid(ElteRo owner)
		{
			this.owner = owner;
			bVisible = true;
			ColorMajor = colorMajor;
			ColorMinor = colorMinor;
			ApplyUnits(GridUnitsEnum.Auto);
		}

		[Description("Gets or sets whether the grid is visible."), DefaultValue(true)]
		public bool Visible
		{
			get { return bVisible; }
			set 
			{
				bVisible = value;
				owner.Invalidate();
			}
		}

		[Description("Gets or sets whether mouse editing actions should snap to grid measurements."), DefaultValue(false)]
		public bool Snap
		{
			get { return bSnap; }
			set { bSnap = value; }
		}

		[Description("Gets or sets the grid units (metric, English, or automatic)."), DefaultValue(typeof(GridUnitsEnum), "Auto")]
		public GridUnitsEnum Units
		{
			get { return units; }
			set { ApplyUnits(value); }
		}
		[Description("Gets or sets the color of the major grid lines."), DefaultValue(typeof(Color), "Black")]
		public Color ColorMajor
		{
			get { return colorMajor; }
			set
			{
				colorMajor = value;
				if (brushMajor != null) brushMajor.Dispose();
				brushMajor = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.Percent50, Color.FromArgb(50, colorMajor), Color.Transparent);
				owner.Invalidate();
			}
		}
		[Description("Gets or sets the color of the minor grid lines."), DefaultValue(typeof(Color), "DimGray")]
		public Color ColorMinor
		{
			get { return colorMinor; }
			set
			{
				colorMinor = value;
				if (brushMinor != null) brushMinor.Dispose();
				brushMinor = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.Percent50, Color.FromArgb(40, colorMinor), Color.Transparent);
				owner.Invalidate();
			}
		}

		[Description("Gets the number of pixels between grid tick marks."), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public Point PixelsPerTick
		{
			get { return tickSize; }
		}

		/// <summary>
		/// A metric grid splits each centimetre (567 twips) into 2 ticks, and an English grid
		/// splits each inch (1440 twips) into 8 ticks. Every majorInterval-th tick is a major line.
		/// For example, if ToPixelsX(1440) returned 96, tickSize.X would be 96 / 8 = 12, with
		/// integer division truncating.
		/// </summary>
		internal void ApplyUnits(GridUnitsEnum u)
		{
			units = u;
			switch (u)
			{
				case GridUnitsEnum.Auto:
					// Auto follows the current region's IsMetric setting at the moment the units
					// are applied.
					bMetric = System.Globalization.RegionInfo.CurrentRegion.IsMetric;
					break;
				case GridUnitsEnum.Metric:
					bMetric = true;
					break;
				case GridUnitsEnum.English:
					bMetric = false;
					break;
			}

			// 1 inch = 1440 twips
			// 1 cm = 567 twips
			int twipsPerUnit;
			if (bMetric)
			{
				majorInterval = 2;
				twipsPerUnit = 567;
			}
			else
			{
				majorInterval = 8;
				twipsPerUnit = 1440;
			}
			tickSize.X = owner.ToPixelsX(twipsPerUnit) / majorInterval;
			tickSize.Y = owner.ToPixelsY(twipsPerUnit) / majorInterval;

            owner.Invalidate();
		}

		/// <summary>
		/// Lines are 1-pixel filled rectangles. The first one sits one tick past the clip's top or
		/// left edge, so spacing is counted from the clip origin. For example, with dy = 12 and
		/// majorInterval = 8, horizontal lines fall at +12, +24, and so on, and the one at +96 uses
		/// the major brush.
		/// </summary>
		internal void DrawGrid(Graphics g, Rectangle clip)
		{
			if (!bVisible) return;
			int dx = tickSize.X;
			int dy = tickSize.Y;

			int n;
			Rectangle r;

			r = clip;
			r.Height = 1;
			for (n = 1; ; n++)
			{
				r.Offset(0, dy);
				if (r.Y >= clip.Bottom) break;
				bool bMajor = n % majorInterval == 0;
				g.FillRectangle(bMajor ? brushMajor : brushMinor, r);
			}
			
			r = clip;
			r.Width = 1;
			for (n = 1; ; n++)
			{
				r.Offset(dx, 0);
				if (r.X >= clip.Right) break;
				bool bMajor = n % majorInterval == 0;
				g.FillRectangle(bMajor ? brushMajor : brushMinor, r);
			}
		}

		/// <summary>
		/// Positions are made relative to the content origin (ruler width plus scroll) and
		/// truncated to multiples of half a tick. For example, with dx = 12, x = 19 gives 2*19/12 =
		/// 3, then 3*12/2 = 18. Y snaps only when the point lies in a section, relative to that
		/// section's top.
		/// </summary>
		internal Point SnapPoint(HitTestInfo hti)
		{
			if (!bSnap) return hti.Point;

			Point pt = hti.Point;
			int ox = owner.LeftRulerWidth + owner.ScrollPosition.X;
			int dx = tickSize.X;
			pt.X -= ox;
			pt.X = ((2 * pt.X / dx) * dx) / 2;
			pt.X += ox;

			if (hti.SectionIndex > -1)
			{
				int oy = owner.GetRenderArea(hti.SectionIndex).rc.Y + owner.ScrollPosition.Y;
				int dy = tickSize.Y;
				pt.Y -= oy;
				pt.Y = ((2 * pt.Y / dy) * dy) / 2;
				pt.Y += oy;
			}

			return pt;
		}
	}

    /// <summary>
    /// The constructor runs the whole hit test at once. An iSection or iField value of -1 means no
    /// section or no field was hit.
    /// </summary>
    public struct HitTestInfo
	{
		/// <summary>
		/// Used as the distance in pixels for edge hits and as the margin around fields for
		/// grabbing them and their handles.
		/// </summary>
		internal const int EdgeTolerance = 3;

		ElteRo owner;
		Point pt;
		HitCodeEnum code;
		HitHandleFlags flags;
		int iSection, iField;
		bool bSectionHeader;

		internal HitTestInfo(ElteRo owner, int x, int y)
		{
			this.owner = owner;
			pt = new Point(x, y);
			code = HitCodeEnum.Empty;
			flags = HitHandleFlags.None;
			iSection = iField = -1;
			bSectionHeader = false;
			DoHitTest(x, y);
		}

		public HitCodeEnum Code { get { return code; } }
		public HitHandleFlags HitHandleFlags { get { return flags; } }
		public int X { get { return pt.X; } }
		public int Y { get { return pt.Y; } }
		public Point Point { get { return pt; } }
		public C1.Win.C1Report.Field Field
		{
			get
			{
				if (iSection < 0 || iField < 0) return null;
				C1.Win.C1Report.Section osec = GetRenderSection(iSection).sec;
				return osec.Fields[iField];
			}
		}
		/// <summary>
		/// The section's Type value is used directly as the index into Report.Sections.
		/// </summary>
		public C1.Win.C1Report.Section Section
		{
			get
			{
				int type = SectionType;
				return type < 0 ? null : owner.Report.Sections[type];
			}
		}
		/// <summary>
		/// The result is the point's distance from the scrolled section's left edge, converted to
		/// twips. It is -1 when no section was hit or the point lies left of the section.
		/// </summary>
		public double SectionX
		{
			get
			{
				if (iSection < 0) return -1;
				Rectangle r = GetRenderSection(iSection).rc;
				r.Offset(owner.ScrollPosition);
				int x = pt.X - r.X;
				return x < 0 ? -1 : owner.ToTwipsX(x);
			}
		}
		public double SectionY
		{
			get
			{
				if (iSection < 0) return -1;
				Rectangle r = GetRenderSection(iSection).rc;
				r.Offset(owner.ScrollPosition);
				int y = pt.Y - r.Y;
				return y < 0 ? -1 : owner.ToTwipsY(y);
			}
		}

		/// <summary>
		/// Only the point moves. Code, the flags and the indices keep the values they got from the
		/// original hit test.
		/// </summary>
		internal void SnapToGrid()
		{
			pt = owner.Grid.SnapPoint(this);
		}
		internal void Translate(int dx, int dy)
		{
			pt.Offset(dx, dy);
		}
		internal int SectionType { get { return iSection < 0 ? -1 : (int)GetRenderSection(iSection).sec.Type; } }
		internal int SectionIndex { get { return iSection; } }
		RenderArea GetRenderSection(int index) { return owner.renderAreas[index]; }
		/// <summary>
		/// The order sets priority. Layout sets iSection and bSectionHeader first. Then rulers win
		/// over fields, fields over edges, and edges over headers. Any point left over is InSection
		/// or OutSection depending on the right edge.
		/// </summary>
		void DoHitTest(int xClick, int yClick)
		{
			if (owner.Report == null) return;
			HitTestLayout();
			if (HitTestRulers()) return;
			if (HitTestRenderFields()) return;
			if (HitTestBetweenSections()) return;
			if (HitTestSectionHeader()) return;
			if (iSection < 0) { code = HitCodeEnum.Empty; return; }
			int xLimit = GetActualRightEdge();
			code = xClick <= xLimit ? HitCodeEnum.InSection : HitCodeEnum.OutSection;
		}
		/// <summary>
		/// The top ruler band reports RulerHorz only to the right of the left ruler, and the corner
		/// is Empty. The left band reports RulerVert only above the last render area's bottom edge.
		/// </summary>
		bool HitTestRulers()
		{
			if (pt.Y <= owner.TopRulerHeight)
			{
				code = (pt.X >= owner.LeftRulerWidth) ? HitCodeEnum.RulerHorz : HitCodeEnum.Empty;
				return true; 
			}
			if (pt.X <= owner.LeftRulerWidth)
			{
				int i = owner.renderAreas.Count;
				int y0 = GetRenderSection(i - 1).rc.Bottom + owner.ScrollPosition.Y;
				if (pt.Y < y0)
				{
					code = HitCodeEnum.RulerVert;
					return true;
				}
			}
			return false;
		}
		bool HitTestSectionHeader()
		{
			if (bSectionHeader)
			{
				code = HitCodeEnum.SectionHdr;
				return true;
			}
			return false;
		}
		/// <summary>
		/// The checks run in this order: the right edge of the layout; the strip just below the
		/// last area, which is assigned to the last section; the bottom of the current section;
		/// and, on a header strip, the bottom of the section above, which is why iSection is
		/// decremented.
		/// </summary>
		bool HitTestBetweenSections()
		{
			int i = owner.renderAreas.Count;
			int y = GetRenderSection(i - 1).rc.Bottom + owner.ScrollPosition.Y;

			int xLimit = GetActualRightEdge();
			if (Math.Abs(pt.X - xLimit) < EdgeTolerance && pt.Y < y)
			{
				code = HitCodeEnum.EdgeRight;
				return true;
			}

			if (pt.Y > y && Math.Abs(pt.Y - y) < EdgeTolerance && pt.X < xLimit)
			{
				code = HitCodeEnum.EdgeBottom;
				iSection = owner.renderAreas.Count - 1;
				return true;
			}

			if (iSection >= 0)
			{
				y = GetRenderSection(iSection).rc.Bottom + owner.ScrollPosition.Y;
				if (Math.Abs(pt.Y - y) < EdgeTolerance)
				{
					code = HitCodeEnum.EdgeBottom;
					return true;
				}
			}

			if (iSection > 0 && bSectionHeader)
			{
				y = GetRenderSection(iSection - 1).rc.Bottom + owner.ScrollPosition.Y;
				if (Math.Abs(pt.Y - y) < EdgeTolerance)
				{
					code = HitCodeEnum.EdgeBottom;
					iSection--;
					return true;
				}
			}

			return false;
		}
		/// <summary>
		/// In a multi-column layout, primary sections extend across every column. For example, with
		/// right = 450, width = 400 and 3 columns, the edge is 450 + 2*400 = 1250.
		/// </summary>
		int GetActualRightEdge()
		{
			int x = GetRenderSection(0).rc.Right + owner.ScrollPosition.X;

			if (owner.ColumnsPerPage > 1)
			{
				Section sec = Section;
				if (sec != null)
				{
					if (owner.OnAnyPrimarySection(sec.Type))
						x += (owner.ColumnsPerPage - 1) * GetRenderSection(0).rc.Width;
				}
			}

			return x;
		}
		/// <summary>
		/// When the point is outside every section, the last render area is searched. The last
		/// selected field is tested first, on its handles only, so its handles win over overlapping
		/// fields. Then fields are scanned from the highest index down, so the highest index wins.
		/// </summary>
		bool HitTestRenderFields()
		{
			int section = iSection;
			if (section < 0) section = owner.renderAreas.Count - 1;
			C1.Win.C1Report.Section osec = GetRenderSection(section).sec;

			FieldCollection fields = osec.Fields;
			IList selectedFields = owner.selectedFields;
			if (selectedFields.Count > 0)
			{
				C1.Win.C1Report.Field osel = (C1.Win.C1Report.Field)selectedFields[selectedFields.Count-1];
				for (int i = fields.Count - 1; i >= 0; i--)
				{
					if (fields[i] == osel)
					{
						if (HitTestRenderFields(osel, true))
						{
							code = HitCodeEnum.Field;
							iSection = section;
							iField = i;
							return true;
						}
					}
				}
			}

			for (int i = fields.Count - 1; i >= 0; i--)
			{
				C1.Win.C1Report.Field of = fields[i];
				if (HitTestRenderFields(of, false))
				{
					code = HitCodeEnum.Field;
					iSection = section;
					iField = i;
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// For an unselected field, any point inside the rectangle inflated by the grip counts as a
		/// hit. For a selected field, the point must be near both a horizontal position (left,
		/// right or centre) and a vertical position (top, bottom or middle), except the exact
		/// centre. For example, with a rectangle from x 100–200 and y 50–80, the point (101,65)
		/// gives Left|CenterV.
		/// </summary>
		bool HitTestRenderFields(C1.Win.C1Report.Field of, bool bSelected)
		{
			Rectangle rc = owner.GetFieldRectangle(of, true);
			int grip = EdgeTolerance;
			rc.Inflate(grip, grip);
			if (!rc.Contains(pt)) return false;
			if (!bSelected) return true;
			HitHandleFlags flags = HitHandleFlags.None;
			rc.Inflate(-grip, -grip);
			if (Math.Abs(pt.X - rc.Left) < grip) flags |= HitHandleFlags.Left;
			else if (Math.Abs(pt.X - rc.Right) < grip) flags |= HitHandleFlags.Right;
			else if (Math.Abs(pt.X - (rc.Left + rc.Width / 2)) < grip) flags |= HitHandleFlags.Center;
			if (Math.Abs(pt.Y - rc.Top) < grip) flags |= HitHandleFlags.Top;
			else if (Math.Abs(pt.Y - rc.Bottom) < grip) flags |= HitHandleFlags.Bottom;
			else if (Math.Abs(pt.Y - (rc.Top + rc.Height / 2)) < grip) flags |= HitHandleFlags.CenterV;
			if ((flags & HitHandleFlags.Horz) != 0 && (flags & HitHandleFlags.Vert) != 0 && flags != (HitHandleFlags.Center | HitHandleFlags.CenterV))
			{
				this.flags = flags;
				return true;
			}
			return false;
		}
		/// <summary>
		/// The point is converted to layout coordinates by removing scroll Y. A point inside an
		/// area's rcRaw band is marked as that section's header. A point below the band but above
		/// the area's rc bottom lands in the section body. Areas whose rcRaw height is zero are
		/// skipped.
		/// </summary>
		void HitTestLayout()
		{
			if (pt.Y <= owner.TopRulerHeight) return;
			int y = pt.Y - owner.ScrollPosition.Y;
			for (int i = 0; i < owner.renderAreas.Count; i++)
			{
				if (GetRenderSection(i).rcRaw.Height == 0) continue;
				if (y >= GetRenderSection(i).rcRaw.Top)
				{
					if (y <= GetRenderSection(i).rcRaw.Bottom)
					{
						bSectionHeader = true;
						iSection = i;
						break;
					}
					if (y <= GetRenderSection(i).rc.Bottom)
					{
						iSection = i;
						break;
					}
				}
			}
		}
	}
	/// <summary>
	/// Key-down handling ORs flags into pending. HandleKeyUp then re-measures the fields and
	/// records the document as dirty once, then clears the flags.
	/// </summary>
	internal class KeyHandler
	{
		ElteRo owner;
		[Flags]
		enum PendingAction
		{
			None = 0x0,
			Moved = 0x1,
			Edited = 0x2
		}
		PendingAction pending;

		internal KeyHandler(ElteRo owner)
		{
			this.owner = owner;
			this.pending = PendingAction.None;
		}
		/// <summary>
		/// Arrow keys step by 5, or by 1 with Ctrl held. Shift turns a move into a resize. The
		/// owner is updated after every key.
		/// </summary>
		internal void HandleKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
			bool bShift = e.Shift;
			int delta = e.Control ? 1 : 5;
			switch (e.KeyCode)
			{
				case Keys.ControlKey:
				{
					owner.mouseHandler.RefreshCursor();
					break;
				}
				case Keys.Escape:
				{
					owner.MarqueeStart = null;
					owner.mouseHandler.Cancel(); break;
				}
				// The undo step is pushed before deletion. Both flags are set so that key-up
				// re-measures the fields and marks the document dirty.
				case Keys.Delete:
				{
					owner.PushUndoStep();
					owner.DeleteFields();
					pending |= PendingAction.Edited;
					pending |= PendingAction.Moved;
					break;
				}
				case Keys.Tab:
				{
					owner.SelectNextField(e.Shift);
					pending |= PendingAction.Edited;
					e.Handled = true;
					break;
				}
				case Keys.Up:
				{
					MoveSelection(0, -delta, bShift);
					break;
				}
				case Keys.Down:
				{
					MoveSelection(0, delta, bShift);
					break;
				}
				case Keys.Left:
				{
					MoveSelection(-delta, 0, bShift);
					break;
				}
				case Keys.Right:
				{
					MoveSelection(delta, 0, bShift);
					break;
				}
				case Keys.F2:
				{
					owner.SelectedFieldsInlineEdit();
					break;
				}
				// For an IME key, the editor opens, takes the designer's ImeMode, and starts empty
				// so the composed text replaces the field's text.
				case Keys.ProcessKey:
				{
					owner.SelectedFieldsInlineEdit();
					if (owner.inlineEditor != null)
					{
						owner.inlineEditor.ImeMode = owner.ImeMode;
						owner.inlineEditor.Text = string.Empty;
					}
					break;
				}
			}
			owner.Update();
		}

		/// <summary>
		/// A resize is allowed only if a hit test at the first selected field's top-left corner
		/// passes CanResizeHitTest. A move needs CanResizeOrMove to report that moving is allowed.
		/// </summary>
		internal void MoveSelection(int dx, int dy, bool bResizing)
		{
			if (bResizing)
			{
				if (owner.selectedFields.Count > 0)
				{
					Rectangle rcField = owner.GetFieldRectangle((C1.Win.C1Report.Field)owner.selectedFields[0], true);
					HitTestInfo hti = new HitTestInfo(owner, rcField.X, rcField.Y);
					if (!owner.CanResizeHitTest(hti)) return;
				}
			}
			else
			{
				bool bResize, bMove;
				owner.CanResizeOrMove(out bResize, out bMove);
				if (!bMove) return;
			}

			// Only the first move in a burst of key repeats pushes an undo step. pending is cleared on
			// key-up, so one held arrow becomes a single undo.
			if (pending == PendingAction.None)
			{
				owner.PushUndoStep();
			}
			if (bResizing)
			{
				owner.ResizeSelected(dx, dy);
			}
			else
			{
				owner.MoveSelected(dx, dy);
			}
			pending |= PendingAction.Moved;
		}

		internal void HandleKeyUp(System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.ControlKey) // ctrl key
			{
				owner.mouseHandler.RefreshCursor();
			}
			if ((pending & PendingAction.Edited) != 0)
			{
				owner.MeasureXAllFields();
			}
			if ((pending & PendingAction.Moved) != 0)
			{
				owner.RecordDirty();
			}
			pending = PendingAction.None;
		}

		/// <summary>
		/// Modifier bits are removed first, so Shift+Tab or Ctrl+Arrow also count as navigation
		/// keys.
		/// </summary>
		internal bool IsNavigationKey(Keys keyData)
		{
			keyData &= ~(Keys.Shift | Keys.Control | Keys.Alt);
			if (keyData == Keys.Delete
				|| keyData == Keys.Tab
				|| keyData == Keys.Down
				|| keyData == Keys.Up
				|| keyData == Keys.Right
				|| keyData == Keys.Left
				) return true;

			return false;
		}

		/// <summary>
		/// Only printable characters typed with no modifier key held open the inline editor, and
		/// that character becomes its starting text.
		/// </summary>
		internal void HandleKeyPress(System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar >= ' ' && System.Windows.Forms.Control.ModifierKeys == Keys.None)
			{
				owner.DoInlineEdit(e.KeyChar);
			}
		}
	}
	/// <summary>
	/// Rectangles may have negative width or height, for example when dragged up or left. Normalize
	/// is applied before drawing or invalidating them.
	/// </summary>
	internal class RectangleSelection
	{
		internal ElteRo designer;
		internal System.Collections.ArrayList rectangles;
		internal Rectangle unionBounds;

		internal Rectangle Bounds { get { return unionBounds; } }
		internal Rectangle NormalizedBounds { get { return Normalize(unionBounds); } }

		internal void Reset(Rectangle r)
		{
			rectangles.Clear();
			rectangles.Add(r);
			unionBounds = r;
		}

		/// <summary>
		/// The first rectangle becomes the union as it is, so earlier unionBounds contents are not
		/// merged in.
		/// </summary>
		internal void Add(Rectangle r)
		{
			unionBounds = (rectangles.Count > 0) ? Rectangle.Union(r, unionBounds) : r;
			rectangles.Add(r);
		}

		internal void Move(int dx, int dy)
		{
			for (int i = 0; i < rectangles.Count; i++)
			{
				Rectangle r = (Rectangle)rectangles[i];
				r.Offset(dx, dy);
				rectangles[i] = r;
			}
			unionBounds.Offset(dx, dy);
		}

		internal void DrawFocus()
		{
			Paint(null);
		}

		/// <summary>
		/// A null brush draws focus rectangles one pixel larger than each shape; any other brush
		/// fills each shape. Drawing uses a temporary Graphics from the designer.
		/// </summary>
		internal void Paint(Brush b)
		{
			using (Graphics gr = designer.CreateGraphics())
			{
				foreach (Rectangle r in rectangles)
				{
					Rectangle r2 = Normalize(r);
					if (b != null)
					{
						gr.FillRectangle(b, r2);
					}
					else
					{
						r2.Inflate(1, 1);
						System.Windows.Forms.ControlPaint.DrawFocusRectangle(gr, r2);
					}
				}
			}
		}

		/// <summary>
		/// The area is inflated by one pixel to cover the focus border that Paint draws, and Update
		/// repaints it at once. An area with no width and no height is skipped.
		/// </summary>
		internal void Invalidate()
		{
			Rectangle r = Normalize(this.unionBounds);
			if (r.Width > 0 || r.Height > 0)
			{
				r.Inflate(1, 1);
				designer.Invalidate(r);
				designer.Update();
			}
		}

		/// <summary>
		/// For example, X = 50 with Width = -20 becomes X = 30 with Width = 20.
		/// </summary>
		static Rectangle Normalize(Rectangle r)
		{
			if (r.Width < 0)
			{
				r.Width = -r.Width;
				r.X -= r.Width;
			}
			if (r.Height < 0)
			{
				r.Height = -r.Height;
				r.Y -= r.Height;
			}
			return r;
		}
	}
}
