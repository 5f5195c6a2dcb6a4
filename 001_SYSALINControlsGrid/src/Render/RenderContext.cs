using System;
using System.Drawing;

namespace SYSALIN.Controls.Grid.Render
{
    // SKELETON: to be written (issue 4).
    public class RenderContext
    {
        public Rectangle Data;
        public Rectangle ColumnHeaders;
        public Rectangle RowHeaders;
        public Rectangle SummaryRow;

        public RenderContext()
        {
            ColumnHeadersVisible = true;
            RowHeadersVisible = true;
        }

        public RenderContext(RenderContext other)
        {
            ClientRectangle = other.ClientRectangle;
            ColumnHeadersVisible = other.ColumnHeadersVisible;
            RowHeadersVisible = other.RowHeadersVisible;
        }

        public Rectangle ClientRectangle { get; set; }
        public Rectangle Inside { get; set; }
        public Rectangle GroupBox { get; set; }
        public Rectangle RowColumnHeader { get; set; }
        public Rectangle FilterRow { get; set; }
        public bool ColumnHeadersVisible { get; set; }
        public bool RowHeadersVisible { get; set; }
        public int ScrollbarOffsetX { get; set; }
        public int ScrollbarOffsetY { get; set; }
        public bool Dirty { get; set; }
        public int GetWidthWithoutScrollbar() { return Data.Width - ScrollbarOffsetX; }
    }
}
