/*
 * Holds the result of a hit test on the grid: the element that was hit, its kind, and its row and
 * column index. The setters are internal, so only code in the library fills it in. ToString lists
 * the four values on separate lines and calls Element.ToString, so Element must be set first.
 */
using System;

namespace SYSALIN.Controls.Grid.Data
{  
    public class HitTestData
    {
        #region Fields

        private int colIndex;
        private int rowIndex;
        private TreeListElementType elementType;
        private TreeListElement element;

        #endregion

        #region Properties

        public TreeListElement Element
        {
            get { return element; }
            internal set { element = value; }
        }
        
        public TreeListElementType ElementType
        {
            get { return elementType; }
            internal set { elementType = value; }
        }
        
        public int RowIndex
        {
            get { return rowIndex; }
            internal set { rowIndex = value; }
        }

        public int ColIndex
        {
            get { return colIndex; }
            internal set { colIndex = value; }
        }


        #endregion

        #region Methods

        #endregion

        #region Events

        public override string ToString()
        {
            string newLine = Environment.NewLine;
            string format = "ElementType: {0}" + newLine +
                           "Element: {1}" + newLine +
                           "RowIndex: {2}" + newLine +
                           "ColIndex: {3}";

            return string.Format(format, ElementType.ToString(), Element.ToString(), RowIndex, ColIndex);
        }


        #endregion
    }
}
