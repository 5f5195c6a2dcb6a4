/*
 * Draws a scroll bar's track, arrow buttons and thumb from the bounds and state it is handed, and
 * each public method is virtual so a style can replace one part. PaintArrow and PaintThumb share
 * the private PaintBox for the raised look, and FillArrow is protected so subclasses can reuse the
 * glyph. Gradients run across the bar: horizontal mode for a vertical bar, vertical mode for a
 * horizontal one.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace SYSALIN.Controls.Grid.ScrollBar
{
	/// <summary>
	/// Paints a <see cref="ScrollBarEx"/> in plain Office-like greys: a shaded track, arrow glyphs that get
	/// a raised box when hot or pressed, and a raised thumb with grip lines.
	/// </summary>
	public class ScrollBarExRenderer
	{
		public virtual void PaintBackground(Graphics g, Rectangle bounds, bool vertical)
		{
			// LinearGradientBrush throws on a zero-sized rectangle, so empty bounds are skipped.
			if (bounds.Width <= 0 || bounds.Height <= 0) return;
			using (LinearGradientBrush brush = new LinearGradientBrush(bounds, Color.FromArgb(232, 232, 232), Color.FromArgb(248, 248, 248),
				vertical ? LinearGradientMode.Horizontal : LinearGradientMode.Vertical))
				g.FillRectangle(brush, bounds);
		}

		public virtual void PaintArrow(Graphics g, Rectangle bounds, ArrowDirection direction, ScrollBarState state)
		{
			// Normal and disabled arrows get no box, only the glyph over the track.
			if (state == ScrollBarState.Hot || state == ScrollBarState.Pressed)
				PaintBox(g, bounds, direction == ArrowDirection.Up || direction == ArrowDirection.Down, state);
			FillArrow(g, bounds, direction, state == ScrollBarState.Disabled ? Color.FromArgb(178, 178, 178) : Color.FromArgb(77, 77, 77));
		}

		public virtual void PaintThumb(Graphics g, Rectangle bounds, bool vertical, ScrollBarState state)
		{
			PaintBox(g, bounds, vertical, state);
			// Grip lines are drawn only when the thumb is at least 16 px long along the bar, so a
			// short thumb stays plain.
			if ((vertical ? bounds.Height : bounds.Width) < 16) return;
			int cx = bounds.X + bounds.Width / 2, cy = bounds.Y + bounds.Height / 2;
			// i takes -2, 0 and 2: three 7 px lines, 2 px apart, drawn across the bar through the
			// thumb's centre.
			using (Pen pen = new Pen(Color.FromArgb(128, 128, 128)))
				for (int i = -2; i <= 2; i += 2)
				{
					if (vertical)
						g.DrawLine(pen, cx - 3, cy + i, cx + 3, cy + i);
					else
						g.DrawLine(pen, cx + i, cy - 3, cx + i, cy + 3);
				}
		}

		/// <summary>
		/// A raised grey box shaded across the bar: lighter when hot, darker when pressed.
		/// </summary>
		private static void PaintBox(Graphics g, Rectangle bounds, bool vertical, ScrollBarState state)
		{
			Rectangle r = bounds;
			// This leaves a 1 px margin inside bounds; a box that ends up 1 px or less is skipped,
			// e.g. 3 px bounds give 1 px.
			r.Inflate(-1, -1);
			if (r.Width <= 1 || r.Height <= 1) return;
			Color from = Color.FromArgb(250, 250, 250), to = Color.FromArgb(216, 216, 216), border = Color.FromArgb(151, 151, 151);
			if (state == ScrollBarState.Hot)
			{
				from = Color.White;
				to = Color.FromArgb(229, 229, 229);
				border = Color.FromArgb(120, 120, 120);
			}
			else if (state == ScrollBarState.Pressed)
			{
				from = Color.FromArgb(214, 214, 214);
				to = Color.FromArgb(190, 190, 190);
				border = Color.FromArgb(105, 105, 105);
			}
			using (LinearGradientBrush brush = new LinearGradientBrush(r, from, to, vertical ? LinearGradientMode.Horizontal : LinearGradientMode.Vertical))
				g.FillRectangle(brush, r);
			// Width - 1 and Height - 1 keep the right and bottom edges inside r.
			using (Pen pen = new Pen(border))
				g.DrawRectangle(pen, r.X, r.Y, r.Width - 1, r.Height - 1);
		}

		/// <summary>
		/// Fills a triangle centred in bounds, pointing in the given direction.
		/// </summary>
		protected static void FillArrow(Graphics g, Rectangle bounds, ArrowDirection direction, Color color)
		{
			// s is a quarter of the shorter side; for 16x16 bounds s = 4, so an Up arrow is 8 px
			// wide and 4 px high around the centre.
			float s = System.Math.Min(bounds.Width, bounds.Height) / 4f, cx = bounds.X + bounds.Width / 2f, cy = bounds.Y + bounds.Height / 2f;
			PointF[] points;
			switch (direction)
			{
				case ArrowDirection.Up: points = new[] { new PointF(cx - s, cy + s / 2), new PointF(cx + s, cy + s / 2), new PointF(cx, cy - s / 2) }; break;
				case ArrowDirection.Down: points = new[] { new PointF(cx - s, cy - s / 2), new PointF(cx + s, cy - s / 2), new PointF(cx, cy + s / 2) }; break;
				case ArrowDirection.Left: points = new[] { new PointF(cx + s / 2, cy - s), new PointF(cx + s / 2, cy + s), new PointF(cx - s / 2, cy) }; break;
				// Right, and any other direction, points to the right.
				default: points = new[] { new PointF(cx - s / 2, cy - s), new PointF(cx - s / 2, cy + s), new PointF(cx + s / 2, cy) }; break;
			}
			// The caller's smoothing mode is restored afterwards.
			SmoothingMode old = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			using (SolidBrush brush = new SolidBrush(color))
				g.FillPolygon(brush, points);
			g.SmoothingMode = old;
		}
	}
}
