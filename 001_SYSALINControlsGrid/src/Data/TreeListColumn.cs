/*
 * Describes one column of the tree list: header display settings (text, image, alignments, word
 * wrap, format flags), layout state (position, display position, width with an optional minimum,
 * header bounds and resize zones), sort and group state, editor types and an optional filter. Most
 * appearance setters ignore a value equal to the current one, and they repaint the owning view
 * only once the column is attached to it. Setting Bounds derives the two zones in which a header
 * edge can be grabbed for resizing, mirrored for right-to-left layout. Paint draws the optional
 * image first and then the header text. The class can be sited on a designer and raises Disposed
 * when disposed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using SYSALIN.Controls.Grid.Editor;
using SYSALIN.Controls.Grid.Filter;
using System.Drawing.Imaging;

namespace SYSALIN.Controls.Grid.Data
{
    [DefaultProperty("Text")]
    [ToolboxItem(false)]
    [DesignTimeVisible(false)]
    public class TreeListColumn : SYSALIN.Controls.Grid.Data.TreeListElement, IComponent, IDisposable, IHeaderElement
    {
        /// <summary>
        /// Null means the column has no filter, which is what HasColumnFilter reports.
        /// </summary>
        ColumnFilter filter;
        bool showCellSelection = true;
        string name = null;
        Image columnImage = null;
        string dataPropertyName = null;
        bool wordWrap = false;
        string text = null;
        /// <summary>
        /// A counter rather than a flag, so several grouped headers can each mark the column
        /// selected and unmark it again.
        /// </summary>
        int headerSelectedCount = 0;
        string textNonDisplay = null;
        /// <summary>
        /// Stored only; nothing in this class reads it when painting.
        /// </summary>
        string formatString = "";
        StringAlignment alignHeaderHorizontal = StringAlignment.Near;
        StringAlignment alignHeaderVertical = StringAlignment.Center;
        bool allowResize = true;
        bool allowEdit = false;
        StringAlignment alignCellHorizontal = StringAlignment.Near;
        StringAlignment alignCellVertical = StringAlignment.Center;
        /// <summary>
        /// Position in the view's Columns list; SetNewVisibleIndex uses it as the slot to rewrite,
        /// and bound columns get their property's position.
        /// </summary>
        int index;
        /// <summary>
        /// Position in display order; SetVisible(false) sets it to -1.
        /// </summary>
        int visibleIndex;
        TreeListView treeListView = null;
        int minWidth = 0;
        /// <summary>
        /// The constructor starts it at 100 pixels.
        /// </summary>
        int width;
        SortOrder sortDirection;
        Type editor;
        Type filterRowEditor;
        bool visible;
        bool grouped;
        bool isHovered;
        /// <summary>
        /// Grab zone around the trailing header edge; both zones are recomputed each time Bounds is
        /// set.
        /// </summary>
        Rectangle resizeBounds;
        Rectangle resizeBounds2;
        Rectangle filterBounds;
        StringFormatFlags headerFormatFlags =
            StringFormatFlags.NoWrap;
        ISite site = null;
        /// <summary>
        /// -1 until a grouping level is assigned.
        /// </summary>
        int groupLevel = -1;

        public ColumnFilter Filter
        {
            get
            {
                return this.filter;
            }
            set
            {
                this.filter = value;
            }
        }

        public string FormatString
        {
            get { return formatString; }
            set { formatString = value; }
        }

        public bool ShowCellSelection
        {
            get
            {
                return this.showCellSelection;
            }
            set
            {
                this.showCellSelection = value;
            }
        }

        [Browsable(false)]
        public string Name
        {
            get
            {
                // While the column is sited and its site has a non-empty name, that name
                // overwrites the stored one on every read, so a name set in code does not survive
                // the next read.
                if (this.Site != null && !string.IsNullOrEmpty(this.Site.Name))
                {
                    name = this.Site.Name;
                }
                return this.name;
            }
            set
            {
                // Null and empty both store string.Empty, so after any set the getter returns ""
                // rather than null; before the first set it returns null.
                if (string.IsNullOrEmpty(value))
                {
                    this.name = string.Empty;
                    return;
                }
                this.name = value;
            }
        }

        public Image ColumnImage
        {
            get
            {
                return columnImage;
            }
            set
            {
                // The comparison is by reference, so assigning the same Image object does nothing.
                if (columnImage == value)
                {
                    return;
                }
                columnImage = value;
                // A column not yet attached to a view keeps the value, and the view shows it on
                // its next paint.
                if (TreeListView == null)
                {
                    return;
                }
                this.TreeListView.Invalidate();
            }
        }

        public string DataPropertyName
        {
            get
            {
                return this.dataPropertyName;
            }
            set
            {
                this.dataPropertyName = value;
            }
        }

        public bool HasColumnFilter
        {
            get
            {
                return this.filter != null;
            }
        }

       

        public bool WordWrap
        {
            get { return wordWrap; }
            set
            {
                if (wordWrap == value)
                {
                    return;
                }
                wordWrap = value;
                if (TreeListView == null)
                {
                    return;
                }
                this.TreeListView.Invalidate();
            }
        }
        /// <summary>
        /// Get the datatype of the treelist column
        /// </summary>
        [Browsable(false)]
        public virtual Type DataType
        {
            // The base column always reports string; subclasses can override this to report
            // another type.
            get { return typeof(string); }
        }

        /// <summary>
        /// Gets or sets the text of the header.
        /// </summary>
        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                if (this.text == value)
                {
                    return;
                }
                this.text = value;
                if (this.TreeListView == null)
                {
                    return;
                }
                this.TreeListView.Invalidate();
            }
        }

        /// <summary>
        /// Reset's the IsHeaderSelected property of the column header,
        /// needed when two or more columns are grouped.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool IsHeaderSelected
        {
            get { return headerSelectedCount > 0; }
            set
            {
                // Each true adds one and each false takes one away, so true, true, false leaves
                // the count at 1 and the header still selected. Extra false writes push the count
                // below zero, after which more than one true is needed before it reads selected
                // again.
                if (value)
                {
                    headerSelectedCount++;
                }
                else
                {
                    headerSelectedCount--;
                }
            }
        }

        public string TextNonDisplay
        {
            get
            {
                return this.textNonDisplay;
            }
            set
            {
                this.textNonDisplay = value;
            }
        }

        public StringAlignment AlignHeaderHorizontal
        {
            get
            {
                return this.alignHeaderHorizontal;
            }
            set
            {
                if (alignHeaderHorizontal == value)
                {
                    return;
                }
                this.alignHeaderHorizontal = value;
                if (TreeListView == null)
                {
                    return;
                }
                this.TreeListView.Invalidate();
            }
        }

        public StringAlignment AlignHeaderVertical
        {
            get
            {
                return this.alignHeaderVertical;
            }
            set
            {
                if (this.alignHeaderVertical == value)
                {
                    return;
                }
                this.alignHeaderVertical = value;
                if (TreeListView == null)
                {
                    return;
                }
                this.TreeListView.Invalidate();
            }
        }

        public bool AllowResize
        {
            get
            {
                return this.allowResize;
            }
            set
            {
                if (this.allowResize == value)
                {
                    return;
                }
                // Unlike the appearance settings, this change does not repaint the view.
                this.allowResize = value;
            }
        }

        /// <summary>
        /// Determines whether a cell in a column can be edited by the 
        /// end-user. This is a per-column property making it possible 
        /// for an end-user to edit certain columns only.
        /// </summary>
        public bool AllowEdit
        {
            get
            {
                return this.allowEdit;
            }
            set
            {
                if (this.allowEdit == value)
                {
                    return;
                }
                // Stored without repainting; the editing code decides per column from this value.
                this.allowEdit = value;
            }
        }

        /// <summary>        
        /// Gets or sets the horizontal alignment of the column’s cells.
        /// </summary>
        public StringAlignment AlignCellHorizontal
        {
            get
            {
                return this.alignCellHorizontal;
            }
            set
            {
                if (this.alignCellHorizontal == value)
                {
                    return;
                }
                this.alignCellHorizontal = value;
                if (TreeListView == null)
                {
                    return;
                }
                this.TreeListView.Invalidate();
            }
        }

        public StringAlignment AlignCellVertical
        {
            get
            {
                return this.alignCellVertical;
            }
            set
            {
                if (this.alignCellVertical == value)
                {
                    return;
                }
                this.alignCellVertical = value;
                if (TreeListView == null)
                {
                    return;
                }
                this.TreeListView.Invalidate();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int VisibleIndex
        {
            get
            {
                return visibleIndex;
            }
            set
            {
                visibleIndex = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override TreeListView TreeListView
        {
            get
            {
                return this.treeListView;
            }
            set
            {
                // Only records the owning view; it does not add the column to that view's Columns.
                if (treeListView == value)
                {
                    return;
                }
                treeListView = value;
            }
        }

        /// <summary>
        /// Sets the minimum width of the column.
        /// </summary>
        public int MinWidth
        {
            get
            {
                return this.minWidth;
            }
            set
            {
                if (minWidth == value)
                {
                    return;
                }

                this.minWidth = value;
                // Zero means no minimum. When the new minimum exceeds the current width, the width
                // is raised through Width: with width 100, setting MinWidth to 150 makes Width
                // 150, while lowering the minimum leaves the width alone.
                if (this.width >= minWidth || minWidth == 0)
                {
                    return;
                }
                Width = minWidth;
            }
        }

        /// <summary>  
        /// Gets or sets the width of the column, in pixels.
        /// </summary>
        public int Width
        {
            get
            {
                return width;
            }
            set
            {
                if (width == value)
                {
                    return;
                }

                // Values of zero or less, or below a non-zero minimum, are ignored without notice:
                // with MinWidth 50, setting Width to 40 keeps the old width, while 50 is accepted.
                // Width changes do not repaint the view here.
                if (value <= 0 || (value < minWidth && minWidth != 0))
                {
                    return;
                }
                width = value;
            }
        }

        public SortOrder SortDirection
        {
            get { return this.sortDirection; }
            set
            {
                if (sortDirection == value)
                {
                    return;
                }
                // The view is not repainted or re-sorted here; ToggleSortDirection changes the
                // same field.
                sortDirection = value;
            }
        }

        [DefaultValue(typeof(TreeListTextEditor))]			
        [TypeConverter(typeof(EditorTypeConverter))]
        [Description("Gets or sets the type of editor")]
        public Type Editor
        {
            get { return editor; }
            // Holds a Type rather than an instance; the constructor sets it to TreeListTextEditor,
            // matching the DefaultValue attribute.
            set { editor = value; }
        }

        [DefaultValue(typeof(TreeListTextEditor))]
        [Description("Gets or sets the type of editor for the filterrow")]
        [TypeConverter(typeof(EditorTypeConverter))]				
        public Type FilterRowEditor
        {
            get { return filterRowEditor; }
            // Type of editor used in the filter row; also TreeListTextEditor by default.
            set { filterRowEditor = value; }
        }

        /// <summary>  
        /// Determines whether or not the grid column is visible.
        /// </summary>
        public bool Visible
        {
            get
            {
                return visible;
            }
            set
            {
                if (visible == value)
                {
                    return;
                }
                // This public path repaints; SetVisible changes the flag without a repaint and
                // also clears the display position when hiding.
                visible = value;
                if (this.TreeListView == null)
                {
                    return;
                }
                this.TreeListView.Invalidate();
            }
        }

        /// <summary>        
        ///  Determines whether or not a grid column is grouped.
        /// </summary>
        public bool Grouped
        {
            get { return grouped; }
            set
            {
                if (grouped == value)
                {
                    return;
                }
                // Stored only, without repainting; grouped columns are skipped by
                // GetPrevVisibleColumn and GetNextVisibleColumn.
                grouped = value;
            }
        }

        public int GroupLevel
        {
            get { return groupLevel; }
            // -1 until the column takes part in grouping.
            set { groupLevel = value; }
        }

        /// <summary>
        /// Determines how the header text is formatted.
        /// </summary>
        public StringFormatFlags HeaderFormatFlags
        {
            get { return headerFormatFlags; }
            set
            {
                if (headerFormatFlags == value)
                {
                    return;
                }
                headerFormatFlags = value;
                if (TreeListView == null)
                {
                    return;
                }
                this.TreeListView.Invalidate();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool IsHovered
        {
            get { return isHovered; }
            internal set
            {
                if (isHovered == value)
                {
                    return;
                }
                isHovered = value;
                // Refresh repaints at once rather than queuing like Invalidate, and it is called
                // without checking for a view, so this may only be set once the column is
                // attached.
                this.TreeListView.Refresh();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Rectangle ResizeBounds
        {
            // Twelve pixels wide, centred on the trailing edge of the header.
            get { return resizeBounds; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Rectangle ResizeBounds2
        {
            // Twelve pixels wide, centred on the leading edge of the header.
            get { return resizeBounds2; }
        }
				
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        internal Rectangle FilterBounds
        {
            get { return filterBounds; }
            set { filterBounds = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override Rectangle Bounds
        {
            get { return base.Bounds; }
            set
            {
                // Writes the inherited bounds field, which the getter returns through base.Bounds.
                // The view must be attached, because its RightToLeft is read. For left-to-right
                // bounds from x 100 to 180, resizeBounds spans 174..186 and resizeBounds2 spans
                // 94..106; right-to-left swaps which edge each zone covers.
                bounds = value;
                bool rtl = (this.TreeListView.RightToLeft == RightToLeft.Yes);
                int trailingEdge = (!rtl) ? bounds.Right : bounds.Left;
                int leadingEdge = (!rtl) ? bounds.Left : bounds.Right;
                resizeBounds = Rectangle.FromLTRB(trailingEdge - 6,
                    bounds.Top, trailingEdge + 6, bounds.Bottom);
                resizeBounds2 = Rectangle.FromLTRB(leadingEdge - 6,
                    bounds.Top, leadingEdge + 6, bounds.Bottom);
            }
        }

       

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ISite Site
        {
            get { return site; }
            set { site = value; }
        }

        /// <summary>
        /// Defaults: visible, ungrouped, 100 pixels wide, unsorted, no filter, text editors for the
        /// cells and the filter row, and group level -1.
        /// </summary>
        public TreeListColumn()
        {
            this.visible = true;
            grouped = false;
            this.width = 100;
            this.isHovered = false;
            this.bounds = Rectangle.Empty;
            this.resizeBounds = Rectangle.Empty;
            this.filterBounds = Rectangle.Empty;
            sortDirection = SortOrder.None;
            allowResize = true;
            filter = null;
            editor = typeof(TreeListTextEditor);
            filterRowEditor = typeof(TreeListTextEditor);
            showCellSelection = true;
            groupLevel = -1;
        }



        internal void SetNewVisibleIndex(int index)
        {
            // Works on a snapshot of every column's display position so that all updates are
            // computed before any is written back.
            int[] visibleIndices = new int[this.TreeListView.Columns.Count];

            for (int i = 0; i < this.TreeListView.Columns.Count; i++)
            {
                visibleIndices[i] = this.TreeListView.Columns[i].VisibleIndex;
            }

            for (int i = 0; i < visibleIndices.Length; i++)
            {
                // Every column at or after the target slot moves one place to the right, which
                // frees the target slot for this column.
                if (visibleIndices[i] >= index)
                {
                    visibleIndices[i]++;
                }
            }
            // The result is not renumbered: for A, B, C at 0, 1, 2, moving A to 2 yields A=2, B=1,
            // C=3, which keeps the order but leaves 0 unused.
            visibleIndices[this.Index] = index;
            for (int i = 0; i < visibleIndices.Length; i++)
            {
                this.TreeListView.Columns[i].VisibleIndex = visibleIndices[i];
            }
        }

        internal void SetWidth(int width)
        {
            if (width <= 0 || (width <= minWidth && minWidth != 0))
            {
                return;
            }
            this.width = width;
        }

        public void ToggleSortDirection()
        {
            // The first toggle sorts ascending; after that the direction flips between ascending
            // and descending and never returns to None.
            if (sortDirection == SortOrder.None)
            {
                sortDirection = SortOrder.Ascending;
                return;
            }
            this.sortDirection = (this.sortDirection == SortOrder.Ascending) ?
                SortOrder.Descending : SortOrder.Ascending;
        }

        internal void SetVisible(bool value)
        {
            visible = value;
            if (!value)
            {
                visibleIndex = -1;
            }
        }

        internal void ResetHover()
        {
            isHovered = false;
        }

        /// <summary>        
        /// Gets the previous column in the UI from the current column.
        /// </summary>
        /// <returns></returns>
        public TreeListColumn GetPrevVisibleColumn()
        {
            // Walks SortedColumns, which is in display order, backwards from the slot just before
            // this column, skipping grouped and hidden columns. It returns null when no earlier
            // column qualifies and relies on VisibleIndex matching the column's position in
            // SortedColumns.
            for (int i = this.VisibleIndex - 1; i >= 0; i--)
            {
                TreeListColumn column = this.TreeListView.Columns.SortedColumns[i];
                if (column.Grouped)
                    continue;
                if (column.Visible)
                    return column;
            }
            return null;
        }

        /// <summary>        
        /// Gets the next column in the UI from the current column.
        /// </summary>
        public TreeListColumn GetNextVisibleColumn()
        {
            // The same walk forwards, bounded by the number of columns.
            for (int i = this.VisibleIndex + 1;
                i < this.TreeListView.Columns.Count; i++)
            {
                TreeListColumn column = this.TreeListView.Columns.SortedColumns[i];
                if (column.Grouped)
                    continue;
                if (column.Visible)
                    return column;
            }
            return null;
        }


        /// <summary>
        /// Handles column header painting.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="bounds"></param>
        public virtual void Paint(Graphics g, Rectangle bounds, Brush textBrush)
        {
            // The 3-pixel inset applies only on the side the text is aligned to; centred text uses
            // the full width.
            int right = AlignHeaderHorizontal == StringAlignment.Far ?
                bounds.Right - 3 : bounds.Right;
            int left = AlignHeaderHorizontal == StringAlignment.Near ?
                bounds.Left + 3 : bounds.Left;
            if (ColumnImage != null)
            {
                if (AlignHeaderHorizontal == StringAlignment.Near)
                {
                    // A near-aligned image pushes the text start past it: bounds 0..100 with a
                    // 16-pixel image give text from 19 to 100.
                    left += ColumnImage.Width;
                }
                PaintImage(g, bounds);
            }
            // Left-to-right text uses GDI+ with the header font and the caller's brush.
            // Right-to-left text uses TextRenderer with the view's Font and the system control
            // text colour, so textBrush is not used there.
            if (this.TreeListView.RightToLeft != RightToLeft.Yes)
            {
                RectangleF stringBounds = RectangleF.FromLTRB(left,
                    bounds.Top, right, bounds.Bottom);
                using (StringFormat format = CreateStringFormat())
                {
                    // Text is skipped when the area is one pixel or narrower, for example when the
                    // image has used up the space.
                    if (stringBounds.Width <= 1)
                        return;
                    g.DrawString(
                        this.Text,
                        this.TreeListView.FontColumnHeader,
                        textBrush,
                        stringBounds,
                        format);
                }
            }
            else
            {
                TextFormatFlags flags = TextFormatFlags.EndEllipsis |
                    TextFormatFlags.NoPrefix | TextFormatFlags.Right |
                    TextFormatFlags.RightToLeft |
                    TextFormatFlags.VerticalCenter |
                    TextFormatFlags.PreserveGraphicsClipping |
                    TextFormatFlags.PreserveGraphicsTranslateTransform |
                    TextFormatFlags.NoPadding;
                // For right-to-left layout the image sits at the right edge, so the text's right
                // edge is moved in by the inset and then by the image width.
                int right2 = bounds.Right - 3;
                if (ColumnImage != null)
                {
                    right2 -= ColumnImage.Width;
                }
                Rectangle stringBounds = Rectangle.FromLTRB(left, bounds.Top,
                    right2, bounds.Bottom);
                TextRenderer.DrawText(g, this.Text, this.TreeListView.Font,
                    stringBounds, SystemColors.ControlText, flags);
            }
        }

        protected virtual StringFormat CreateStringFormat()
        {
            // Returns a new StringFormat on each call, and the caller disposes it, as Paint does
            // with its using block.
            return new StringFormat()
            {
                FormatFlags = this.HeaderFormatFlags,
                Trimming = StringTrimming.Character,
                Alignment = this.AlignHeaderHorizontal,
                LineAlignment = StringAlignment.Center
            };
        }

        public virtual void PaintImage(Graphics g, Rectangle bounds)
        {
            // No image is drawn when the header is narrower than the image.
            if (bounds.Width < ColumnImage.Width)
            {
                return;
            }
            if (AlignHeaderHorizontal == StringAlignment.Near)
            {
                if (TreeListView.RightToLeft != RightToLeft.Yes)
                {
                    g.DrawImage(ColumnImage, bounds.Left + 3, bounds.Top + 3,
                        ColumnImage.Width, ColumnImage.Height);
                }
                else
                {
                    g.DrawImage(ColumnImage, bounds.Right - 1 - ColumnImage.Width,
                        bounds.Top + 3, ColumnImage.Width, ColumnImage.Height);
                }
            }
            else if (AlignHeaderHorizontal == StringAlignment.Center &&
                string.IsNullOrEmpty(Text))
            {
                // The image is centred only when the header has no text, for example width 100 and
                // image width 16 give an offset of 42 and a draw at left + 43; far alignment draws
                // no image here.
                int offset = (int)(bounds.Width / 2.0d - ColumnImage.Width / 2.0d);
                int x = bounds.Left + offset;
                g.DrawImage(ColumnImage, x + 1, bounds.Top + 3,
                    ColumnImage.Width, ColumnImage.Height);
            }
        }

        public virtual TreeListCell CreateFilterRowCell()
        {
            // By default the filter row uses the same kind of cell as the data rows; subclasses
            // can override this to supply a different one.
            return CreateTreeListCell();
        }

        public virtual TreeListCell CreateTreeListCell()
        {
            return new TreeListCell();
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void  Dispose(bool disposing)
        {
            // Only the managed path does any work: a sited column is removed from its designer
            // container, and then Disposed is raised if anyone subscribed.
            if (!disposing)
            {
                return;
            }
            if (Site != null && Site.Container != null)
            {
                Site.Container.Remove(this);
            }
            if (this.Disposed == null)
            {
                return;
            }
            this.Disposed(this, EventArgs.Empty);
        }

        #endregion

        #region Events

        public event EventHandler Disposed;

        #endregion
    }
}
