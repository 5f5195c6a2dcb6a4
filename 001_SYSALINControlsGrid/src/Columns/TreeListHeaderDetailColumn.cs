/*
 * Creates HeaderDetailCell cells for string data and stores separate colors, fonts and offsets for
 * a header part and a detail part. The column itself never reads these values.
 */
namespace SYSALIN.Controls.Grid.Columns
{
    using System;
    using System.Drawing;
    using Data;
    using Cells;

    public class TreeListHeaderDetailColumn : TreeListColumn
    {
        /// <summary>
        /// The header defaults to a dark gray (66, 66, 66) and the detail to Color.Gray (128, 128,
        /// 128), so by default the two parts differ in shade.
        /// </summary>
        private Color foreColorHeader = Color.FromArgb(66, 66, 66);
        private Color foreColorDetail = Color.Gray;
        /// <summary>
        /// Both fonts stay null until they are assigned; nothing here falls back to another font.
        /// </summary>
        private Font fontHeader;
        private Font fontDetail;
        /// <summary>
        /// The default offsets differ only in X: 3 for the header and 4 for the detail.
        /// </summary>
        private Point offSetHeader = new Point(3,3);
        private Point offSetDetail = new Point(4,3);

        public Color ForeColorHeader
        {
            get { return foreColorHeader; }
            set { foreColorHeader = value; }
        }

        public Color ForeColorDetail
        {
            get { return foreColorDetail; }
            set { foreColorDetail = value; }
        }

        public Point OffSetHeader
        {
            get { return offSetHeader; }
            set { offSetHeader = value; }
        }

        public Point OffSetDetail
        {
            get { return offSetDetail; }
            set { offSetDetail = value; }
        }

        public Font FontHeader
        {
            get { return fontHeader; }
            set { fontHeader = value; }
        }

        public Font FontDetail
        {
            get { return fontDetail; }
            set { fontDetail = value; }
        }

        public override Type DataType
        {
            get { return typeof(string); }
        }
    
        public override TreeListCell CreateTreeListCell()
        {
            return new HeaderDetailCell();
        }
    }
}
