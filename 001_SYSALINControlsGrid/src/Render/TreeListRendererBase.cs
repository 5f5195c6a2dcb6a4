using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using SYSALIN.Controls.Grid.Data;
using SYSALIN.Controls.Grid.ScrollBar;
using SYSALIN.Controls.Grid.Summary;

namespace SYSALIN.Controls.Grid.Render
{
    /// <summary>
    /// Draws every part of a TreeListView with GDI+ shapes, gradients, lines and text. The styles
    /// only differ in their <see cref="Palette"/>.
    /// </summary>
    public abstract class TreeListRendererBase : ITreeListRenderer
    {
        /// <summary>
        /// The colours of one style. A gradient whose two colours are equal is drawn flat.
        /// </summary>
        protected class Palette
        {
            public Color HeaderFrom, HeaderTo, HotFrom, HotTo, PressedFrom, PressedTo, HeaderSelectedFrom, HeaderSelectedTo;
            public Color HeaderLine, HeaderText, SelectionFrom, SelectionTo, SelectionBorder;
            public Color Glyph, GlyphBackFrom, GlyphBackTo, GlyphBorder, Accent, Border, GroupText, Focus;
            /// <summary>Triangles instead of plus/minus boxes for the expansion glyphs.</summary>
            public bool Triangles;

            public Palette Copy()
            {
                return (Palette)MemberwiseClone();
            }
        }

        private TreeListView treeListView;
        private bool rightToLeft;
        private readonly Palette palette;

        protected TreeListRendererBase(Palette palette, Color backColorGroupBox)
        {
            this.palette = palette;
            BackColorGroupBox = backColorGroupBox;
            ColorMoveIndicator = Color.FromArgb(0, 0, 128);
            ColorResizeIndicator = Color.Black;
            UseSelectionBackColor = true;
        }

        public Color BackColorGroupBox { get; set; }
        public Color ColorMoveIndicator { get; set; }
        public Color ColorResizeIndicator { get; set; }

        /// <summary>
        /// True: selections are filled with the grid's SelectionBackColor (and hovered rows with its
        /// HoverBackColor). False: the style's own light selection colours are used.
        /// </summary>
        public bool UseSelectionBackColor { get; set; }

        /// <summary>The grid handed to the last Initialize call.</summary>
        protected TreeListView TreeListView { get { return treeListView; } }

        /// <summary>The colours in use; a style may pick them from the grid's current state.</summary>
        protected virtual Palette Colors { get { return palette; } }

        /// <summary>The image drawn as sort indicator for the direction, or null to draw a triangle.</summary>
        protected virtual Image GetSortImage(SortOrder direction)
        {
            return null;
        }

        public virtual void Initialize(TreeListView treeListView)
        {
            this.treeListView = treeListView;
            rightToLeft = treeListView.RightToLeft == RightToLeft.Yes;
        }

        public virtual ScrollBarExRenderer GetScrollBarRenderer()
        {
            return new ScrollBarExRenderer();
        }

        #region helpers

        /// <summary>The element's own grid, since one renderer may be shared by several grids.</summary>
        private TreeListView ViewOf(TreeListElement element)
        {
            return element != null && element.TreeListView != null ? element.TreeListView : treeListView;
        }

        protected static void Fill(Graphics g, Rectangle r, Color from, Color to)
        {
            if (r.Width <= 0 || r.Height <= 0) return;
            if (from == to)
            {
                using (SolidBrush b = new SolidBrush(from))
                    g.FillRectangle(b, r);
                return;
            }
            using (LinearGradientBrush b = new LinearGradientBrush(r, from, to, LinearGradientMode.Vertical))
                g.FillRectangle(b, r);
        }

        protected static void Line(Graphics g, Color color, int x1, int y1, int x2, int y2)
        {
            using (Pen p = new Pen(color))
                g.DrawLine(p, x1, y1, x2, y2);
        }

