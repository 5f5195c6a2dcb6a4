using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SYSALIN.Controls.Grid.Data;
using SYSALIN.Controls.Grid.Render;
using SYSALIN.Controls.Grid.ScrollBar;

namespace SYSALIN.Controls.Grid.Input
{
    /// <summary>
    /// Keyboard handling of the grid: navigation, expanding tree rows, starting and ending edits,
    /// and handing keys to the active cell. Keys it does not use are left to the control, and,
    /// while an editor or filter popup is open, to that.
    /// </summary>
    internal class KeyboardInputHandler
    {
        // A step that goes past either end of the rows, for Home and End.
        private const int FAR = int.MaxValue / 2;
        private readonly TreeListView treeListView;

        public KeyboardInputHandler(TreeListView treeListView)
        {
            this.treeListView = treeListView;
        }

        public void OnKeyPress(KeyPressEventArgs e)
        {
            TreeListCell cell = treeListView.ActiveElement as TreeListCell;
            if (cell != null)
                cell.OnKeyPress(e);
        }

        /// <summary>
        /// While editing, Escape cancels, Enter applies, Up and Down apply and move. Otherwise the
        /// active cell gets the key first; the arrows, Home and End move the selection (in row
        /// selection Right expands and Left collapses the active row), PageUp and PageDown scroll
        /// a page, Enter and F2 edit the active cell. Returns whether the key was used.
        /// </summary>
        public bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            TreeListView tlv = treeListView;
            if (tlv.InFilterMode) return false;
            if (tlv.InEditMode)
            {
                if (keyData == Keys.Escape)
                {
                    tlv.CancelEdit();
                    tlv.HideEditor();
                    return true;
                }
                if (keyData != Keys.Return && keyData != Keys.Up && keyData != Keys.Down) return false;
                tlv.ApplyEdit();
                if (keyData == Keys.Return || tlv.InEditMode) return true;
            }
            TreeListCell cell = tlv.ActiveElement as TreeListCell;
            if (cell != null)
                cell.OnKeyDown(keyData);
            bool forward = (keyData == Keys.Right) != (tlv.RightToLeft == RightToLeft.Yes);
            switch (keyData)
            {
                case Keys.Up: return MoveRow(-1);
                case Keys.Down: return MoveRow(1);
                case Keys.Home: return MoveRow(-FAR);
                case Keys.End: return MoveRow(FAR);
                case Keys.PageUp:
                    tlv.ScrollPageUp();
                    return true;
                case Keys.PageDown:
                    tlv.ScrollPageDown();
                    return true;
                case Keys.Left:
                case Keys.Right:
                    if (tlv.SelectionType == SelectionType.Cell)
                        return MoveColumn(cell, forward);
                    TreeListRow row = tlv.ActiveRow;
                    if (row == null) return false;
                    if (row.HasChildren || row.ChildrenLazy)
                    {
                        if (forward && !row.IsExpanded) tlv.ExpandRow(row);
                        else if (!forward && row.IsExpanded) tlv.CollapseRow(row);
                    }
                    return true;
                case Keys.Return:
                case Keys.F2:
                    if (cell == null) return false;
                    tlv.BeginEdit(false);
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Scrolls horizontally until the cell's column is in view, answering whether it scrolled.
        /// Fixed columns are always in view; with fixed columns the others scroll by whole columns,
        /// so the column becomes the first one after them.
        /// </summary>
        public bool ScrollAlignLeft(TreeListCell cell)
        {
            HScrollBarEx bar = treeListView.HorizontalScrollBar;
            TreeListColumn column = cell.ParentColumn;
            if (!bar.Visible || column == null) return false;
            int fixedCount = treeListView.FixedColumnCount, count = 0, fixedWidth = 0, pos = 0, start = -1, first = -1;
            foreach (TreeListColumn c in treeListView.Columns.SortedColumns)
            {
                if (!c.Visible || c.Grouped) continue;
                if (count++ < fixedCount)
                {
                    if (c == column) return false;
                    fixedWidth += c.Width;
                    continue;
                }
                if (c == column) start = pos;
                // The first column CalculateColumnBounds shows after the fixed ones.
                if (first < 0 && pos + c.Width > bar.Value) first = pos;
                pos += c.Width;
            }
            if (start < 0) return false;
            RenderContext rc = treeListView.GetRenderContext();
            int view = rc.Data.Width - rc.ScrollbarOffsetX - fixedWidth;
            return ScrollTo(start, column.Width, fixedCount > 0 ? first : bar.Value, view, fixedCount > 0,
                bar.Minimum, bar.Maximum, bar.Value, value => bar.Value = value);
        }

        /// <summary>
        /// Scrolls vertically until the cell's row is in view, answering whether it scrolled.
        /// </summary>
        public bool ScrollAlignTop(TreeListCell cell)
        {
            return ScrollRowIntoView(cell.ParentRow);
        }

        internal static bool SetScrollValue(int value, int minimum, int maximum, int current, Action<int> set)
        {
            value = Math.Max(minimum, Math.Min(maximum, value));
            if (value == current) return false;
            set(value);
            return true;
        }

        private bool ScrollRowIntoView(TreeListRow row)
        {
            VScrollBarEx bar = treeListView.VerticalScrollBar;
            if (!bar.Visible || row == null) return false;
            int y = 0;
            bool hit = false;
            if (treeListView.Groups.Count > 0)
                TreeElementUtil.FindYPosInGroups(row, treeListView.Groups, treeListView.GroupHeight, ref y, ref hit);
            else
                TreeElementUtil.FindYPosInRows(row, treeListView.Rows, ref y, ref hit);
            if (!hit) return false;
            // As in AdjustScrollBars, the rows end ScrollbarOffsetY above the bottom of Data.
            RenderContext rc = treeListView.GetRenderContext();
            return ScrollTo(y, row.Height, bar.Value, rc.Data.Height - rc.ScrollbarOffsetY, false,
                bar.Minimum, bar.Maximum, bar.Value, value => bar.Value = value);
        }

        /// <summary>
        /// Brings the span [start, start+size) into the view [first, first+view): it is aligned to
        /// the start of the view, or to its end when it lies past the end and whole is false.
        /// </summary>
        private static bool ScrollTo(int start, int size, int first, int view, bool whole, int minimum, int maximum, int current, Action<int> set)
        {
            if (start >= first && start + size <= first + view) return false;
            int value = whole || start < first ? start : Math.Min(start, start + size - view);
            return SetScrollValue(value, minimum, maximum, current, set);
        }

        /// <summary>
        /// Selects the displayed row step rows from the active one (clamped to the first and last
        /// row; the first one when there is no active row), in cell selection the cell of the same
        /// column, and scrolls it into view.
        /// </summary>
        private bool MoveRow(int step)
        {
            TreeListView tlv = treeListView;
            List<TreeListRow> rows = TreeElementUtil.GetDisplayedRows(tlv);
            if (rows.Count == 0) return false;
            TreeListCell cell = tlv.ActiveElement as TreeListCell;
            int index = rows.IndexOf(cell != null ? cell.ParentRow : tlv.ActiveRow);
            index = index < 0 ? 0 : Math.Max(0, Math.Min(rows.Count - 1, index + step));
            TreeListRow row = rows[index];
            if (tlv.SelectionType == SelectionType.Row)
            {
                SelectionUtil.ApplySingleRowSelect(tlv, row);
                ScrollRowIntoView(row);
                return true;
            }
            TreeListColumn column = cell != null ? cell.ParentColumn : tlv.Columns.SortedColumns.FirstOrDefault(c => c.Visible && !c.Grouped);
            if (column == null) return false;
            SelectCell(row.GetCell(column));
            return true;
        }

        /// <summary>
        /// Selects the cell of the next (or previous) visible column; the first cell when no cell
        /// is active.
        /// </summary>
        private bool MoveColumn(TreeListCell cell, bool forward)
        {
            if (cell == null) return MoveRow(0);
            TreeListColumn column = forward ? cell.ParentColumn.GetNextVisibleColumn() : cell.ParentColumn.GetPrevVisibleColumn();
            if (column != null)
                SelectCell(cell.ParentRow.GetCell(column));
            return true;
        }

        private void SelectCell(TreeListCell cell)
        {
            SelectionUtil.ApplySingleCellSelect(treeListView, cell);
            ScrollAlignLeft(cell);
            ScrollAlignTop(cell);
        }
    }
}
