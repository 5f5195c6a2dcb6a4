/*
 * An ordered list of rows at one level of the tree, either the view's top level or one row's
 * children. Every insertion goes through InsertInternal and the CollectionBase hooks. These give
 * the row its view, parent and indent, and add its height to the view's rowsHeight when it is
 * shown; clearing and removal subtract those heights in the same way. Adding and removing raise
 * the view's cancellable before-events, and Remove and RemoveAt refuse to work while the view is
 * bound to a data source. ApplySort reorders the inner list in place without going through those
 * hooks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using SYSALIN.Controls.Grid.Events;


namespace SYSALIN.Controls.Grid.Data
{
    public class TreeListRowCollection : CollectionBase
    {
        #region Fields

        private TreeListRow parentRow;
        private TreeListView treeListView;
        
        #endregion

        /// <summary>
        /// Scans the inner list and stops at the first visible row; false for an empty collection.
        /// </summary>
        public bool HasVisibleRows
        {
            get
            {
                foreach (TreeListRow row in this.InnerList)
                {
                    if (row.Visible)
                        return true;
                }
                return false;
            }
        }

        #region Indexer

        /// <summary>
        /// Gets the row at the specified index 
        /// </summary>
        public TreeListRow this[int index]
        {
            get
            {
                // Out-of-range indices return null rather than throwing.
                if (index < 0 || index >= List.Count)
                    return null;

                return (TreeListRow)List[index];
            }
        }

        #endregion

        #region Constructor

       
        public TreeListRowCollection(TreeListView treeListView)
        {
            this.treeListView = treeListView;
        }

        public TreeListRowCollection(TreeListRow parentRow, TreeListView treeListView)
            : this(treeListView)
        {
            this.parentRow = parentRow;
            // Gives the parent row this collection's view, which through its setter can reset the
            // parent's height to the view's RowHeight.
            this.parentRow.TreeListView = this.treeListView;
        }

        #endregion

        #region Methods

        public int Add(TreeListRow row)
        {
            RowCancelEventArgs args = new RowCancelEventArgs(row);
            // The view must be set here, since its before-add event is raised first; a cancelled
            // add returns -1 and inserts nothing.
            treeListView.OnBeforeRowAdd(args);
            if (args.Cancel)
                return -1;   

            int index = this.Count;
            Insert(index, row);
          
            return index;
        }

        /// <summary>
        /// Adds a range of rows to the collection
        /// </summary>
        public void AddRange(TreeListRow[] rows)
        {
            // Each row goes through Add, so each can be cancelled on its own, and the view is
            // refreshed once after the loop.
            foreach (TreeListRow row in rows)
            {
                Add(row);
            }

            if (treeListView == null)
                return;
            treeListView.Refresh();
        }
        public void Insert(int index, TreeListRow row)
        {
            InsertInternal(index, row);
        }

        internal void InsertInternal(int index, TreeListRow row)
        {
            // The view is assigned before the range check, so a row given an index below 0 or past
            // Count gets the view but is silently not inserted.
            row.TreeListView = this.treeListView;

            if (index < 0 || index > List.Count)
                return;
            List.Insert(index, row);
        }

        protected override void OnInsert(int index, object value)
        {
            base.OnInsert(index, value);
            TreeListRow row = (TreeListRow)value;            
            if (row.Visible)
            {
                if (parentRow != null)
                {
                    // Indent grows by the view's ChildRowIndent per level: with 16, a child of a
                    // top-level row (indent 0) gets 16 and its own child 32. Hidden rows are not
                    // given an indent here.
                    row.Indent = parentRow.Indent + this.treeListView.ChildRowIndent;
                    // Now we have to add to rows height,
                    // if parentrow is expanded and visible

                    if (parentRow.IsExpanded && parentRow.Visible)
                        this.treeListView.rowsHeight += row.Height;
                }
                else
                {
                    this.treeListView.rowsHeight += row.Height;
                }
            }

            // The inserted flag and parent link are set for hidden rows as well; at the top level
            // parentRow is null.
            row.inserted = true;
            row.ParentRow = parentRow;          
        }       

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            // Set tableview and sortcolumn if applicable
            if (treeListView != null && treeListView.AutoSortWhenRowsAdded)
            {
                // Assigns the current sort column to itself so the view's SortColumn setter runs
                // again after each insert.
                treeListView.SortColumn = treeListView.SortColumn;
            }     
        }

        protected override void OnClear()
        {
            foreach (TreeListRow row in this.InnerList)
            {
                if (row.Visible)
                {
                    // Heights are subtracted before the base clear, while the rows can still be
                    // enumerated, as OnInsert added them: only under an expanded, visible parent.
                    // The children of an expanded row leave the view with it, so theirs go too.
                    if (parentRow == null || parentRow.IsExpanded && parentRow.Visible)
                    {
                        treeListView.rowsHeight -= row.Height;
                        if (row.IsExpanded && row.HasChildren)
                            row.Children.OnClear();
                    }
                    row.IsSelected = false;
                }
            }

            // CollectionBase.OnClear is an empty hook, so when it is called directly on a row's
            // children, as above, those rows stay in the list.
            base.OnClear();

            if (treeListView == null)
                return;

            treeListView.Invalidate();
        }

        /// <summary>
        /// Sorts only this level, not the children, by the value of the cell named after the sort
        /// column, using the default comparer, so the values in that column must be comparable with
        /// one another. OrderBy keeps equal rows in their order. The inner list is refilled
        /// directly, so no insert or remove hooks run and rowsHeight is unchanged.
        /// </summary>
        public void ApplySort()
        {
            List<object> sortList = null;
            if (InnerList != null && treeListView != null && treeListView.SortColumn != null && InnerList.Count > 0)
            {                
                if (treeListView.SortColumn.SortDirection == System.Windows.Forms.SortOrder.Ascending)
                {
                    sortList = InnerList.ToArray().OrderBy(r => ((TreeListRow)r).Cells[treeListView.SortColumn.Name].Value).ToList();
                }
                else
                {
                    sortList = InnerList.ToArray().OrderByDescending(r => ((TreeListRow)r).Cells[treeListView.SortColumn.Name].Value).ToList();
                }

                if (sortList != null && sortList.Count > 0)
                {
                    InnerList.Clear();
                    foreach (object row in sortList)
                    {
                        InnerList.Add(row);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the row from the collection
        /// </summary>
        public void Remove(TreeListRow row)
        {
            if (row == null)
                throw new ArgumentException("The row shall not be null");

            // Bound rows come from the data source, so removal here throws while DataSource is
            // set; a cancelled before-remove event leaves the row in place.
            if (treeListView.DataSource != null)
                throw new InvalidOperationException("Unable to remove the row in bound mode. Remove the row from datasource instead.");

            RowCancelEventArgs args = new RowCancelEventArgs(row);
            treeListView.OnBeforeRowRemove(args);
            if (args.Cancel)
                return;

            List.Remove(row);
        }

        /// <summary>
        /// Removes the row at the specified index 
        /// </summary>
        public void RemoveAt(int index)
        {
            if (treeListView.DataSource != null)
                throw new InvalidOperationException("Unable to remove the row in bound mode. Remove the row from datasource instead.");

            // The row is read first so that the before-remove event can carry it.
            TreeListRow row = List[index] as TreeListRow;
            if (row == null)
                throw new ArgumentException("No row available at this index");

            RowCancelEventArgs args = new RowCancelEventArgs(row);
            treeListView.OnBeforeRowRemove(args);
            if (args.Cancel)
                return;

            List.RemoveAt(index);
        }

        #region Events

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            TreeListRow row = (TreeListRow)value;
            // Runs after both Remove and RemoveAt, since both remove through List.
            row.IsSelected = false;

            // The height is subtracted as OnInsert added it: only under an expanded, visible
            // parent. The children of an expanded row leave the view with it, so their heights go
            // too and they are deselected; the row keeps them.
            if (row.Visible && (parentRow == null || parentRow.IsExpanded && parentRow.Visible))
            {
                treeListView.rowsHeight -= row.Height;
                if (row.IsExpanded && row.HasChildren)
                    row.Children.OnClear();
            }

            row.IsSelected = false;
        }

        #endregion

        private bool IsCellValueNull(object value)
        {
            return value == null || value is DBNull;
        }

        #endregion
    }
}