        protected static void Frame(Graphics g, Color color, Rectangle r)
        {
            if (r.Width <= 0 || r.Height <= 0) return;
            using (Pen p = new Pen(color))
                g.DrawRectangle(p, r.X, r.Y, r.Width - 1, r.Height - 1);
        }

        protected static void Polygon(Graphics g, Color color, bool filled, params Point[] points)
        {
            SmoothingMode old = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            if (filled)
                using (SolidBrush b = new SolidBrush(color))
                    g.FillPolygon(b, points);
            using (Pen p = new Pen(color))
                g.DrawPolygon(p, points);
            g.SmoothingMode = old;
        }

        /// <summary>The colour moved by amount (0..1) towards the other colour.</summary>
        protected static Color Blend(Color color, Color towards, double amount)
        {
            return Color.FromArgb(
                (int)(color.R + (towards.R - color.R) * amount),
                (int)(color.G + (towards.G - color.G) * amount),
                (int)(color.B + (towards.B - color.B) * amount));
        }

        /// <summary>A header cell: gradient for its state, a line at its inner side and at the bottom.</summary>
        private void PaintHeaderCell(Graphics g, Rectangle r, bool pressed, bool hovered, bool selected)
        {
            Palette p = Colors;
            if (pressed) Fill(g, r, p.PressedFrom, p.PressedTo);
            else if (hovered) Fill(g, r, p.HotFrom, p.HotTo);
            else if (selected) Fill(g, r, p.HeaderSelectedFrom, p.HeaderSelectedTo);
            else Fill(g, r, p.HeaderFrom, p.HeaderTo);
            int x = rightToLeft ? r.Left : r.Right - 1;
            Line(g, p.HeaderLine, x, r.Top + 2, x, r.Bottom - 3);
            Line(g, p.HeaderLine, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
        }

        /// <summary>A plus/minus box or a triangle, centred in bounds and kept inside clip.</summary>
        private void PaintGlyph(Graphics g, Rectangle bounds, Rectangle clip, bool isExpanded)
        {
            Palette p = Colors;
            GraphicsState state = g.Save();
            g.IntersectClip(clip);
            int cx = bounds.X + bounds.Width / 2, cy = bounds.Y + bounds.Height / 2;
            if (p.Triangles)
            {
                int d = rightToLeft ? -1 : 1;
                if (isExpanded)
                    Polygon(g, p.Glyph, true, new Point(cx + 3 * d, cy - 3), new Point(cx + 3 * d, cy + 3), new Point(cx - 3 * d, cy + 3));
                else
                    Polygon(g, p.GlyphBorder, false, new Point(cx - 2 * d, cy - 4), new Point(cx - 2 * d, cy + 4), new Point(cx + 2 * d, cy));
            }
            else
            {
                Rectangle box = new Rectangle(cx - 4, cy - 4, 9, 9);
                Fill(g, box, p.GlyphBackFrom, p.GlyphBackTo);
                Frame(g, p.GlyphBorder, box);
                Line(g, p.Glyph, cx - 2, cy, cx + 2, cy);
                if (!isExpanded)
                    Line(g, p.Glyph, cx, cy - 2, cx, cy + 2);
            }
            g.Restore(state);
        }

        /// <summary>A small funnel filling a 16x16 box.</summary>
        private static void PaintFunnel(Graphics g, Rectangle r, Color color, bool filled)
        {
            int x = r.X + (r.Width - 11) / 2, y = r.Y + (r.Height - 11) / 2;
            Polygon(g, color, filled, new Point(x, y + 1), new Point(x + 10, y + 1), new Point(x + 6, y + 6),
                new Point(x + 6, y + 10), new Point(x + 4, y + 9), new Point(x + 4, y + 6));
        }

        #endregion

        #region grid

        public virtual void PaintBorder(Graphics g, Rectangle bounds)
        {
            using (Pen pen = new Pen(Colors.Border))
                g.DrawRectangle(pen, bounds);
        }

        /// <summary>
        /// The grid's BusyWaitImage (advanced by ImageAnimator) and BusyWaitText in a box centred on
        /// the grid.
        /// </summary>
        public virtual void PaintBusyWaitIndicator(Graphics g)
        {
            Image image = treeListView.BusyWaitImage;
            string text = treeListView.BusyWaitText;
            Size textSize = Size.Ceiling(g.MeasureString(text, treeListView.Font));
            int width = image.Width + 6 + textSize.Width + 20;
            int height = Math.Max(image.Height, textSize.Height) + 20;
            Rectangle client = treeListView.ClientRectangle;
            Rectangle box = new Rectangle(client.X + (client.Width - width) / 2, client.Y + (client.Height - height) / 2, width, height);
            using (SolidBrush back = new SolidBrush(Color.FromArgb(230, Color.White)))
                g.FillRectangle(back, box);
            Frame(g, Colors.Border, box);
            ImageAnimator.UpdateFrames(image);
            g.DrawImage(image, box.X + 10, box.Y + (box.Height - image.Height) / 2, image.Width, image.Height);
            int x = box.X + 16 + image.Width;
            using (SolidBrush brush = new SolidBrush(treeListView.ForeColor))
                g.DrawString(text, treeListView.Font, brush, x, box.Y + (box.Height - textSize.Height) / 2);
        }

        public virtual void PaintScrollBarGap(Graphics g, Rectangle bounds)
        {
            Fill(g, bounds, Colors.HeaderFrom, Colors.HeaderTo);
        }

        #endregion

        #region column headers

        public virtual void PaintColumnHeaderBackGround(Graphics g, Rectangle bounds)
        {
            Fill(g, bounds, Colors.HeaderFrom, Colors.HeaderTo);
            Line(g, Colors.HeaderLine, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
        }

        /// <summary>
        /// Background for the pressed, hovered or selected state, then the column's own text and
        /// image (TreeListColumn.Paint: alignment, header font). Grouped columns (the chips in the
        /// group box) get a full frame.
        /// </summary>
        public virtual void PaintColumnHeader(Graphics g, TreeListColumn column, Rectangle bounds, bool pressed)
        {
            TreeListView view = ViewOf(column);
            bool selected = column.IsHeaderSelected && view.ShowHeaderSelection;
            PaintHeaderCell(g, bounds, pressed, column.IsHovered, selected);
            if (column.Grouped)
                Frame(g, Colors.HeaderLine, bounds);
            using (SolidBrush brush = new SolidBrush(Colors.HeaderText))
                column.Paint(g, bounds, brush);
        }

        /// <summary>
        /// A line with two arrow heads at the edge of the column where the moved column will land.
        /// </summary>
        public virtual void PaintColumnMoveInidcator(Graphics g, bool before, TreeListColumn column)
        {
            Rectangle r = column.Bounds;
            // Inside the column: the next column's header is painted after this one.
            int x = before != rightToLeft ? r.Left + 1 : r.Right - 2;
            using (Pen pen = new Pen(ColorMoveIndicator, 2))
                g.DrawLine(pen, x, r.Top, x, r.Bottom - 1);
            Polygon(g, ColorMoveIndicator, true, new Point(x - 4, r.Top), new Point(x + 4, r.Top), new Point(x, r.Top + 4));
            Polygon(g, ColorMoveIndicator, true, new Point(x - 4, r.Bottom - 1), new Point(x + 4, r.Bottom - 1), new Point(x, r.Bottom - 5));
        }

        /// <summary>
        /// The column's sort direction at the far side of the header (left of a filter button):
        /// SortImageUp/Down when set, otherwise a triangle pointing up (ascending) or down.
        /// </summary>
        public virtual void PaintColumnSortIndicator(Graphics g, TreeListColumn column, Rectangle bounds)
        {
            if (column.SortDirection == SortOrder.None) return;
            int reserve = column.HasColumnFilter && column.Filter.HasUI ? 19 : 0;
            Image image = GetSortImage(column.SortDirection);
            int width = image != null ? image.Width : 9;
            int x = rightToLeft ? bounds.Left + 6 : bounds.Right - 6 - reserve - width;
            int cy = bounds.Top + bounds.Height / 2;
            if (image != null)
            {
                g.DrawImage(image, x, cy - image.Height / 2, image.Width, image.Height);
                return;
            }
            bool up = column.SortDirection == SortOrder.Ascending;
            Polygon(g, Colors.Glyph, true, new Point(x, up ? cy + 2 : cy - 2), new Point(x + 8, up ? cy + 2 : cy - 2), new Point(x + 4, up ? cy - 2 : cy + 2));
        }

        /// <summary>A funnel in the 16x16 filter button (TreeListView sets FilterBounds), filled while the filter is applied.</summary>
        public virtual void PaintColumnFilterIndicator(Graphics g, TreeListColumn column, Rectangle bounds)
        {
            Rectangle r = new Rectangle(bounds.Right - 19, bounds.Top + 3, 16, 16);
            if (column.IsHovered)
                Frame(g, Colors.HeaderLine, r);
            PaintFunnel(g, r, column.Filter.IsApplied ? Colors.Accent : Colors.Glyph, column.Filter.IsApplied);
        }

        public virtual void PaintColumnResizeIndicator(Graphics g, int x, int top, int bottom)
        {
            Line(g, ColorResizeIndicator, x, top, x, bottom);
        }

        /// <summary>The dragged column as a semi-transparent header.</summary>
        public virtual void PaintMovingColumn(Graphics g, TreeListColumn column, Rectangle bounds)
        {
            Palette p = Colors;
            Fill(g, bounds, Color.FromArgb(160, p.PressedFrom), Color.FromArgb(160, p.PressedTo));
            Frame(g, Color.FromArgb(200, p.HeaderLine), bounds);
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(180, p.HeaderText)))
                column.Paint(g, bounds, brush);
        }

