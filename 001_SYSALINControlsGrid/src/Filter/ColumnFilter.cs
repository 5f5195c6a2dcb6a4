using System;
using SYSALIN.Controls.Grid.Data;
using System.Windows.Forms;

namespace SYSALIN.Controls.Grid.Filter
{
    /// <summary>
    /// A filter that can be applied to cells of a dedicated column.
    /// A filter is used to hide/display rows depending on their content (e.g. hide all rows that do not contain 'xyz').
    /// </summary>
    public class ColumnFilter : FilterBase
    {
        //--- field(s) ---
        private bool hasUI = true;

        /// <summary>
        /// Specifies whether a small button is displayed on the header-cell of a <see cref="TreeListColumn"/> in order to call the <see cref="FilterUIAdapter"/> dialog.
        /// </summary>
        public bool HasUI
        {
            get { return hasUI; }
            set { hasUI = value; }
        }

        /// <summary>
        /// The <see cref="IFilterControl"/> which is displayed on a <see cref="FilterUIAdapter"/> dialog if the <see cref="HasUI"/>-property is set to true.
        /// </summary>
        public virtual Type ControlType
        {
            get { return typeof( TextFilterControl ); }
        }

        /// <summary>
        /// Creates a new instance of <see cref="ColumnFilter"/> that is associated with the specified <see cref="TreeListView"/>.
        /// </summary>
        /// <param name="treeList">The <see cref="TreeListView"/> that is supposed to use this filter.</param>
        public ColumnFilter( TreeListView treeList ) : base( treeList )
        {
        }

        /// <summary>
        /// Applies the filter to the specified column and rows (hide all cells which do not match the filter).
        /// </summary>
        /// <param name="rows">The rows whose cells are supposed to be filtered.</param>
        public virtual void Apply( TreeListRowCollection rows, TreeListColumn column )
        {
            // Rows already hidden by earlier filters stay hidden; this pass can only hide more, so
            // several column filters combine as AND.
            foreach (TreeListRow row in rows)
            {
                // Links and selection index are cleared on every row, hidden or not.
                row.PreviousRow = null;
                row.NextRow = null;

                row.SelectionIndex = 0;

                if (row.Visible == false)
                    continue;

                // In pure trace mode rows stay visible and matches are only highlighted.
                if (FilterMode == EnFiltermode.Trace)
                    continue;

                if (Evaluate( row.GetCell( column ) ) == false)
                    row.Visible = false;
            }
        }
    }
}
