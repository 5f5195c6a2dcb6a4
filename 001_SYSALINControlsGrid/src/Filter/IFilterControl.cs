using SYSALIN.Controls.Grid.Data;

namespace SYSALIN.Controls.Grid.Filter
{
    /// <summary>
    /// The control shown in a column's filter popup.
    /// </summary>
    public interface IFilterControl
    {
        void Initialize(TreeListView treeList, TreeListColumn column);
    }
}
