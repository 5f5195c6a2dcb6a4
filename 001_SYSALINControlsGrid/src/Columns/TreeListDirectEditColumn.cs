/*
 * Supplies a DirectEditCell for the filter row only; regular cells come from the base column.
 */
namespace SYSALIN.Controls.Grid.Columns
{
    using Data;
    using Cells;

    public class TreeListDirectEditColumn : TreeListColumn
    {
        public override TreeListCell CreateFilterRowCell()
        {
            return new DirectEditCell();
        }
    }
}
