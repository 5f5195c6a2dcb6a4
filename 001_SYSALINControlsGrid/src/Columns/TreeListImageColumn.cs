/*
 * Declares Image as the column's data type and creates an ImageCell for each row.
 */
namespace SYSALIN.Controls.Grid.Columns
{
    using System;
    using System.Drawing;
    using Cells;
    using Data;

    public class TreeListImageColumn : TreeListColumn
    {
        public override Type DataType
        {
            get { return typeof(Image); }
        }

        public override TreeListCell CreateTreeListCell()
        {
            return new ImageCell();
        }
    }
}
