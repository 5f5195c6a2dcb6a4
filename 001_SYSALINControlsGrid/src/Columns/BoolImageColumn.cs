using System;
using System.Drawing;

using SYSALIN.Controls.Grid.Data;
using SYSALIN.Controls.Grid.Cells;

namespace SYSALIN.Controls.Grid.Columns
{
    /// <summary>
    /// A column that contains a True/False image in each cell.
    /// For use with a tree list view.
    /// </summary>
    public class BoolImageColumn : TreeListColumn
    {
        #region Constructor
        /// <summary>
        /// Default constructor
        /// </summary>
        public BoolImageColumn()
            : base()
        {
            // Centres both the cells and the header, so the image sits in the middle of the
            // column.
            AlignCellHorizontal = StringAlignment.Center;
            AlignHeaderHorizontal = StringAlignment.Center;
        }

        #endregion
        #region Properties
        /// <summary>
        /// Gets the type of the column.
        /// </summary>
        public override Type DataType
        {
            // The column reports Image as its type even though each cell holds a yes/no value
            // shown as an image.
            get { return typeof(Image); }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Creates a cell for this column.
        /// </summary>
        /// <returns>Returns a new <see cref="BoolImageCell"/> object.</returns>
        public override TreeListCell CreateTreeListCell()
        {
            return new BoolImageCell();
        }
        #endregion
    }
}
