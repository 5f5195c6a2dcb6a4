using System;
using System.Windows.Forms;

namespace SYSALIN.Controls.Grid.Columns
{
    // SKELETON: to be written (issue 6).
    public class ColumnChooserForm : Form
    {
        public void SetColumnChooser(ColumnChooserControl chooser, TreeListView treeListView) { throw new NotImplementedException(); }
    }
}
