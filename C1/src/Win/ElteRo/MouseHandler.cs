using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Report;

namespace C1.Win.ElteRo
{
	/// <summary>
	/// Mouse editing on the designer. A click on a field selects it (Ctrl adds or removes it); a
	/// drag moves the selected fields, or resizes them from a handle of the last selected field; a
	/// drag on a section's bottom edge or on the report's right edge resizes that; a drag anywhere
	/// else selects the fields the rectangle touches. Points snap to the grid when Grid.Snap is set.
	/// Changes show as the mouse moves; each drag makes one undo step.
	/// </summary>
	internal class MouseHandler
	{
		ElteRo owner;
		HitTestInfo down;
		Point last;
		bool bDragging, bUndoPushed;
		RectangleSelection marquee;

		internal MouseHandler(ElteRo owner)
		{
			this.owner = owner;
		}

		internal void MouseDown(MouseEventArgs e)
		{
			owner.Focus();
			if (e.Button != MouseButtons.Left || owner.Report == null) return;
			down = owner.HitTest(e.X, e.Y);
			bool bCtrl = (Control.ModifierKeys & Keys.Control) != 0;
			switch (down.Code)
			{
				case HitCodeEnum.RulerHorz:
				case HitCodeEnum.RulerVert:
					return;
				case HitCodeEnum.Field:
					if (bCtrl || !owner.selectedFields.Contains(down.Field)) owner.SelectField(down.Field, bCtrl);
					break;
				case HitCodeEnum.EdgeRight:
				case HitCodeEnum.EdgeBottom:
					break;
				default:
					if (!bCtrl) owner.selectedFields.Clear();
					owner.MarqueeStart = e.Location;
					marquee = new RectangleSelection { designer = owner, rectangles = new ArrayList() };
					marquee.Reset(new Rectangle(e.Location, Size.Empty));
					owner.Invalidate();
					break;
			}
			down.SnapToGrid();
			last = down.Point;
			bDragging = true;
			bUndoPushed = false;
		}

		internal void MouseMove(MouseEventArgs e)
		{
			if (!bDragging)
			{
				RefreshCursor();
				return;
			}
			if (owner.MarqueeStart != null)
			{
				Point p0 = owner.MarqueeStart.Value;
				marquee.Invalidate();
				marquee.Reset(new Rectangle(p0.X, p0.Y, e.X - p0.X, e.Y - p0.Y));
				marquee.DrawFocus();
				return;
			}
			HitTestInfo hti = new HitTestInfo(owner, e.X, e.Y);
			hti.SnapToGrid();
			int dx = hti.X - last.X, dy = hti.Y - last.Y;
			if (dx == 0 && dy == 0) return;

			bool bResize, bMove;
			owner.CanResizeOrMove(out bResize, out bMove);
			HitHandleFlags flags = down.HitHandleFlags;
			if (down.Code == HitCodeEnum.Field && !(flags == HitHandleFlags.None ? bMove : bResize)) return;
			if (!bUndoPushed)
			{
				owner.PushUndoStep();
				bUndoPushed = true;
			}
			double tx = owner.ToTwipsX(dx), ty = owner.ToTwipsY(dy);
			switch (down.Code)
			{
				case HitCodeEnum.Field:
					if (flags == HitHandleFlags.None)
					{
						owner.MoveSelected(dx, dy);
						break;
					}
					foreach (Field f in owner.selectedFields)
					{
						if ((flags & HitHandleFlags.Left) != 0) { f.Left += tx; f.Width -= tx; }
						if ((flags & HitHandleFlags.Right) != 0) f.Width += tx;
						if ((flags & HitHandleFlags.Top) != 0) { f.Top += ty; f.Height -= ty; }
						if ((flags & HitHandleFlags.Bottom) != 0) f.Height += ty;
					}
					break;
				case HitCodeEnum.EdgeBottom:
					down.Section.Height = Math.Max(0, down.Section.Height + ty);
					owner.MeasureXAllFields();
					break;
				case HitCodeEnum.EdgeRight:
					owner.Report.Layout.Width = Math.Max(0, owner.Report.Layout.Width + tx);
					owner.MeasureXAllFields();
					break;
			}
			last = hti.Point;
			owner.Invalidate();
		}

		internal void MouseUp(MouseEventArgs e)
		{
			if (!bDragging) return;
			bDragging = false;
			if (owner.MarqueeStart != null)
			{
				Rectangle r = marquee.NormalizedBounds;
				owner.MarqueeStart = null;
				foreach (RenderArea ra in owner.renderAreas)
					for (int i = 0; i < ra.sec.Fields.Count; i++)
					{
						Field f = ra.sec.Fields[i];
						if (r.IntersectsWith(owner.GetFieldRectangle(f, true)) && !owner.selectedFields.Contains(f)) owner.selectedFields.Add(f);
					}
				owner.Invalidate();
			}
			else if (bUndoPushed)
			{
				owner.RecordDirty();
			}
		}

		/// <summary>
		/// Esc: a drag in progress takes its changes back; a rectangle selection is dropped.
		/// </summary>
		internal void Cancel()
		{
			if (bDragging && bUndoPushed) owner.Undo();
			bDragging = false;
			owner.Invalidate();
		}

		/// <summary>
		/// Shows what a click would do at the mouse position; Ctrl over a field toggles its selection.
		/// </summary>
		internal void RefreshCursor()
		{
			if (bDragging) return;
			Point p = owner.PointToClient(Control.MousePosition);
			HitTestInfo hti = owner.HitTest(p.X, p.Y);
			HitHandleFlags f = hti.HitHandleFlags;
			Cursor c = Cursors.Default;
			if (hti.Code == HitCodeEnum.EdgeBottom) c = Cursors.SizeNS;
			else if (hti.Code == HitCodeEnum.EdgeRight) c = Cursors.SizeWE;
			else if (hti.Code != HitCodeEnum.Field || (Control.ModifierKeys & Keys.Control) != 0) c = Cursors.Default;
			else if (f == HitHandleFlags.None) c = Cursors.SizeAll;
			else if (f == (HitHandleFlags.Left | HitHandleFlags.Top) || f == (HitHandleFlags.Right | HitHandleFlags.Bottom)) c = Cursors.SizeNWSE;
			else if (f == (HitHandleFlags.Right | HitHandleFlags.Top) || f == (HitHandleFlags.Left | HitHandleFlags.Bottom)) c = Cursors.SizeNESW;
			else c = (f & HitHandleFlags.CenterV) != 0 ? Cursors.SizeWE : Cursors.SizeNS;
			owner.Cursor = c;
		}
	}
}