        #endregion

        #region row headers

        public virtual void PaintRowResizeIndicator(Graphics g, int y, int left, int right)
        {
            Line(g, ColorResizeIndicator, left, y, right, y);
        }

        public virtual void PaintRowColumnHeaderBackGround(Graphics g, Rectangle bounds)
        {
            PaintHeaderCell(g, bounds, false, false, false);
        }

        /// <summary>A small triangle in the inner bottom corner of the top-left cell.</summary>
        public virtual void PaintRowColumnHeader(Graphics g, Rectangle bounds)
        {
            int x = rightToLeft ? bounds.Left + 4 : bounds.Right - 5, y = bounds.Bottom - 5;
            int dx = rightToLeft ? 7 : -7;
            Polygon(g, Colors.HeaderLine, true, new Point(x, y), new Point(x + dx, y), new Point(x, y - 7));
        }

        public virtual void PaintRowHeadersBackground(Graphics g, TreeListRow row, Rectangle bounds)
        {
            TreeListView view = ViewOf(row);
            bool selected = row.IsHeaderSelected && view.ShowHeaderSelection;
            PaintHeaderCell(g, bounds, false, row.IsHeaderHovered, selected);
        }

        /// <summary>An arrow for the active row (or the row of the active cell), a funnel for the filter row.</summary>
        public virtual void PaintRowHeader(Graphics g, TreeListRow row, Rectangle bounds)
        {
            if (row is TreeListFilterRow)
            {
                PaintFunnel(g, bounds, Colors.Glyph, false);
                return;
            }
            TreeListElement active = ViewOf(row).ActiveElement;
            TreeListCell cell = active as TreeListCell;
            if (active != row && (cell == null || cell.ParentRow != row)) return;
            int cx = bounds.X + bounds.Width / 2, cy = bounds.Y + Math.Min(bounds.Height, row.Height) / 2;
            int d = rightToLeft ? -1 : 1;
            Polygon(g, Colors.Glyph, true, new Point(cx - 2 * d, cy - 4), new Point(cx - 2 * d, cy + 4), new Point(cx + 2 * d, cy));
        }

