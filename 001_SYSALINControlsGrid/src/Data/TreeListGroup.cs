/*
 * One node of the grouping tree: it stores the value shared by a grouping column's rows, those
 * rows, its child groups, and its level, indent and expansion state. The Rows and Children
 * collections are created on first read and are tied to whatever view the group has at that
 * moment. AddRow puts a row into both the view's main row collection and the group's own rows.
 */
using System.Collections.Generic;

namespace SYSALIN.Controls.Grid.Data
{
    public class TreeListGroup : TreeListElement
    {

        TreeListView treeListView = null;
        TreeListRowCollection rows = null;
        TreeListColumn column = null;
        TreeListGroup parentGroup = null;
        /// <summary>
        /// Top-level groups start at level 0; the level and indent are set internally when groups
        /// are nested.
        /// </summary>
        int level = 0;
        int indent;
        bool isExpanded;
        TreeListGroupCollection children = null;
        object value;

        public override TreeListView TreeListView
        {
            get
            {
                return treeListView;
            }
            set
            {
                treeListView = value;
            }
        }

        public TreeListColumn Column
        {
            get { return column; }
            internal set { column = value; }
        }

        public int Level
        {
            get { return level; }
            internal set { level = value; }
        }

        /// <summary>
        /// Counts only this group's own rows, and reading it creates the row collection if needed.
        /// </summary>
        public int Count
        { get { return Rows.Count; } }

        public TreeListRowCollection Rows
        {
            get
            {
                // Created with the view the group has at the first read.
                if (rows == null)
                {
                    rows = new TreeListRowCollection(this.TreeListView);
                }
                return rows;
            }
            internal set { rows = value; }
        }

        public int Indent
        {
            get { return indent; }
            internal set
            {
                indent = value;
            }
        }

        public bool IsExpanded
        {
            get
            {
                return isExpanded;
            }
            set
            {
                if (isExpanded == value)
                {
                    return;
                }
                isExpanded = value;
                // Repaints on every change, so the group must already have a view.
                this.TreeListView.Invalidate();
            }
        }

        public TreeListGroupCollection Children
        {
            get
            {
                if (children == null)
                {
                    // Passes this group as the parent of its children; that constructor also
                    // reassigns this group's view to the one passed, which here is the same view.
                    children = new TreeListGroupCollection(this, this.TreeListView);
                }
                return children;
            }
            set
            {
                children = value;
            }
        }

        public TreeListGroup ParentGroup
        {
            get
            {
                return parentGroup;
            }
            internal set
            {
                parentGroup = value;
            }
        }

        public object Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public TreeListGroup(TreeListView treeListView)
        {
            this.treeListView = treeListView;
            isExpanded = true;
        }

        public void AddRow(TreeListRow row)
        {
            // The row is added to the view's rows first and then to this group's rows, so it
            // appears in both.
            this.TreeListView.Rows.Add(row);
            this.Rows.Add(row);
        }

        public TreeListRow[] RowsArray
        {
            // Write-only property: assignment appends the array to the existing rows instead of
            // replacing them.
            set
            {
                this.Rows.AddRange(value);
            }
        }
    }
}
