using System.Drawing;
using System.Windows.Forms;
using SYSALIN.Controls.Grid.Buttons;
using SYSALIN.Controls.Grid.Columns;

namespace SYSALIN.Controls.Grid.Cells
{
    /// <summary>
    /// Shows its text as one link in the link colours and underline mode of its
    /// TreeListHyperlinkColumn; a click on the text raises the column's CellClick.
    /// </summary>
    public class HyperlinkCell : HyperlinkContainerCell
    {
        private readonly HyperlinkDescription link = new HyperlinkDescription();

        public HyperlinkCell()
        {
            Links.Add(link);
        }

        public override void Paint(Graphics g, Font font, SolidBrush textBrush, Rectangle bounds, int indention, int expansionWidth)
        {
            TreeListHyperlinkColumn column = (TreeListHyperlinkColumn)ParentColumn;
            link.Text = Text;
            link.LinkFont = CellFont ?? font;
            link.LinkColor = column.LinkColor;
            link.LinkColorHover = column.LinkColorHover;
            link.LinkUnderline = column.LinkUnderline;
            link.WordWrap = column.WordWrap || WordWrap;
            link.PaddingText = new Padding(TextOffSetHorizontal, 1, TextOffSetHorizontal, 0);
            base.Paint(g, font, textBrush, bounds, indention, expansionWidth);
        }

        protected override void OnLinkClick(HyperlinkDescription clicked)
        {
            ((TreeListHyperlinkColumn)ParentColumn).OnCellClick(this);
        }
    }
}
