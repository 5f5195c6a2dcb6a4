/*
 * Creates HyperlinkContainerCell cells and exposes LinkClick, which OnLinkClick raises with the
 * clicked HyperlinkDescription. DataType is not overridden, so the base column's type applies.
 */
namespace SYSALIN.Controls.Grid.Columns
{
    using System;
    using System.Windows.Forms;
    using Data;
    using Cells;
    using Render;
    using Events;
    using Buttons;

    public class TreeListHyperlinkContainerColumn : TreeListColumn
    {
        #region [ Events ]

        public event EventHandler<HyperlinkEventArgs> LinkClick;

        public void OnLinkClick(HyperlinkDescription link)
        {
            // With no subscribers the call does nothing.
            if (LinkClick == null) return;
            LinkClick(this, new HyperlinkEventArgs(link));
        }

        #endregion

        public override TreeListCell CreateTreeListCell()
        {
            return new HyperlinkContainerCell();
        }
    }
}
