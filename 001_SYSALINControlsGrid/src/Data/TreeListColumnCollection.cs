using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using SYSALIN.Controls.Grid.Events;


namespace SYSALIN.Controls.Grid.Data
{
    [ListBindable(false)]
    public class TreeListColumnCollection : CollectionBase
    {
        #region Fields

        private TreeListView treeListView;
        private TreeListColumn[] columns;
        private TreeListColumn[] sortedColumns;      

        #endregion

        #region Properties

        /// <summary>
        /// Columns ordered by VisibleIndex, which is the display order, while Index is the
        /// insertion position. Painting and hit testing iterate this array.
        /// </summary>
        internal TreeListColumn[] SortedColumns
        {
            get { return sortedColumns; }
        }

        #endregion

        #region Indexer

        public TreeListColumn this[int index]
        {
            get { return (TreeListColumn)List[index]; }
        }

        #endregion

        #region Constructor

        public TreeListColumnCollection(TreeListView treeListView)
        {
            this.treeListView = treeListView;
            this.columns = new TreeListColumn[0];
            this.sortedColumns = new TreeListColumn[0];
        }

        #endregion

        #region Methods

        private void FlushSortedColumns()
        {
            sortedColumns = null;
        }

        public TreeListColumn GetColumnByXCoord(int x)
        {
            foreach (TreeListColumn col in SortedColumns)
            {
                if (col.Visible && !col.Grouped)
                {
                    // Both edges are inclusive, so a point exactly on a shared border matches the
                    // left column first.
                    if (x >= col.Bounds.X && x <= col.Bounds.X + col.Bounds.Width)
                        return col;
                }
            }
            return null;
        }
        
        public int GetColumnCount()
        {
            return sortedColumns.Length;
        }

        public int GetVisibleColumnsWidth()
        {            
            int width = 0;

            foreach (TreeListColumn col in columns)
            {
                if (col.Visible)
                {
                    width += col.Width;
                }
            }

            return width;
        }

        public TreeListColumn GetFirstColumn()
        {
            return sortedColumns[0];
        }

        internal void ResetHover()
        {
            foreach (TreeListColumn column in this.columns)
            {
                column.ResetHover();
            }
            this.treeListView.Refresh();
        }

        private int GetColumnSortedIndex(TreeListColumn column)
        {
            for (int index = 0; index < this.sortedColumns.Length; index++)
            {
                if (column.Index == this.sortedColumns[index].Index)
                    return index;
            }
            return -1;
        }

        public int Add(TreeListColumn column)
        {
            // Insert first takes the column out of the collection it is in, so a column already in
            // this one is appended after the others that stay.
            int index = List.Contains(column) ? this.Count - 1 : this.Count;

            Insert(index, column);

            return index;
        }


        private void Insert(int index, TreeListColumn column)
        {
            if (column == null)
            {
                throw new ArgumentNullException("insert column");
            }

            // A column that is already attached to a view is first removed from that view's
            // collection, which may be this one or another view's. The removal is skipped when
            // the column is not in that collection.
            if (column.TreeListView != null)
            {
                column.TreeListView.Columns.Remove(column);
            }

            List.Insert(index, column);

            if (column.TreeListView == null)
            {
                return;
            }

            // Add cell in filterrow for current column
            column.TreeListView.FilterRow.AddCellForColumn(column);
        }
		
        public TreeListColumn[] ToArray()
        {
            TreeListColumn[] array = new TreeListColumn[Count];
            CopyTo(array, 0);
            return array;
        }

        public new void CopyTo(TreeListColumn[] array, int index)
        {
            List.CopyTo(array, index);
        }

        protected override void OnClearComplete()
        {
            base.OnClearComplete();

            // Clearing columns also clears the filter row's cells, which are made one per column.
            treeListView.FilterRow.Cells.Clear();

            if (columns.Length <= 0)
            {
                return;
            }

            System.Array.Clear(columns, 0, columns.Length);
            System.Array.Clear(sortedColumns, 0, sortedColumns.Length);
            columns = new TreeListColumn[0];
            sortedColumns = new TreeListColumn[0];
        }

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            TreeListColumn item = (TreeListColumn)value;
            item.TreeListView = treeListView;

            // A VisibleIndex of 0 is taken as unset and replaced by the insert position. Because
            // of that, a column explicitly meant to be first gets moved, unless it is also
            // inserted at index 0.
            if (item.VisibleIndex == 0)
            {
                item.VisibleIndex = index;
            }

            UpdateColumnCache();
        }

        /// <summary>
        /// Rebuilds both caches. Every column's Index is renumbered to its list position, and
        /// sortedColumns is then ordered by VisibleIndex using the array of keys captured before
        /// renumbering. Array.Sort is not stable, so columns that share a VisibleIndex can come out
        /// in any order.
        /// </summary>
        public void UpdateColumnCache()
        {          
            int[] visibleIndices = new int[Count];
            int j;
            for (j = 0; j < Count; j++)
            {
                visibleIndices[j] = this[j].VisibleIndex;
            }
            
            TreeListColumn[] columns = ToArray();

            this.sortedColumns = new TreeListColumn[Count];

            for (int colIndex = 0; colIndex < columns.Length; colIndex++)
            {
                columns[colIndex].Index = colIndex;
                this.sortedColumns[colIndex] = columns[colIndex];
            }

            System.Array.Sort(visibleIndices, this.sortedColumns);
            this.columns = ToArray();
            
            // Invalidate in case the treelistview is not null (delayed setting of treelist reference)
            if (this.treeListView == null)
                return;
            this.treeListView.Invalidate();
        }

        public void Remove(TreeListColumn column)
        {
            if (!List.Contains(column))
            {
                return;
            }

            List.Remove(column);
        }

        /// <summary>
        /// Also reached through the inherited RemoveAt. The filter row's cell for the column,
        /// added with it in Insert, goes with it, and the caches are rebuilt.
        /// </summary>
        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            treeListView.FilterRow.Cells.RemoveAt(index);
            UpdateColumnCache();
        }

        #endregion
    }
}
