/*
 * Declares Int32 as the column's data type and creates a ProgressBarCell for each row.
 */
namespace SYSALIN.Controls.Grid.Columns
{
    using System;
    using Cells;
    using Data;

    public class TreeListProgressBarColumn : TreeListColumn
    {
        public override Type DataType
        {
            get { return typeof(Int32); }
        }

        public override TreeListCell CreateTreeListCell()
        {
            return new ProgressBarCell();
        }
    }
}
