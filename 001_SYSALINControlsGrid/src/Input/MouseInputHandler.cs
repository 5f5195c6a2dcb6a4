using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SYSALIN.Controls.Grid.Data;
using SYSALIN.Controls.Grid.ScrollBar;

namespace SYSALIN.Controls.Grid.Input
{
    /// <summary>
    /// Selects rows or cells with the mouse and scrolls with the wheel. A press selects the
    /// element alone, Ctrl adds or removes it (MultiSelect), Shift or a drag selects the range from
    /// the active element (MultiSelect and RangeSelect). A press on an element that is already
    /// selected keeps the selection, so it can be dragged, and reduces it on release.
    /// </summary>
    internal class MouseInputHandler
    {
        private readonly TreeListView treeListView;
        // Pressed while already selected; reduced to the only selection on release over it.
        private TreeListElement pending;
        // The element the last press or drag step reached; a drag acts when the mouse leaves it.
        private TreeListElement dragTarget;

        public MouseInputHandler(TreeListView treeListView)
        {
            this.treeListView = treeListView;
        }

        public void ApplyMouseRowSelection(MouseEventArgs e, TreeListRow row, bool mouseMove)
        {
            ApplySelection(row, mouseMove);
        }

        public void ApplyMouseCellSelection(MouseEventArgs e, TreeListCell cell, bool mouseMove)
        {
            ApplySelection(cell, mouseMove);
        }

        public void ApplyMouseRowUpSelect(MouseEventArgs e, TreeListRow row)
        {
            ApplyUpSelect(row);
        }

        public void ApplyMouseCellUpSelect(MouseEventArgs e, TreeListCell cell)
        {
            ApplyUpSelect(cell);
        }

        /// <summary>
        /// Scrolls by the bar's WheelSize for each WheelDelta of wheel turn (a turn away from the
        /// user scrolls up); the horizontal bar scrolls when there is no vertical one.
        /// </summary>
        public void ApplyMouseWheel(MouseEventArgs e)
        {
            VScrollBarEx v = treeListView.VerticalScrollBar;
            HScrollBarEx h = treeListView.HorizontalScrollBar;
            if (v.Visible)
                KeyboardInputHandler.SetScrollValue(v.Value - e.Delta * v.WheelSize / treeListView.WheelDelta, v.Minimum, v.Maximum, v.Value, value => v.Value = value);
            else if (h.Visible)
                KeyboardInputHandler.SetScrollValue(h.Value - e.Delta * h.WheelSize / treeListView.WheelDelta, h.Minimum, h.Maximum, h.Value, value => h.Value = value);
        }

        private void ApplySelection(TreeListElement element, bool mouseMove)
        {
            if (element == null) return;
            TreeListView tlv = treeListView;
            bool range = tlv.MultiSelect && tlv.RangeSelect && tlv.ActiveElement != null;
            if (mouseMove)
            {
                if (element == dragTarget || !range) return;
                dragTarget = element;
                pending = null;
                SelectRange(tlv.ActiveElement, element);
                return;
            }
            dragTarget = element;
            pending = null;
            Keys keys = Control.ModifierKeys;
            if (range && (keys & Keys.Shift) == Keys.Shift)
                SelectRange(tlv.ActiveElement, element);
            else if (tlv.MultiSelect && (keys & Keys.Control) == Keys.Control)
                SelectionUtil.Change(tlv, element, () =>
                {
                    element.IsSelected = !element.IsSelected;
                    tlv.ActiveElement = element;
                });
            else if (element.IsSelected)
            {
                pending = element;
                tlv.ActiveElement = element;
            }
            else
                SelectionUtil.ApplySingleSelect(tlv, element);
        }

        private void ApplyUpSelect(TreeListElement element)
        {
            if (element != null && element == pending)
                SelectionUtil.ApplySingleSelect(treeListView, element);
            pending = null;
        }

        /// <summary>
        /// Replaces the selection with the displayed rows from one row to the other, or with the
        /// cells of the rectangle between two cells; the active element stays.
        /// </summary>
        private void SelectRange(TreeListElement from, TreeListElement to)
        {
            List<TreeListRow> rows = TreeElementUtil.GetDisplayedRows(treeListView);
            TreeListCell fromCell = from as TreeListCell;
            TreeListCell toCell = to as TreeListCell;
            int fromIndex = rows.IndexOf(fromCell != null ? fromCell.ParentRow : from as TreeListRow);
            int toIndex = rows.IndexOf(toCell != null ? toCell.ParentRow : to as TreeListRow);
            if (fromIndex < 0 || toIndex < 0 || (fromCell == null) != (toCell == null))
            {
                SelectionUtil.ApplySingleSelect(treeListView, to);
                return;
            }
            int left = toCell == null ? 0 : Math.Min(fromCell.ParentColumn.VisibleIndex, toCell.ParentColumn.VisibleIndex);
            int right = toCell == null ? 0 : Math.Max(fromCell.ParentColumn.VisibleIndex, toCell.ParentColumn.VisibleIndex);
            SelectionUtil.Change(treeListView, to, () =>
            {
                treeListView.SelectedElements.ClearAndRemoveSelection();
                for (int i = Math.Min(fromIndex, toIndex); i <= Math.Max(fromIndex, toIndex); i++)
                {
                    if (toCell == null)
                        rows[i].IsSelected = true;
                    else
                        foreach (TreeListColumn column in treeListView.Columns)
                            if (column.Visible && !column.Grouped && column.VisibleIndex >= left && column.VisibleIndex <= right)
                                rows[i].GetCell(column).IsSelected = true;
                }
            });
        }
    }
}
