using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using SYSALIN.Controls.Grid.Buttons;
using SYSALIN.Controls.Grid.Columns;
using SYSALIN.Controls.Grid.Data;

namespace SYSALIN.Controls.Grid.Cells
{
    /// <summary>
    /// Shows its Links side by side (each an optional image and its text) and raises the column's
    /// LinkClick for the enabled link that is clicked.
    /// </summary>
    public class HyperlinkContainerCell : TreeListCell
    {
        private readonly List<HyperlinkDescription> links = new List<HyperlinkDescription>();

        public List<HyperlinkDescription> Links
        {
            get { return links; }
        }

        /// <summary>
        /// Lays the links out in a row that follows the column's horizontal alignment, then paints
        /// them; a link is drawn hovered only while the mouse is over it in this cell.
        /// </summary>
        public override void Paint(Graphics g, Font font, SolidBrush textBrush, Rectangle bounds, int indention, int expansionWidth)
        {
            int left = bounds.Left + indention + expansionWidth;
            int[] textWidths = new int[links.Count];
            int total = 0;
            for (int i = 0; i < links.Count; i++)
            {
                HyperlinkDescription link = links[i];
                textWidths[i] = (int)Math.Ceiling(g.MeasureString(link.Text, link.LinkFont, PointF.Empty, StringFormat.GenericTypographic).Width) + 1;
                total += LinkImageWidth(link) + link.PaddingText.Horizontal + textWidths[i];
            }

            int x = left;
            if (ParentColumn.AlignCellHorizontal == StringAlignment.Center)
                x = Math.Max(left, left + (bounds.Right - left - total) / 2);
            else if (ParentColumn.AlignCellHorizontal == StringAlignment.Far)
                x = Math.Max(left, bounds.Right - total);

            for (int i = 0; i < links.Count; i++)
            {
                HyperlinkDescription link = links[i];
                link.BoundsImage = Rectangle.Empty;
                if (link.Image != null)
                {
                    Rectangle imageBounds = new Rectangle(x + link.ImageOffset.X, bounds.Top + (bounds.Height - link.ImageSize.Height) / 2 + link.ImageOffset.Y, link.ImageSize.Width, link.ImageSize.Height);
                    // An image that does not fit into the cell is left out.
                    if (imageBounds.Right <= bounds.Right)
                        link.BoundsImage = imageBounds;
                    x += LinkImageWidth(link);
                }

                // Text that runs past the cell is cut at its right edge (with an ellipsis).
                int textLeft = x + link.PaddingText.Left;
                link.Bounds = Rectangle.FromLTRB(textLeft, bounds.Top + link.PaddingText.Top, Math.Min(textLeft + textWidths[i], bounds.Right), bounds.Bottom - link.PaddingText.Bottom);
                x = textLeft + textWidths[i] + link.PaddingText.Right;

                HyperLinkPainter.Paint(g, link, link.Hover && TreeListView.HoveredCell == this, StringAlignment.Near);
            }
        }

        private static int LinkImageWidth(HyperlinkDescription link)
        {
            return link.Image == null ? 0 : link.ImageOffset.X + link.ImageSize.Width;
        }

        /// <summary>
        /// The enabled link whose text or image holds the point, as laid out by the last paint.
        /// </summary>
        private HyperlinkDescription GetLinkAt(Point point)
        {
            foreach (HyperlinkDescription link in links)
            {
                if (link.Enabled && (link.Bounds.Contains(point) || link.BoundsImage.Contains(point)))
                    return link;
            }
            return null;
        }

        /// <summary>
        /// Marks the hovered link (repainting when that changes) and shows the hand cursor over it.
        /// </summary>
        public override void OnMouseHover(MouseEventArgs e)
        {
            HyperlinkDescription link = GetLinkAt(e.Location);
            SetHoveredLink(link);
            if (link != null)
                TreeListView.Cursor = Cursors.Hand;
        }

        public override void OnMouseLeave(MouseEventArgs e)
        {
            SetHoveredLink(null);
        }

        private void SetHoveredLink(HyperlinkDescription hovered)
        {
            bool changed = false;
            foreach (HyperlinkDescription link in links)
            {
                if (link.Hover != (link == hovered))
                {
                    link.Hover = link == hovered;
                    changed = true;
                }
            }
            if (changed || TreeListView.HoveredCell != this)
                TreeListView.Invalidate();
        }

        /// <summary>
        /// A left click on a link raises the click; a link with NavigateToUrl also opens its Url and
        /// is marked visited.
        /// </summary>
        public override void OnMouseClick(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            HyperlinkDescription link = GetLinkAt(e.Location);
            if (link == null)
                return;

            OnLinkClick(link);
            if (link.NavigateToUrl && !string.IsNullOrEmpty(link.Url))
            {
                Process.Start(link.Url);
                link.LinkVisited = true;
                TreeListView.Invalidate();
            }
        }

        protected virtual void OnLinkClick(HyperlinkDescription link)
        {
            ((TreeListHyperlinkContainerColumn)ParentColumn).OnLinkClick(link);
        }
    }
}
