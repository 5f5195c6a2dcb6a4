/*
 * A grid row that is both a data element and a header element: it owns its cells, a lazily created
 * collection of child rows, links to its parent, previous and next rows, and display state such as
 * height, indent, expansion and colours. Painting is split into background, grid lines, focus
 * rectangle and cells. Paint walks the view's columns in display order, looks each cell up by the
 * column's storage index and hands it its bounds, indent and room for the expansion indicator. The
 * row collection sets the indent and adds the height to the view's rowsHeight when the row is
 * inserted. In bound mode, BoundIndex points back into the view's data source.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SYSALIN.Controls.Grid.Events;
using SYSALIN.Controls.Grid.Properties;
using SYSALIN.Controls.Grid.Render;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using SYSALIN.Controls.Grid.Editor;

namespace SYSALIN.Controls.Grid.Data
{
    public class TreeListRow : TreeListElement, IDataElement, IHeaderElement
    {
        #region Fields

        private Color backColor;
        /// <summary>
        /// Set to true by the row collection on insertion, whether or not the row is visible.
        /// </summary>
        internal bool inserted;
        private Rectangle resizeBounds = Rectangle.Empty;
        private Rectangle detailsExpansionBounds = Rectangle.Empty;
        private string rowHeaderText;
        /// <summary>
        /// A count, not a flag: each true assignment to IsHeaderSelected adds one and each false
        /// subtracts one. The header counts as selected while the count is above zero, so two
        /// selections need two deselections, and a deselection without a selection leaves it at -1.
        /// </summary>
        private int headerSelectedCount;
        private TreeListGroup parentGroup;
        private bool childrenLazy;
        private TreeListRowDetails rowDetails;
        /// <summary>
        /// Starts at 22 and is replaced by the view's RowHeight whenever a different view is
        /// assigned.
        /// </summary>
        protected int height;
        private bool isExpanded;
        private TreeListRow parentRow;
        private object tag;
        private TreeListRow previousRow;
        private TreeListRow nextRow;
        private TreeListRowCollection children;
        private TreeListCellCollection cells;
        private TreeListView treeListView;
        private bool isHeaderHovered;
        private int visibleIndex;
        /// <summary>
        /// Position of the bound item in the view's DataSource; null for unbound rows.
        /// </summary>
        private int? boundIndex;
        private int indent;
        private bool visible;

        #endregion

        #region Properties

        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; }
        }

        public bool HasChildren
        {
            // Does not create the children collection, unlike the Children getter.
            get { return children != null && children.Count != 0; }
        }

        public bool HasVisibleChildren
        {
            get
            {
                if (children == null || children.Count == 0)
                    return false;

                foreach (TreeListRow row in children)
                {
                    if (row.Visible)
                        return true;
                }
                return false;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string RowHeaderText
        {
            get { return rowHeaderText; }
            set { rowHeaderText = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool IsHeaderSelected
        {
            get { return headerSelectedCount > 0; }
            set { if (value) headerSelectedCount++; else headerSelectedCount--; }   
        }

        public TreeListGroup ParentGroup
        {
            get { return parentGroup; }
            internal set { parentGroup = value; }
        }

        public bool ChildrenLazy
        {
            get { return childrenLazy; }
            set { childrenLazy = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Rectangle ResizeBounds
        {
            get { return resizeBounds; }
            internal set { resizeBounds = value; }
        }

        public TreeListRowDetails RowDetails
        {
            get { return rowDetails; }
            set { rowDetails = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Rectangle DetailsExpansionBounds
        {
            get { return detailsExpansionBounds; }
            internal set { detailsExpansionBounds = value; }
        }

        public int Height
        {
            get { return height; }
            // Zero and negative heights are ignored, leaving the old height.
            set { if (height == value || value <= 0) return; height = value; }
        }

        public TreeListRow ParentRow
        {
            get { return parentRow; }
            internal set { parentRow = value; }
        }

        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        public TreeListRow PreviousRow
        {
            get { return previousRow; }
            internal set { previousRow = value; }
        }

        public TreeListRow NextRow
        {
            get { return nextRow; }
            internal set { nextRow = value; }
        }

        public TreeListRowCollection Children
        {
            get 
            {
                // Created on first read, so reading Children on a leaf makes an empty collection;
                // its constructor also assigns this row's view again.
                if (children == null)
                {
                    children = new TreeListRowCollection(this, this.TreeListView); 
                }
                return children;
            }
            set { children = value; }
        }

        public TreeListCellCollection Cells
        {
            get { return cells; }
            set { cells = value; }
        }

        public override TreeListView TreeListView
        {
            get { return treeListView; }
            set
            {
                if (treeListView == value)
                    return;

                treeListView = value;
                // A new view resets the height to that view's RowHeight, dropping any height set
                // earlier. The value must not be null, since its RowHeight is read.
                this.height = treeListView.RowHeight;
            }
        }

        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                // A row without children cannot be expanded this way, even when ChildrenLazy is
                // set, so lazy children have to be added first. A real change repaints the view.
                if (!HasChildren) return;
                if (isExpanded == value) return;

                isExpanded = value;
                this.TreeListView.Invalidate();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool IsHeaderHovered
        {
            get { return isHeaderHovered; }
            // Only a real change repaints, and it uses Refresh, which repaints at once, rather
            // than Invalidate.
            internal set
            {
                if (isHeaderHovered == value)
                    return;
                isHeaderHovered = value;
                this.TreeListView.Refresh();
            }
        }

        public int VisibleIndex
        {
            get { return visibleIndex; }
            set { visibleIndex = value; }
        }

        public int? BoundIndex
        {
            get { return boundIndex; }
            set { boundIndex = value; }
        }
      
        public int Indent
        {
            get { return indent; }   
            internal set { indent = value; }
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                // Only stores the flag: the view's rowsHeight, summed by the row collection on
                // insert and removal, is not updated here.
                if (visible == value)
                    return;
                visible = value;
            }
        }

        private Color foreColor = Color.Empty;
        public Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; }
        }

        #endregion

        #region Constructors

        public TreeListRow(TreeListView treeListView)
        {
            this.visible = true;
            this.height = 22;
            this.isExpanded = false;
            // With a null view the setter returns early, because null equals the still-null field,
            // so the height stays 22. With a view, the height becomes that view's RowHeight.
            this.TreeListView = treeListView;
            this.cells = new TreeListCellCollection(this);
            this.children = null;
            this.parentRow = null;
            this.indent = 0;
            this.visibleIndex = -1;
            this.expansionBounds = Rectangle.Empty; 
            this.selectionIndex = 0;
            this.previousRow = null;
            this.resizeBounds = Rectangle.Empty;
            this.nextRow = null;
            this.tag = null;
            this.backColor = Color.Empty;
            this.childrenLazy = false;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Only visibility and copies of the cells carry over; children, colours, tag and bound
        /// index are left at the new row's defaults.
        /// </summary>
        public TreeListRow Copy()
        {
            TreeListRow newRow = new TreeListRow(treeListView);
            newRow.Visible = this.visible;

            foreach (TreeListCell cell in this.Cells)
            {
                newRow.Cells.Add(cell.Copy());
            }
            return newRow;
        }

        /// <summary>
        /// Nothing is drawn when the bounds are outside the clip. The row's own BackColor wins over
        /// the alternating colour. Every fill starts one pixel below the top, leaving the top pixel
        /// line as it was. Hover and selection are painted only in row selection mode, and hover
        /// wins over selection when hot tracking is on.
        /// </summary>
        public virtual void PaintBackground(Graphics g, Rectangle bounds, bool alternate, Brush alternatingColorBrush)
        {
            if (!g.IsVisible(bounds))
                return;

            if (this.BackColor != Color.Empty)
            {
                using (System.Drawing.SolidBrush br = new System.Drawing.SolidBrush(BackColor))
                {
                    Rectangle rectBackground = System.Drawing.Rectangle.FromLTRB(bounds.Left, bounds.Top + 1, bounds.Right, bounds.Bottom);
                    g.FillRectangle(br, rectBackground);
                }
            }
            else if (alternate && this.TreeListView.AlternatingRowColor != Color.Empty)
            {
                Rectangle rectBackground = System.Drawing.Rectangle.FromLTRB(bounds.Left, bounds.Top + 1, bounds.Right, bounds.Bottom);
                g.FillRectangle(alternatingColorBrush, rectBackground);                
            }
            if (this.TreeListView.SelectionType != SelectionType.Row)
                return;

            if (this.TreeListView.HotTracking && this.TreeListView.HoveredRow == this)
            {
                Rectangle rectBackground = System.Drawing.Rectangle.FromLTRB(bounds.Left, bounds.Top + 1, bounds.Right, bounds.Bottom);
                this.TreeListView.Renderer.PaintHoveredRow(g, this, rectBackground, this.TreeListView.HoverBackColor);
            }
            else if (this.IsSelected && this.TreeListView.ShowSelection)
            {                
                Rectangle rectBackground = System.Drawing.Rectangle.FromLTRB(bounds.Left, bounds.Top + 1, bounds.Right, bounds.Bottom);
                this.TreeListView.Renderer.PaintSelectedElement(g, this, rectBackground, this.TreeListView.SelectionBackColor);
            }
        }

        public virtual new void PaintFocusRectangle(Graphics g, Rectangle bounds)
        {
            if (this.TreeListView.ActiveElement != this)
                return;
            this.TreeListView.Renderer.PaintFocusRectangle(g, bounds);
        }

        public virtual void PaintGridLines(Graphics g, Rectangle bounds)
        {
            // A one-pixel line in the horizontal grid line colour along the bottom edge only;
            // vertical lines are drawn per cell in Paint.
            using (Pen p = new Pen(this.TreeListView.GridLineColorHorizontal, 1f))
            {
                g.DrawLine(p, bounds.X, bounds.Bottom, bounds.Right, bounds.Bottom);
            }      
        }

        public virtual void Paint(Graphics g, Font font, SolidBrush textbrush, Rectangle bounds, int rowHeaderWidth)
        {
            if (!g.IsVisible(bounds))
                return;

            bool isTreeMode = this.TreeListView.TreeMode;
            bool isRtl = this.TreeListView.RightToLeft == RightToLeft.Yes;

            this.bounds = bounds;
            int index = 0;
            int groupX = 0;

            if (ParentGroup != null)
            {
                groupX = ParentGroup.Bounds.X;
            }         

            // Columns are visited in display order (SortedColumns), while cells are stored by the
            // column's Index, so each cell is looked up through col.Index. Hidden and grouped
            // columns are skipped and do not advance index, which counts the columns actually
            // painted.
            foreach (TreeListColumn col in this.TreeListView.Columns.SortedColumns)
            {   
                TreeListCell cell = this.Cells[col.Index];
                if (col.Visible && !col.Grouped)
                {                    
                    // Left to right, painting stops at the first column that starts past the
                    // visible width plus the row header; right to left, it goes on through all
                    // columns.
                    if (col.Bounds.X > (bounds.Width + rowHeaderWidth))
                    {
                        // No need to paint
                        // cell is out of view
                        if (!isRtl)
                            return;
                    }
                    
                    if (cell != null)
                    {
                        int cellX = col.Bounds.X;
                        // In a group, the first painted column starts at the group's X and is also
                        // narrowed by the group's indent below. Without a group, groupX is 0, so
                        // the column's own X is kept.
                        if (index == 0)
                        {
                            if (ParentGroup == null)
                            {
                                if (groupX != 0)
                                    cellX = groupX;                               
                            }
                            else
                            {
                                cellX = groupX;
                            }
                        }

                        int ind = 0;
                        int expansionDimension = 0;
                        Rectangle cellBounds = new Rectangle();
                        cellBounds.Height = bounds.Height;
                        // Right to left ignores the group shift and uses the column's own X.
                        cellBounds.X = isRtl ? col.Bounds.X : cellX;
                        cellBounds.Y = bounds.Y;
                        cellBounds.Width = col.Bounds.Width;
                        if (index == 0 && ParentGroup != null)
                        {
                            cellBounds.Width -= ParentGroup.Indent;
                        }


                        if (this.TreeListView.GridLines == GridLines.Both || this.TreeListView.GridLines == GridLines.Vertical)
                        {
                            cell.PaintGridLines(g, cellBounds);
                        }

                        cell.PaintBackground(g, cellBounds);

                        // Only the tree column gets the row's indent and a 16-pixel expansion
                        // width passed to the cell; every other column gets zero for both.
                        if (isTreeMode && col == treeListView.TreeColumn)
                        {                          
                            ind = this.Indent;
                            expansionDimension = 16;

                            // Drawn for lazy rows too, with HasChildren telling the renderer
                            // whether children exist yet.
                            if (this.HasChildren || this.ChildrenLazy)
                            {
                                this.expansionBounds = new Rectangle();                                
                                this.expansionBounds.Height = 9;
                                this.expansionBounds.Width = 16;
                                // A 16x9 box centred on the row: for a 22-pixel row at Y 100, Y is
                                // 100 + 11 - 5 = 106. X is indent + 6 from the column's left edge,
                                // or mirrored from its right edge in right to left.
                                this.expansionBounds.Y = bounds.Y + (bounds.Height / 2) - 5;
                                this.expansionBounds.X = !isRtl ? col.Bounds.X + ind + 6 : col.Bounds.Right - ind - 6 - this.expansionBounds.Width;

                                this.TreeListView.Renderer.PaintExpansionIndicator(g, this.expansionBounds, col.Bounds, this.IsExpanded, this.HasChildren);
                            }
                        }

                        // The shared text brush is recoloured per cell. A cell ForeColor wins over
                        // the row's, and neither applies to a selected or hovered row, whose brush
                        // keeps the colour passed in.
                        if (!this.IsSelected && !this.IsHovered)
                        {
                            // Possibility that any cell has forecolor set
                            if (!cell.ForeColor.IsEmpty)
                            {
                                textbrush.Color = cell.ForeColor;
                            }
                            else if (!ForeColor.IsEmpty)
                            {
                                textbrush.Color = ForeColor;
                            }
                        }

                        // Use the selection forecolor if selection type is cell
                        if (TreeListView.SelectionType == SelectionType.Cell && cell.IsSelected)
                        {
                            // In cell selection mode, a selected cell uses the selection forecolor
                            // even on a hovered or selected row.
                            textbrush.Color = TreeListView.SelectionForeColor;
                        }

                        cell.Paint(g, font, textbrush, cellBounds, ind, expansionDimension);

                        // Set ForeColor back to the control's or row's forecolor.
                        if (!this.IsSelected && !this.IsHovered)
                            textbrush.Color = (ForeColor.IsEmpty) ? this.TreeListView.ForeColor : ForeColor;
                    }
                    index++;
                }
            }
            
            return;
        }

        /// <summary>
        /// Draws a dotted vertical line through the horizontal centre of the rectangle, one pixel
        /// in from its top and bottom.
        /// </summary>
        private void PaintTreeLines(Graphics g, Rectangle rectExpansion)
        {
            Pen treePen = new Pen(SystemColors.GrayText);
            treePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            int xPosition = rectExpansion.X + (rectExpansion.Width / 2);
            g.DrawLine(treePen, xPosition, rectExpansion.Y + 1, xPosition, rectExpansion.Y + rectExpansion.Height - 1);
            
        }

        /// <summary>
        /// The image is chosen from the row's own isExpanded field. When the column ends right of
        /// the box, the image is drawn at its own size; otherwise it is clipped to end two pixels
        /// before the column's right edge.
        /// </summary>
        private void PaintExpansionIndicator(Graphics g, Rectangle rectExpansion, Rectangle columnBounds, bool IsExpanded, bool hasChildren)
        {
            int horizontalPosition = rectExpansion.X + 6;
            int verticalPosition = rectExpansion.Y + 1;
            Image indicatorInside = (this.isExpanded) ? Resources.Expanded : Resources.Collapsed;

            if (columnBounds.Right > rectExpansion.Right)
            {
                g.DrawImageUnscaled(indicatorInside, horizontalPosition, verticalPosition);
            }
            else
            {
                Rectangle destRect = Rectangle.FromLTRB(horizontalPosition, verticalPosition, columnBounds.Right - 2, indicatorInside.Height + verticalPosition);
                g.DrawImageUnscaledAndClipped(indicatorInside, destRect);
            }
        }

        public TreeListCell GetCell(TreeListColumn column)
        {           
            return this.GetCell(column.Index);
        }

        public override string ToString()
        {
            // Empty when there are no cells or the first cell's value is null.
            string cellValue = "";
            if (this.Cells.Count > 0 && this.Cells[0].Value != null)
                cellValue += this.Cells[0].Value.ToString();

            return cellValue;
        }

        public TreeListCell GetCell(int index)
        {
            // Indices at or past the cell count raise an ArgumentException; negative ones go on to
            // the Cells indexer.
            if (this.Cells.Count <= index)
                throw new ArgumentException("No cell defined for that column");

            return this.Cells[index];
        }

        public TreeListCell GetCellbyVisibleIndex(int visibleIndex)
        {
            if (this.TreeListView.Columns == null || this.TreeListView.Columns.Count == 0)
                return null;

            // Maps a display position to a cell: SortedColumns[visibleIndex] gives the column,
            // whose Index is the cell's slot. With no columns it returns null instead.
            return this.GetCell(this.TreeListView.Columns.SortedColumns[visibleIndex].Index);
        }

        public TreeListRow GetRow()
        {
            return this;
        }

        public T GetBoundObject<T>()
        {
            // Returns default(T) for unbound rows or when the data source is not an
            // IEnumerable<T>. ElementAt walks the source up to BoundIndex unless the source
            // supports indexing, so the cost can grow with the index.
            if (this.BoundIndex != null && this.TreeListView.DataSource is IEnumerable<T>)
            {
                return (this.TreeListView.DataSource as IEnumerable<T>).ElementAt(this.BoundIndex.Value);
            }
            return default(T);
        }

        #endregion
    }
}
