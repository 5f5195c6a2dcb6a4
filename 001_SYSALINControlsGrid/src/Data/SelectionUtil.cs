using System;

namespace SYSALIN.Controls.Grid.Data
{
    // SKELETON: to be written (issue 5).
    internal static class SelectionUtil
    {
        public static void SelectRows(TreeListRowCollection rows, bool select) { throw new NotImplementedException(); }
        public static void SelectCells(TreeListRowCollection rows, bool select) { throw new NotImplementedException(); }
        public static void SelectElement(TreeListElement element, bool select, bool makeActive) { throw new NotImplementedException(); }
        public static void ApplySingleRowSelect(TreeListView treeListView, TreeListRow row) { throw new NotImplementedException(); }
        public static void ApplySingleCellSelect(TreeListView treeListView, TreeListCell cell) { throw new NotImplementedException(); }
    }
}
