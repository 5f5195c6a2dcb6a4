namespace SYSALIN.Controls.Grid.Columns
{
    using System;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using Events;
    using Cells;
    using Data;
    using Buttons;

    /// <summary>
    /// TreeListHyperLinkColumn.
    /// </summary>
    public class TreeListHyperlinkColumn : TreeListColumn
    {
        EnLinkUnderline linkUnderline = EnLinkUnderline.OnHover;
        Color colorLink = Color.Blue;
        /// <summary>
        /// Hover color defaults to the same blue as the link, so by default hover shows only
        /// through the underline, since LinkUnderline starts at OnHover.
        /// </summary>
        Color colorLinkHover = Color.Blue;

        public override Type DataType
        {
            get { return typeof(string); } 
        }

        /// <summary>
        /// Gets or sets when the Link will be underlined.
        /// </summary>
        public EnLinkUnderline LinkUnderline
        {
            get { return linkUnderline; }
            set { linkUnderline = value; }
        }

        /// <summary>
        /// Gets or sets the link color.
        /// </summary>
        public Color LinkColor
        {
            get { return colorLink; }
            set { colorLink = value; }
        }

        /// <summary>
        /// Gets or sets the link color when hover.
        /// </summary>
        public Color LinkColorHover
        {
            get { return colorLinkHover; }
            set { colorLinkHover = value; }
        }

        #region [ TreeListHyperlinkColumn Events ]

        public event EventHandler<CellEventArgs> CellClick;

        /// <summary>
        /// Does nothing when no handler is subscribed; the column is the sender and the clicked
        /// cell travels in the event arguments.
        /// </summary>
        public void OnCellClick(TreeListCell cell)
        {
            if (CellClick == null) return;
            CellClick(this, new CellEventArgs(cell));
        }

        #endregion

        public override TreeListCell CreateTreeListCell()
        {
            return new HyperlinkCell();
        }
    }
}
