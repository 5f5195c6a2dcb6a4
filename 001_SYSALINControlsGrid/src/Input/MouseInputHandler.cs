using System;
using System.Windows.Forms;
using SYSALIN.Controls.Grid.Data;

namespace SYSALIN.Controls.Grid.Input
{
    // SKELETON: to be written (issue 5).
    internal class MouseInputHandler
    {
        public MouseInputHandler(TreeListView treeListView) { }
        public void ApplyMouseRowSelection(MouseEventArgs e, TreeListRow row, bool mouseMove) { throw new NotImplementedException(); }
        public void ApplyMouseCellSelection(MouseEventArgs e, TreeListCell cell, bool mouseMove) { throw new NotImplementedException(); }
        public void ApplyMouseRowUpSelect(MouseEventArgs e, TreeListRow row) { throw new NotImplementedException(); }
        public void ApplyMouseCellUpSelect(MouseEventArgs e, TreeListCell cell) { throw new NotImplementedException(); }
        public void ApplyMouseWheel(MouseEventArgs e) { throw new NotImplementedException(); }
    }
}
