/*
 * Creates DateTimeCell cells for DateTime data and passes FormatString on to them when one has
 * been set.
 */
namespace SYSALIN.Controls.Grid.Columns
{
    using System;
    using Cells;
    using Data;

    public class TreeListDateTimeColumn : TreeListColumn
    {
        string formatString = "";

        public override Type DataType
        {
            get { return typeof(DateTime); }
        }

        public string FormatString
        {
            get { return formatString; }
            set { formatString = value; }
        }

        public override TreeListCell CreateTreeListCell()
        {
            // A null or empty format leaves the cell's own FormatString untouched, so an unset
            // column never overrides the cell's default.
            if (string.IsNullOrEmpty(formatString))
                return new DateTimeCell();
            else
                return new DateTimeCell() { FormatString = formatString };
        }
    }
}
