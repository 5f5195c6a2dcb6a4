using System.Windows.Forms;
using SYSALIN.Controls.Grid.Data;

namespace SYSALIN.Controls.Grid.Cells
{
    /// <summary>
    /// The filter-row cell of TreeListDirectEditColumn: a single left click opens the filter-row
    /// editor at once, where other cells need a double click.
    /// </summary>
    public class DirectEditCell : TreeListCell
    {
        public override void OnMouseClick(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                TreeListView.BeginEdit(true);
        }
    }
}
