using System.Windows.Forms;
using SYSALIN.Controls.Grid.Cells;
using SYSALIN.Controls.Grid.Data;

namespace SYSALIN.Controls.Grid.Filter 
{
    /// <summary>
    /// A simple, <see cref="CheckBoxCell"/>-specific filter.
    /// </summary>
    public class CheckBoxColumnFilter : ColumnFilter
    {
        /// <summary>
        /// Creates a new instance of <see cref="ColumnFilter"/> that is associated with the specified <see cref="TreeListView"/>.
        /// </summary>
        /// <param name="treeList">The <see cref="TreeListView"/> that is supposed to use this filter.</param>
        public CheckBoxColumnFilter( TreeListView treeList )
            : base( treeList )
        {
        }

        /// <summary>
        /// Evaluates whether the specified <see cref="CheckBoxCell"/> is completely checked, partially checked or not checked at all and compares this to the value set in the filter's <see cref="ColumnFilter.Value"/> property.
        /// </summary>
        /// <param name="cell">The cell that is supposed to be evaluated.</param>
        /// <returns>Returns true if the specified cell is as checked as the filter requires, and false otherwise.</returns>
        public override bool Evaluate( TreeListCell cell )
        {
            // Throws if the cell is not a CheckBoxCell or the filter value is not a CheckState.
            var checkedState = (CheckState) (cell as CheckBoxCell).Value;
            var filterState = (CheckState) Value;

            // An Indeterminate filter value means no restriction: every row passes.
            if (filterState == CheckState.Indeterminate)
                return true;

            return checkedState == filterState;
        }
    }
}
