using System.Drawing;

namespace SYSALIN.Controls.Grid.Render
{
    /// <summary>
    /// The layout rectangles of a TreeListView. TreeListView.ComputeLayout builds a new one from
    /// a copy of the current one on every paint; the rectangles are public fields because the
    /// grid adjusts their parts in place.
    /// </summary>
    public class RenderContext
    {
        public Rectangle Data;
        public Rectangle ColumnHeaders;
        public Rectangle RowHeaders;
        /// <summary>Sized only while the summary row is shown, so a copy starts without it.</summary>
        public Rectangle SummaryRow;

        public RenderContext()
        {
            ColumnHeadersVisible = true;
            RowHeadersVisible = true;
        }

        /// <summary>
        /// Carries over what ComputeLayout does not recompute: the visibility switches the grid
        /// pushes on change, the scroll-bar offsets (used before the scroll bars are adjusted
        /// again in the next paint) and the dirty flag. All rectangles are laid out anew.
        /// </summary>
        public RenderContext(RenderContext other)
        {
            ClientRectangle = other.ClientRectangle;
            ColumnHeadersVisible = other.ColumnHeadersVisible;
            RowHeadersVisible = other.RowHeadersVisible;
            ScrollbarOffsetX = other.ScrollbarOffsetX;
            ScrollbarOffsetY = other.ScrollbarOffsetY;
            Dirty = other.Dirty;
        }

        public Rectangle ClientRectangle { get; set; }
        public Rectangle Inside { get; set; }
        public Rectangle GroupBox { get; set; }
        public Rectangle RowColumnHeader { get; set; }
        public Rectangle FilterRow { get; set; }
        public bool ColumnHeadersVisible { get; set; }
        public bool RowHeadersVisible { get; set; }
        /// <summary>Width of the visible vertical scroll bar, 0 when hidden.</summary>
        public int ScrollbarOffsetX { get; set; }
        /// <summary>Height of the visible horizontal scroll bar, 0 when hidden.</summary>
        public int ScrollbarOffsetY { get; set; }
        /// <summary>Set on resize, cleared once the column headers are laid out again.</summary>
        public bool Dirty { get; set; }

        /// <summary>The data width less the vertical scroll bar.</summary>
        public int GetWidthWithoutScrollbar()
        {
            return Data.Width - ScrollbarOffsetX;
        }
    }
}
