using System;
using SYSALIN.Controls.Grid.Events;

namespace SYSALIN.Controls.Grid.Data
{
    /// <summary>
    /// Changes the selection of a grid. Every change raises BeforeSelectionChange, which can
    /// cancel it, and then AfterSelectionChange; IsSelected keeps SelectedElements in step.
    /// </summary>
    internal static class SelectionUtil
    {
        /// <summary>
        /// Selects or deselects every displayed row, children of expanded rows included.
        /// </summary>
        public static void SelectRows(TreeListRowCollection rows, bool select)
        {
            TreeListRow first = rows[0];
            if (first == null) return;
            Change(first.TreeListView, null, () => TreeElementUtil.VisitRows(rows, e =>
            {
                e.IsSelected = select;
                return false;
            }));
        }

        /// <summary>
        /// Selects or deselects every cell of the displayed rows.
        /// </summary>
        public static void SelectCells(TreeListRowCollection rows, bool select)
        {
            TreeListRow first = rows[0];
            if (first == null) return;
            Change(first.TreeListView, null, () => TreeElementUtil.VisitRows(rows, e =>
            {
                foreach (TreeListCell cell in ((TreeListRow)e).Cells)
                    cell.IsSelected = select;
                return false;
            }));
        }

        /// <summary>
        /// Selects or deselects the element, keeping the other selected ones; makeActive also makes
        /// it the active element.
        /// </summary>
        public static void SelectElement(TreeListElement element, bool select, bool makeActive)
        {
            Change(element.TreeListView, element, () => Set(element, select, makeActive));
        }

        public static void ApplySingleRowSelect(TreeListView treeListView, TreeListRow row)
        {
            ApplySingleSelect(treeListView, row);
        }

        public static void ApplySingleCellSelect(TreeListView treeListView, TreeListCell cell)
        {
            ApplySingleSelect(treeListView, cell);
        }

        /// <summary>
        /// Makes the element the only selected and the active one. Nothing happens, and no event is
        /// raised, when it already is.
        /// </summary>
        internal static void ApplySingleSelect(TreeListView treeListView, TreeListElement element)
        {
            if (treeListView.ActiveElement == element && element.IsSelected && treeListView.SelectedElements.Count == 1)
                return;
            Change(treeListView, element, () =>
            {
                treeListView.SelectedElements.ClearAndRemoveSelection();
                Set(element, true, true);
            });
        }

        /// <summary>
        /// Raises BeforeSelectionChange for the element (null stands for the active element); unless
        /// a handler cancels, applies the change, raises AfterSelectionChange and repaints.
        /// </summary>
        internal static void Change(TreeListView treeListView, TreeListElement element, Action change)
        {
            TreeListElementCancelEventArgs args = new TreeListElementCancelEventArgs(treeListView) { RelatedElement = element };
            treeListView.OnBeforeSelectionChange(args);
            if (args.Cancel) return;
            change();
            treeListView.OnAfterSelectionChanged(new TreeListElementEventArgs(treeListView, element));
            treeListView.Invalidate();
        }

        private static void Set(TreeListElement element, bool select, bool makeActive)
        {
            element.IsSelected = select;
            if (makeActive)
                element.TreeListView.ActiveElement = element;
        }
    }
}
