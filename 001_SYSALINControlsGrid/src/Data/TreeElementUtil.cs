using System;
using System.Collections.Generic;

namespace SYSALIN.Controls.Grid.Data
{
    /// <summary>
    /// Walks rows and groups in the order the grid paints them, which gives a row's y offset for
    /// scrolling and the order of the displayed rows for navigation and range selection.
    /// </summary>
    internal static class TreeElementUtil
    {
        /// <summary>
        /// Adds to y the height of every group header and displayed row above row, through the
        /// expanded groups; hit tells whether the row was found.
        /// </summary>
        public static void FindYPosInGroups(TreeListRow row, TreeListGroupCollection groups, int groupHeight, ref int y, ref bool hit)
        {
            int pos = y;
            hit = VisitGroups(groups, e =>
            {
                if (e == row) return true;
                pos += e is TreeListGroup ? groupHeight : GetHeight((TreeListRow)e);
                return false;
            });
            y = pos;
        }

        /// <summary>
        /// Adds to y the height of every displayed row above row, through expanded rows; hit tells
        /// whether the row was found.
        /// </summary>
        public static void FindYPosInRows(TreeListRow row, TreeListRowCollection rows, ref int y, ref bool hit)
        {
            int pos = y;
            hit = VisitRows(rows, e =>
            {
                if (e == row) return true;
                pos += GetHeight((TreeListRow)e);
                return false;
            });
            y = pos;
        }

        /// <summary>
        /// The displayed rows from top to bottom: through the groups when there are any, else
        /// through the rows.
        /// </summary>
        internal static List<TreeListRow> GetDisplayedRows(TreeListView treeListView)
        {
            List<TreeListRow> list = new List<TreeListRow>();
            Func<TreeListElement, bool> add = e =>
            {
                if (e is TreeListRow) list.Add((TreeListRow)e);
                return false;
            };
            if (treeListView.Groups.Count > 0)
                VisitGroups(treeListView.Groups, add);
            else
                VisitRows(treeListView.Rows, add);
            return list;
        }

        /// <summary>
        /// Visits rows as PaintRowsRecursive displays them (visible rows, the children of expanded
        /// ones after their parent) until visit answers true.
        /// </summary>
        internal static bool VisitRows(TreeListRowCollection rows, Func<TreeListElement, bool> visit)
        {
            foreach (TreeListRow row in rows)
                if (row.Visible && (visit(row) || (row.HasChildren && row.IsExpanded && VisitRows(row.Children, visit))))
                    return true;
            return false;
        }

        /// <summary>
        /// As PaintRowsAndGroups: each group header, then, when it is expanded, its rows and its
        /// child groups.
        /// </summary>
        private static bool VisitGroups(TreeListGroupCollection groups, Func<TreeListElement, bool> visit)
        {
            foreach (TreeListGroup group in groups)
                if (visit(group) || (group.IsExpanded && (VisitRows(group.Rows, visit) || VisitGroups(group.Children, visit))))
                    return true;
            return false;
        }

        /// <summary>
        /// The painted height: collapsed details add their indicator strip, expanded ones their
        /// full height.
        /// </summary>
        private static int GetHeight(TreeListRow row)
        {
            TreeListRowDetails details = row.RowDetails;
            if (details == null) return row.Height;
            return row.Height + (details.IsExpanded ? details.Height : row.DetailsExpansionBounds.Height - 1);
        }
    }
}
