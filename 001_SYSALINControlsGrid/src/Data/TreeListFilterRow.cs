/*
 * A row holding the grid's filter cells, each created by its column and added when that column is
 * inserted into the view's columns.
 */
namespace SYSALIN.Controls.Grid.Data
{
    public class TreeListFilterRow : TreeListRow
    {        
        #region Constructor

        public TreeListFilterRow(TreeListView treeList)
            :base(treeList)
        {
            
        }
        #endregion

        #region Methods

        public void AddCellForColumn(TreeListColumn column)
        {
            this.Cells.Add(column.CreateFilterRowCell());
        }

        #endregion
    }
}
