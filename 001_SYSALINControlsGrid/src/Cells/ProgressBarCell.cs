/*
 * Draws a bar inset from the cell, fills it with a vertical green gradient up to the clamped
 * percentage, outlines it, and writes the percentage centred on it, in that order so the text
 * stays on top of the fill.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using SYSALIN.Controls.Grid.Data;

namespace SYSALIN.Controls.Grid.Cells
{
    /// <summary>
    /// Draws its Int32 value as a bar filled to that percentage (0 to 100) with the percentage
    /// written on it; any other value counts as 0.
    /// </summary>
    public class ProgressBarCell : TreeListCell
    {
        public override void Paint(Graphics g, Font font, SolidBrush textBrush, Rectangle bounds, int indention, int expansionWidth)
        {
            Rectangle bar = Rectangle.FromLTRB(bounds.Left + indention + expansionWidth + 3, bounds.Top + 4, bounds.Right - 4, bounds.Bottom - 3);
            // Two pixels or less leaves no room inside the border, so nothing is drawn, not even
            // the text.
            if (bar.Width <= 2 || bar.Height <= 2)
                return;

            // A value of 150 shows 100, -5 shows 0, and a non-Int32 value such as null shows 0.
            int percent = Value is int ? Math.Max(0, Math.Min(100, (int)Value)) : 0;

            g.FillRectangle(Brushes.WhiteSmoke, bar);
            // Integer division truncates: a 97-pixel bar at 50 % fills 48 pixels.
            int fillWidth = bar.Width * percent / 100;
            // Skipping a zero width avoids building a LinearGradientBrush from an empty rectangle.
            if (fillWidth > 0)
            {
                Rectangle fill = new Rectangle(bar.X, bar.Y, fillWidth, bar.Height);
                using (LinearGradientBrush brush = new LinearGradientBrush(fill, Color.FromArgb(150, 220, 130), Color.FromArgb(60, 170, 50), LinearGradientMode.Vertical))
                    g.FillRectangle(brush, fill);
            }
            // The border is drawn one pixel smaller because DrawRectangle covers width plus one
            // pixel.
            using (Pen border = new Pen(Color.FromArgb(160, 160, 160)))
                g.DrawRectangle(border, bar.X, bar.Y, bar.Width - 1, bar.Height - 1);

            using (StringFormat format = new StringFormat(StringFormat.GenericTypographic))
            {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                format.FormatFlags = StringFormatFlags.NoWrap;
                g.DrawString(percent + " %", CellFont ?? font, textBrush, bar, format);
            }
        }
    }
}
