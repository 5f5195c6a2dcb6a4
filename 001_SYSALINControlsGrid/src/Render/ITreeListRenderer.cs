/*
 * Declares the full set of drawing calls a TreeListView renderer supplies, grouped as the frame,
 * column headers, row headers and resizing, focus and selection, grouping and the summary row.
 * Each paint call gets the Graphics to draw on and, for most parts, the bounds to fill.
 */
using System.Collections.Generic;
using System.Drawing;
using SYSALIN.Controls.Grid.Data;
using SYSALIN.Controls.Grid.ScrollBar;
using SYSALIN.Controls.Grid.Summary;

namespace SYSALIN.Controls.Grid.Render
{
    /// <summary>
    /// Draws every part of a TreeListView.
    /// </summary>
    public interface ITreeListRenderer
    {
        void Initialize(TreeListView treeListView);
        /// <summary>
        /// Returned to the grid's scroll bars; MetroTreeListRenderer always hands back the same
        /// instance, so its later scheme changes reach them.
        /// </summary>
        ScrollBarExRenderer GetScrollBarRenderer();

        void PaintBorder(Graphics g, Rectangle bounds);
        void PaintBusyWaitIndicator(Graphics g);
        void PaintScrollBarGap(Graphics g, Rectangle bounds);

        void PaintColumnHeaderBackGround(Graphics g, Rectangle bounds);
        void PaintColumnHeader(Graphics g, TreeListColumn column, Rectangle bounds, bool pressed);
        void PaintColumnMoveInidcator(Graphics g, bool before, TreeListColumn column);
        void PaintColumnSortIndicator(Graphics g, TreeListColumn column, Rectangle bounds);
        void PaintColumnFilterIndicator(Graphics g, TreeListColumn column, Rectangle bounds);
        void PaintColumnResizeIndicator(Graphics g, int x, int top, int bottom);
        void PaintMovingColumn(Graphics g, TreeListColumn column, Rectangle bounds);

        void PaintRowResizeIndicator(Graphics g, int y, int left, int right);
        void PaintRowColumnHeaderBackGround(Graphics g, Rectangle bounds);
        void PaintRowColumnHeader(Graphics g, Rectangle bounds);
        void PaintRowHeadersBackground(Graphics g, TreeListRow row, Rectangle bounds);
        void PaintRowHeader(Graphics g, TreeListRow row, Rectangle bounds);
        void PaintRowDetailsExpansionIndicator(Graphics g, TreeListRow row, bool hovered);
        /// <summary>
        /// Gets both the glyph's own rectangle and the whole column rectangle, plus whether the row
        /// is expanded and whether it has children, so a row without children can be drawn apart.
        /// </summary>
        void PaintExpansionIndicator(Graphics g, Rectangle expansionBounds, Rectangle columnBounds, bool isExpanded, bool hasChildren);
        void PaintFilterRowLine(Graphics g, Rectangle bounds);

        void PaintFocusRectangle(Graphics g, Rectangle bounds);
        /// <summary>
        /// The element is a TreeListElement, so one call serves both selected rows and selected
        /// cells; the back colour comes from the caller.
        /// </summary>
        void PaintSelectedElement(Graphics g, TreeListElement element, Rectangle bounds, Color selectionBackColor);
        void PaintHoveredRow(Graphics g, TreeListRow row, Rectangle bounds, Color hoverBackColor);

        void PaintGroupBox(Graphics g, Rectangle bounds, Font font, string text, bool hasGroupingColumns);
        void PaintGroup(Graphics g, TreeListGroup group, Rectangle bounds);
        void PaintGroupExpansionIndicator(Graphics g, TreeListGroup group, Rectangle bounds, bool isExpanded);

        void PaintSummaryRow(Graphics g, Rectangle bounds);
        /// <summary>
        /// Gets the column and the summarizers for it, to draw that column's part of the summary
        /// row.
        /// </summary>
        void PaintSummaryRowColumn(Graphics g, TreeListColumn column, List<SummarizerBase> summarizers, Rectangle bounds);
    }
}
