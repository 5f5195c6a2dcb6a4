/*
 * Maps a column to CheckState data, creating a CheckBoxCell for each row and a tri-state
 * CheckBoxCell for the filter row.
 */
namespace SYSALIN.Controls.Grid.Columns
{
    using System;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using Cells;
    using Data;

    public class TreeListCheckBoxColumn : TreeListColumn
    {
        public override Type DataType
        {
            get { return typeof(CheckState); }
        }

        public override TreeListCell CreateTreeListCell()
        {
            return new CheckBoxCell();
        }

        public override TreeListCell CreateFilterRowCell()
        {
            // Starting at Indeterminate leaves the filter cell neither Checked nor Unchecked until
            // the user picks a state.
            return new CheckBoxCell()
            {
                TriState = true,
                Value = CheckState.Indeterminate
            };
        }
    }
}
