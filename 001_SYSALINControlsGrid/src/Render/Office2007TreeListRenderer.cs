using System;
using System.Collections.Generic;
using System.Drawing;
using SYSALIN.Controls.Grid.Data;
using SYSALIN.Controls.Grid.ScrollBar;
using SYSALIN.Controls.Grid.Summary;

namespace SYSALIN.Controls.Grid.Render
{
    // SKELETON: to be written (issue 4).
    public class Office2007TreeListRenderer : ITreeListRenderer
    {
        public Color BackColorGroupBox { get; set; }
        public Color ColorMoveIndicator { get; set; }
        public Color ColorResizeIndicator { get; set; }
        public bool UseSelectionBackColor { get; set; }
        public virtual void Initialize(TreeListView treeListView) { }
        public virtual ScrollBarExRenderer GetScrollBarRenderer() { return new ScrollBarExRenderer(); }
        public virtual void PaintBorder(Graphics g, Rectangle bounds) { }
        public virtual void PaintBusyWaitIndicator(Graphics g) { }
        public virtual void PaintScrollBarGap(Graphics g, Rectangle bounds) { }
        public virtual void PaintColumnHeaderBackGround(Graphics g, Rectangle bounds) { }
        public virtual void PaintColumnHeader(Graphics g, TreeListColumn column, Rectangle bounds, bool pressed) { }
        public virtual void PaintColumnMoveInidcator(Graphics g, bool before, TreeListColumn column) { }
        public virtual void PaintColumnSortIndicator(Graphics g, TreeListColumn column, Rectangle bounds) { }
        public virtual void PaintColumnFilterIndicator(Graphics g, TreeListColumn column, Rectangle bounds) { }
        public virtual void PaintColumnResizeIndicator(Graphics g, int x, int top, int bottom) { }
        public virtual void PaintMovingColumn(Graphics g, TreeListColumn column, Rectangle bounds) { }
        public virtual void PaintRowResizeIndicator(Graphics g, int y, int left, int right) { }
        public virtual void PaintRowColumnHeaderBackGround(Graphics g, Rectangle bounds) { }
        public virtual void PaintRowColumnHeader(Graphics g, Rectangle bounds) { }
        public virtual void PaintRowHeadersBackground(Graphics g, TreeListRow row, Rectangle bounds) { }
        public virtual void PaintRowHeader(Graphics g, TreeListRow row, Rectangle bounds) { }
        public virtual void PaintRowDetailsExpansionIndicator(Graphics g, TreeListRow row, bool hovered) { }
        public virtual void PaintExpansionIndicator(Graphics g, Rectangle expansionBounds, Rectangle columnBounds, bool isExpanded, bool hasChildren) { }
        public virtual void PaintFilterRowLine(Graphics g, Rectangle bounds) { }
        public virtual void PaintFocusRectangle(Graphics g, Rectangle bounds) { }
        public virtual void PaintSelectedElement(Graphics g, TreeListElement element, Rectangle bounds, Color selectionBackColor) { }
        public virtual void PaintHoveredRow(Graphics g, TreeListRow row, Rectangle bounds, Color hoverBackColor) { }
        public virtual void PaintGroupBox(Graphics g, Rectangle bounds, Font font, string text, bool hasGroupingColumns) { }
        public virtual void PaintGroup(Graphics g, TreeListGroup group, Rectangle bounds) { }
        public virtual void PaintGroupExpansionIndicator(Graphics g, TreeListGroup group, Rectangle bounds, bool isExpanded) { }
        public virtual void PaintSummaryRow(Graphics g, Rectangle bounds) { }
        public virtual void PaintSummaryRowColumn(Graphics g, TreeListColumn column, List<SummarizerBase> summarizers, Rectangle bounds) { }
    }
}
