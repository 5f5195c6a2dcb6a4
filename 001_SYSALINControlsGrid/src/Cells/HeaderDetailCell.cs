using System.Drawing;
using SYSALIN.Controls.Grid.Columns;
using SYSALIN.Controls.Grid.Data;

namespace SYSALIN.Controls.Grid.Cells
{
    /// <summary>
    /// Shows the first line of its text as the header and the rest as the detail line below it, each
    /// with the font, colour and offset of its TreeListHeaderDetailColumn.
    /// </summary>
    public class HeaderDetailCell : TreeListCell
    {
        public override void Paint(Graphics g, Font font, SolidBrush textBrush, Rectangle bounds, int indention, int expansionWidth)
        {
            TreeListHeaderDetailColumn column = (TreeListHeaderDetailColumn)ParentColumn;
            // A column font that is not set falls back to the font of the grid.
            Font fontHeader = column.FontHeader ?? font;
            Font fontDetail = column.FontDetail ?? font;

            string text = Text.Replace("\r", "");
            int lineBreak = text.IndexOf('\n');
            string header = lineBreak < 0 ? text : text.Substring(0, lineBreak);
            string detail = lineBreak < 0 ? "" : text.Substring(lineBreak + 1);

            // Each line is shifted by its own offset from the top of its line: the header line
            // starts at the cell top, the detail line one header height below it.
            int left = bounds.Left + indention + expansionWidth;
            DrawLine(g, header, fontHeader, column.ForeColorHeader, bounds, left + column.OffSetHeader.X, bounds.Top + column.OffSetHeader.Y);
            DrawLine(g, detail, fontDetail, column.ForeColorDetail, bounds, left + column.OffSetDetail.X, bounds.Top + fontHeader.Height + column.OffSetDetail.Y);
        }

        private void DrawLine(Graphics g, string text, Font font, Color color, Rectangle bounds, int x, int y)
        {
            RectangleF lineBounds = RectangleF.FromLTRB(x, y, bounds.Right - 1, bounds.Bottom);
            if (lineBounds.Width <= 1 || lineBounds.Height <= 0 || text.Length == 0)
                return;

            using (StringFormat format = new StringFormat(StringFormat.GenericTypographic))
            using (SolidBrush brush = new SolidBrush(color))
            {
                format.Trimming = StringTrimming.EllipsisCharacter;
                format.FormatFlags = StringFormatFlags.NoWrap;
                format.Alignment = ParentColumn.AlignCellHorizontal;
                g.DrawString(text, font, brush, lineBounds, format);
            }
        }
    }
}
