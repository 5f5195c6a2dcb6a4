using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using SYSALIN.Controls.Grid.Render;

namespace SYSALIN.Controls.Grid.ScrollBar
{
	/// <summary>
	/// Paints a <see cref="ScrollBarEx"/> flat: a plain track, grey arrow glyphs and a slim thumb in the
	/// colour of the Metro scheme (Orange until a scheme is applied).
	/// </summary>
	public class ScrollBarExRendererMetro : ScrollBarExRenderer
	{
		private Color thumbColor = Color.FromArgb(240, 150, 9);

		public void ApplyColorScheme(MetroScheme scheme)
		{
			switch (scheme)
			{
				case MetroScheme.Orange: thumbColor = Color.FromArgb(240, 150, 9); break;
				case MetroScheme.Red: thumbColor = Color.FromArgb(229, 20, 0); break;
				case MetroScheme.Blue: thumbColor = Color.FromArgb(27, 161, 226); break;
				case MetroScheme.Black: thumbColor = Color.FromArgb(51, 51, 51); break;
			}
		}

		public override void PaintBackground(Graphics g, Rectangle bounds, bool vertical)
		{
			using (SolidBrush brush = new SolidBrush(Color.FromArgb(241, 241, 241)))
				g.FillRectangle(brush, bounds);
		}

		public override void PaintArrow(Graphics g, Rectangle bounds, ArrowDirection direction, ScrollBarState state)
		{
			Color color = Color.FromArgb(134, 134, 134);
			if (state == ScrollBarState.Disabled) color = Color.FromArgb(200, 200, 200);
			else if (state == ScrollBarState.Hot) color = thumbColor;
			else if (state == ScrollBarState.Pressed) color = Mix(thumbColor, Color.Black);
			FillArrow(g, bounds, direction, color);
		}

		/// <summary>
		/// A flat thumb, 3 px narrower than the bar on each side; lighter when hot, darker when pressed.
		/// </summary>
		public override void PaintThumb(Graphics g, Rectangle bounds, bool vertical, ScrollBarState state)
		{
			Rectangle r = bounds;
			if (vertical) r.Inflate(-3, -1);
			else r.Inflate(-1, -3);
			Color color = state == ScrollBarState.Hot ? Mix(thumbColor, Color.White) : state == ScrollBarState.Pressed ? Mix(thumbColor, Color.Black) : thumbColor;
			using (SolidBrush brush = new SolidBrush(color))
				g.FillRectangle(brush, r);
		}

		/// <summary>Two thirds of color and one third of other.</summary>
		private static Color Mix(Color color, Color other)
		{
			return Color.FromArgb((color.R * 2 + other.R) / 3, (color.G * 2 + other.G) / 3, (color.B * 2 + other.B) / 3);
		}
	}
}
