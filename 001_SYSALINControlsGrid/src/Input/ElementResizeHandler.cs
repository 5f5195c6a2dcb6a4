using System;
using SYSALIN.Controls.Grid.Data;

namespace SYSALIN.Controls.Grid.Input
{
    /// <summary>
    /// Holds the column or row whose edge is being dragged and gives it its new size when the
    /// mouse is released.
    /// </summary>
    internal class ElementResizeHandler
    {
        private readonly TreeListView treeListView;

        public ElementResizeHandler(TreeListView treeListView)
        {
            this.treeListView = treeListView;
        }

        public bool IsResizeElementSet { get { return CurrentResizeColumn != null || CurrentResizeRow != null; } }
        public TreeListColumn CurrentResizeColumn { get; set; }
        public TreeListRow CurrentResizeRow { get; set; }

        /// <summary>
        /// The column's edge moves to x, as the resize indicator shows it: left to right x becomes
        /// its last pixel, right to left its left edge. It stays at least MinWidth wide. In
        /// Proportional mode the next visible column takes up the difference (keeping its own
        /// MinWidth), so the total width stays and the edge lands at x.
        /// </summary>
        public void CheckForNextColumnWidths(int x, bool rightToLeft)
        {
            TreeListColumn column = CurrentResizeColumn;
            if (column == null) return;
            int width = Math.Max(rightToLeft ? column.Bounds.Right - x : x - column.Bounds.Left + 1, column.MinWidth);
            TreeListColumn next = column.GetNextVisibleColumn();
            if (treeListView.ColumnAdjustMode == ColumnAdjustMode.Proportional && next != null && next.AllowResize)
            {
                int delta = Math.Min(width - column.Width, next.Width - Math.Max(next.MinWidth, 1));
                next.Width -= delta;
                width = column.Width + delta;
            }
            column.Width = width;
        }

        /// <summary>
        /// The row's bottom moves to y.
        /// </summary>
        public void CheckForNewRowHeight(int y)
        {
            if (CurrentResizeRow == null) return;
            CurrentResizeRow.Height = y - CurrentResizeRow.Bounds.Top;
        }

        public void Clear()
        {
            CurrentResizeColumn = null;
            CurrentResizeRow = null;
        }
    }
}
