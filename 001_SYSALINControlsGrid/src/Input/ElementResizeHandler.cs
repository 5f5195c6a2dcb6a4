using System;
using SYSALIN.Controls.Grid.Data;

namespace SYSALIN.Controls.Grid.Input
{
    // SKELETON: to be written (issue 5).
    internal class ElementResizeHandler
    {
        public ElementResizeHandler(TreeListView treeListView) { }
        public bool IsResizeElementSet { get { return CurrentResizeColumn != null || CurrentResizeRow != null; } }
        public TreeListColumn CurrentResizeColumn { get; set; }
        public TreeListRow CurrentResizeRow { get; set; }
        public void CheckForNextColumnWidths(int x, bool rightToLeft) { throw new NotImplementedException(); }
        public void CheckForNewRowHeight(int y) { throw new NotImplementedException(); }
        public void Clear() { CurrentResizeColumn = null; CurrentResizeRow = null; }
    }
}
