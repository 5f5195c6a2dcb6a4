/*
 * Holds a row's cells in column order and ties every cell that is inserted or replaced through it
 * to the owning row and, once that row belongs to a view, to the view's column at the same
 * position. Cells can be reached by position or by the name of their column.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace SYSALIN.Controls.Grid.Data
{
    public class TreeListCellCollection : CollectionBase
    {
        /// <summary>
        /// The row that each inserted or replaced cell is attached to, fixed by the constructor.
        /// </summary>
        TreeListRow parentRow = null;

        public TreeListCell this[int index]
        {
            get
            {
                // An index outside 0..Count-1 yields null instead of throwing, so callers must
                // check the result.
                if (index < 0 || index >= List.Count)
                {
                    return null;
                }
                return (TreeListCell)this.List[index];
            }
            set
            {
                // A write to an index outside the list is dropped without notice.
                if (index < 0 || index >= List.Count)
                {
                    return;
                }
                this.List[index] = value;
            }
        }

        public TreeListCell this[string columnName]
        {
            get
            {
                // Linear scan in list order, so the first cell whose column Name equals columnName
                // wins; == on strings is ordinal and case-sensitive, and null is returned when no
                // cell matches.
                foreach (TreeListCell cell in List)
                {
                    if (cell.ParentColumn.Name == columnName)
                    {
                        return cell;
                    }
                }
                return null;
            }
            set
            {
                // i counts the cells passed before the match, so after the break it holds the
                // match's position; when nothing matches, the write is skipped.
                int i = 0;
                bool exist = false;
                foreach (TreeListCell cell in List)
                {
                    if (cell.ParentColumn.Name == columnName)
                    {
                        exist = true;
                        break;
                    }
                    i++;
                }
                if (!exist)
                {
                    return;
                }
                List[i] = value;
            }
        }

        public TreeListCellCollection(TreeListRow parentRow)
        {
            this.parentRow = parentRow;
        }

        public int Add(TreeListCell cell)
        {
            // Appending at Count goes through Insert so that OnInsertComplete runs; the returned
            // value is the new cell's position.
            int index = Count;
            this.Insert(index, cell);
            return index;

        }

        public void Insert(int index, TreeListCell cell)
        {
            this.List.Insert(index, cell);
        }

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            TreeListCell cell = value as TreeListCell;
            cell.ParentRow = parentRow;
            if (parentRow.TreeListView == null)
            {
                return;
            }
            // The column is picked by position and replaces any column the cell already had, so
            // the third cell added gets Columns[2]. When the row has no view yet, ParentColumn is
            // left untouched.
            cell.ParentColumn = parentRow.TreeListView.Columns[index];
        }

        /// <summary>
        /// A cell set in place of another, through either indexer, is tied to the row and column
        /// as an inserted cell is.
        /// </summary>
        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            base.OnSetComplete(index, oldValue, newValue);
            OnInsertComplete(index, newValue);
        }
    }
}