        /// <summary>The strip below a row (row.DetailsExpansionBounds) with an arrow: up to collapse, down to expand.</summary>
        public virtual void PaintRowDetailsExpansionIndicator(Graphics g, TreeListRow row, bool hovered)
        {
            Palette p = Colors;
            Rectangle r = row.DetailsExpansionBounds;
            if (hovered) Fill(g, r, p.HotFrom, p.HotTo);
            else Fill(g, r, p.HeaderFrom, p.HeaderTo);
            Line(g, p.HeaderLine, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
            int cx = r.X + r.Width / 2, cy = r.Y + r.Height / 2;
            int d = row.RowDetails != null && row.RowDetails.IsExpanded ? -1 : 1;
            Polygon(g, p.Glyph, true, new Point(cx - 3, cy - d * 2), new Point(cx + 3, cy - d * 2), new Point(cx, cy + d));
        }

        /// <summary>The expansion glyph of a tree row, only for rows with children, clipped to its column.</summary>
        public virtual void PaintExpansionIndicator(Graphics g, Rectangle expansionBounds, Rectangle columnBounds, bool isExpanded, bool hasChildren)
        {
            if (!hasChildren) return;
            // columnBounds is the header cell, so only its left and right edges are used.
            PaintGlyph(g, expansionBounds, Rectangle.FromLTRB(columnBounds.Left, expansionBounds.Top, columnBounds.Right, expansionBounds.Bottom), isExpanded);
        }

        /// <summary>The separator band under the filter row.</summary>
        public virtual void PaintFilterRowLine(Graphics g, Rectangle bounds)
        {
            Fill(g, bounds, Colors.HeaderFrom, Colors.HeaderTo);
            Line(g, Colors.HeaderLine, bounds.Left, bounds.Top, bounds.Right, bounds.Top);
            Line(g, Colors.Accent, bounds.Left, bounds.Bottom - 1, bounds.Right, bounds.Bottom - 1);
        }

        #endregion

        #region selection

        public virtual void PaintFocusRectangle(Graphics g, Rectangle bounds)
        {
            using (Pen pen = new Pen(Colors.Focus) { DashStyle = DashStyle.Dot })
                g.DrawRectangle(pen, bounds.X, bounds.Y + 1, bounds.Width - 2, bounds.Height - 2);
        }

        /// <summary>
        /// The grid's selection colour when UseSelectionBackColor is set, otherwise the style's own
        /// gradient; framed when the grid shows selection borders.
        /// </summary>
        public virtual void PaintSelectedElement(Graphics g, TreeListElement element, Rectangle bounds, Color selectionBackColor)
        {
            Palette p = Colors;
            if (UseSelectionBackColor)
                Fill(g, bounds, selectionBackColor, selectionBackColor);
            else
                Fill(g, bounds, p.SelectionFrom, p.SelectionTo);
            if (ViewOf(element).ShowSelectionBorder)
                Frame(g, UseSelectionBackColor ? Blend(selectionBackColor, Color.Black, 0.25) : p.SelectionBorder, bounds);
        }

        /// <summary>The grid's hover colour when UseSelectionBackColor is set, otherwise the style's hot gradient.</summary>
        public virtual void PaintHoveredRow(Graphics g, TreeListRow row, Rectangle bounds, Color hoverBackColor)
        {
            if (UseSelectionBackColor)
                Fill(g, bounds, hoverBackColor, hoverBackColor);
            else
                Fill(g, bounds, Colors.HotFrom, Colors.HotTo);
        }

        #endregion

        #region groups

        /// <summary>
        /// The group box; its prompt text only while no column is grouped (grouped columns are
        /// drawn as header chips by PaintColumnHeader).
        /// </summary>
        public virtual void PaintGroupBox(Graphics g, Rectangle bounds, Font font, string text, bool hasGroupingColumns)
        {
            Fill(g, bounds, BackColorGroupBox, BackColorGroupBox);
            Line(g, Colors.HeaderLine, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
            if (hasGroupingColumns || string.IsNullOrEmpty(text)) return;
            Rectangle r = Rectangle.FromLTRB(bounds.Left + 5, bounds.Top, bounds.Right - 5, bounds.Bottom);
            using (StringFormat format = new StringFormat { LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap })
            using (SolidBrush brush = new SolidBrush(SystemColors.GrayText))
            {
                format.Alignment = rightToLeft ? StringAlignment.Far : StringAlignment.Near;
                g.DrawString(text, font, brush, r, format);
            }
        }

        /// <summary>
        /// The group caption "Column: Value" in bold (Value already carries the row count when the
        /// grid shows it) over an accent line.
        /// </summary>
        public virtual void PaintGroup(Graphics g, TreeListGroup group, Rectangle bounds)
        {
            TreeListView view = ViewOf(group);
            string value = Convert.ToString(group.Value);
            string text = group.Column != null ? group.Column.Text + ": " + value : value;
            Palette p = Colors;
            Line(g, p.Accent, bounds.Left, bounds.Bottom - 2, bounds.Right - 1, bounds.Bottom - 2);
            using (Font font = new Font(view.Font, FontStyle.Bold))
            using (SolidBrush brush = new SolidBrush(p.GroupText))
            using (StringFormat format = new StringFormat { LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap })
            {
                format.Alignment = rightToLeft ? StringAlignment.Far : StringAlignment.Near;
                g.DrawString(text, font, brush, Rectangle.FromLTRB(bounds.Left + 2, bounds.Top, bounds.Right - 2, bounds.Bottom - 2), format);
            }
        }

        public virtual void PaintGroupExpansionIndicator(Graphics g, TreeListGroup group, Rectangle bounds, bool isExpanded)
        {
            PaintGlyph(g, bounds, bounds, isExpanded);
        }

        #endregion

        #region summary row

        /// <summary>The summary band, inside the grid's left and right border, with a line on top.</summary>
        public virtual void PaintSummaryRow(Graphics g, Rectangle bounds)
        {
            Rectangle r = Rectangle.FromLTRB(bounds.Left + 1, bounds.Top, bounds.Right - 1, bounds.Bottom);
            Fill(g, r, Colors.HeaderTo, Colors.HeaderFrom);
            Line(g, Colors.HeaderLine, r.Left, r.Top, r.Right - 1, r.Top);
        }

        /// <summary>
        /// One line per summarizer (its ToString(), which gives caption and result), aligned like
        /// the column's cells, and a separator at the column's side.
        /// </summary>
        public virtual void PaintSummaryRowColumn(Graphics g, TreeListColumn column, List<SummarizerBase> summarizers, Rectangle bounds)
        {
            Palette p = Colors;
            int x = rightToLeft ? bounds.Left : bounds.Right - 1;
            Line(g, p.HeaderLine, x, bounds.Top + 3, x, bounds.Bottom - 4);
            TreeListView view = ViewOf(column);
            if (summarizers == null) return;
            Font font = view.Font;
            int y = bounds.Top + 3;
            using (SolidBrush brush = new SolidBrush(p.HeaderText))
            // Right to left, cell texts are always right-aligned, and so are the results.
            using (StringFormat format = new StringFormat { Alignment = rightToLeft ? StringAlignment.Far : column.AlignCellHorizontal, Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap })
            {
                foreach (SummarizerBase summarizer in summarizers)
                {
                    g.DrawString(summarizer.ToString(), font, brush, new RectangleF(bounds.Left + 3, y, bounds.Width - 6, font.Height), format);
                    y += font.Height;
                }
            }
        }

        #endregion
    }
}
