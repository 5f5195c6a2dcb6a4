/*
 * Lists a TreeListView's columns as rows of an inner two-column TreeListView: a BoolImageCell
 * holding each column's visibility and a caption cell, so visibility can be edited in place.
 * Create fills the rows and stores a ColumnInfo in each row's Tag; GetColumnInfos later writes the
 * edited flag back into those same objects, so Create must run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SYSALIN.Controls.Grid.Data;
using SYSALIN.Controls.Grid.Cells;
using SYSALIN.Controls.Grid.Render;
using SYSALIN.Controls.Common;

namespace SYSALIN.Controls.Grid.Columns
{
    /// <summary>
    /// A user control for selecting which columns are visible in a TreeListView.
    /// </summary>
    [ToolboxBitmap(typeof(ColumnChooserControl), "SYSALIN.Controls.Grid.Columns.ColumnChooserControl.ico")]
    public class ColumnChooserControl : UserControl, IColumnChooser
    {
        private TreeListView treeListColumnView;
        private TreeListColumn colVisible;
        private TreeListColumn colColumn;

        #region Constructor
        /// <summary>
        /// Default constructor
        /// </summary>
        public ColumnChooserControl()
        {
            InitializeComponent();
        }
        
        #endregion
        #region Methods
        /// <summary>
        /// Create the list of column names.
        /// </summary>
        /// <param name="treeListView">The <see cref="TreeListView"/> 
        /// window holding the columns of interest.</param>
        public void Create(TreeListView treeListView)
        {
            // Makes sure that both tree list view controls have matching RightToLeft property
            treeListColumnView.RightToLeft = treeListView.RightToLeft;

            //Set the same Render type for the column chooser
            treeListColumnView.RenderType = treeListView.RenderType;
            treeListColumnView.Renderer = treeListView.Renderer;

            TreeListRow trColumn;
            string strRowData;
            // Rows are appended without clearing, so a second Create call adds another full set.
            foreach (TreeListColumn col in treeListView.Columns.SortedColumns)
            {
                trColumn = new TreeListRow(treeListColumnView);
                trColumn.Cells.Add(new BoolImageCell(col.Visible));
                // The caption falls back to TextNonDisplay when the header text is null or empty.
                strRowData = string.IsNullOrEmpty(col.Text) ? col.TextNonDisplay : col.Text;
                trColumn.Cells.Add(new TreeListCell(strRowData));
                treeListColumnView.Rows.Add(trColumn);
                // Holds the source column and its visibility at creation; GetColumnInfos expects
                // every row Tag to be a ColumnInfo.
                trColumn.Tag = new ColumnInfo { Column = col, Visible = col.Visible };
            }
            // Rows display sorted ascending by caption, not in source column order.
            treeListColumnView.Columns[1].SortDirection = SortOrder.Ascending;            
            treeListColumnView.SortColumn = treeListColumnView.Columns[1];
        }

        /// <summary>
        /// Get a list of the visibility of each column.
        /// </summary>
        /// <returns>Returns a list of <see cref="ColumnInfo"/> objects.</returns>
        public IList<ColumnInfo> GetColumnInfos()
        {
            IList<ColumnInfo> columnList = new List<ColumnInfo>();
            ColumnInfo columnInfo;
            foreach (TreeListRow trColumn in treeListColumnView.Rows)
            {
                columnInfo = trColumn.Tag as ColumnInfo;
                // Converts the checkbox cell's Value to bool and stores it in the tagged
                // ColumnInfo, so the returned objects are the same ones held in the rows.
                columnInfo.Visible = Convert.ToBoolean((trColumn.Cells[0] as BoolImageCell).Value);
                columnList.Add(columnInfo);
            }
            return columnList;
        }

        /// <summary>
        /// colVisible is editable and 25 pixels wide, while colColumn is read-only and resizable.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ColumnChooserControl));
            Office2010TreeListRenderer office2010TreeListRenderer1 = new Office2010TreeListRenderer();
            this.treeListColumnView = new TreeListView();
            this.colVisible = new TreeListColumn();
            this.colColumn = new TreeListColumn();
            this.SuspendLayout();
            // 
            // treeListColumnView
            // 
            this.treeListColumnView.AllowDrag = false;
            this.treeListColumnView.AllowReorderColumns = false;
            this.treeListColumnView.AllowResizeColumns = false;
            this.treeListColumnView.AllowResizeRows = false;
            this.treeListColumnView.AllowSort = true;
            this.treeListColumnView.AlphaBackColor = 255;
            this.treeListColumnView.AlternatingRowColor = Color.Empty;
            this.treeListColumnView.BackColorContent = Color.White;
            this.treeListColumnView.BusyWaitImage = ((Image)(resources.GetObject("treeListColumnView.BusyWaitImage")));
            this.treeListColumnView.BusyWaitText = "Loading data...";
            this.treeListColumnView.ChildRowIndent = 18;
            this.treeListColumnView.ColumnAdjustMode = ColumnAdjustMode.Proportional;
            this.treeListColumnView.ColumnHeadersHeight = 23;
            this.treeListColumnView.Columns.Add(this.colVisible);
            this.treeListColumnView.Columns.Add(this.colColumn);
            this.treeListColumnView.Cursor = Cursors.Default;
            this.treeListColumnView.CustomizeMenuEnabled = false;
            this.treeListColumnView.Dock = DockStyle.Fill;
            this.treeListColumnView.FixedColumnCount = 0;
            this.treeListColumnView.Font = new Font("Segoe UI", 8.25F);
            this.treeListColumnView.FontColumnHeader = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.treeListColumnView.ForeColor = Color.Black;
            this.treeListColumnView.GridLineColorHorizontal = SystemColors.InactiveBorder;
            this.treeListColumnView.GridLineColorVertical = SystemColors.InactiveBorder;
            this.treeListColumnView.GridLines = GridLines.None;
            this.treeListColumnView.GroupBoxHeight = 35;
            this.treeListColumnView.GroupBoxText = "Drag a column header here to group by that column";
            this.treeListColumnView.GroupHeight = 48;
            this.treeListColumnView.HoverBackColor = SystemColors.HotTrack;
            this.treeListColumnView.Location = new Point(0, 0);
            this.treeListColumnView.MultiSelect = true;
            this.treeListColumnView.Name = "treeListColumnView";
            this.treeListColumnView.RangeSelect = false;
            office2010TreeListRenderer1.BackColorColumnHeaderFrom = Color.FromArgb(246, 248, 252);
            office2010TreeListRenderer1.BackColorColumnHeaderTo = Color.FromArgb(239, 242, 247);
            office2010TreeListRenderer1.BackColorGroupBox = Color.FromArgb(233, 237, 241);
            office2010TreeListRenderer1.ColorMoveIndicator = Color.FromArgb(0, 0, 128);
            office2010TreeListRenderer1.ColorResizeIndicator = Color.Black;
            office2010TreeListRenderer1.SortImageDown = ((Image)(resources.GetObject("office2010TreeListRenderer1.SortImageDown")));
            office2010TreeListRenderer1.SortImageUp = ((Image)(resources.GetObject("office2010TreeListRenderer1.SortImageUp")));
            office2010TreeListRenderer1.UseSelectionBackColor = false;
            this.treeListColumnView.Renderer = office2010TreeListRenderer1;
            this.treeListColumnView.RenderType = EnRenderType.Office2010;
            this.treeListColumnView.RowContextMenu = null;
            this.treeListColumnView.RowHeadersWidth = 22;
            this.treeListColumnView.RowHeight = 22;
            this.treeListColumnView.SelectionBackColor = SystemColors.Highlight;
            this.treeListColumnView.SelectionForeColor = SystemColors.ControlText;
            this.treeListColumnView.SelectionType = SelectionType.Row;
            this.treeListColumnView.ShowBorder = true;
            this.treeListColumnView.ShowColumnHeaders = true;
            this.treeListColumnView.ShowFilterRow = false;
            this.treeListColumnView.ShowGroupBox = false;
            this.treeListColumnView.ShowHeaderSelection = true;
            this.treeListColumnView.ShowRowHeaders = false;
            this.treeListColumnView.ShowSelection = true;
            this.treeListColumnView.ShowSelectionBorder = true;
            this.treeListColumnView.ShowSummaryRow = false;
            this.treeListColumnView.Size = new Size(410, 280);
            this.treeListColumnView.SummaryRowHeight = 45;
            this.treeListColumnView.TabIndex = 0;
            this.treeListColumnView.Text = "treeListView";
            this.treeListColumnView.TreeColumn = this.colVisible;
            this.treeListColumnView.TreeMode = true;
            this.treeListColumnView.WheelDelta = 120;
            // 
            // colVisible
            // 
            this.colVisible.AlignCellHorizontal = StringAlignment.Center;
            this.colVisible.AlignCellVertical = StringAlignment.Center;
            this.colVisible.AlignHeaderHorizontal = StringAlignment.Center;
            this.colVisible.AlignHeaderVertical = StringAlignment.Center;
            this.colVisible.AllowEdit = true;
            this.colVisible.AllowResize = false;
            this.colVisible.ColumnImage = null;
            this.colVisible.DataPropertyName = null;
            this.colVisible.Filter = null;
            this.colVisible.FormatString = "";
            this.colVisible.Grouped = false;
            this.colVisible.GroupLevel = -1;
            this.colVisible.HeaderFormatFlags = StringFormatFlags.NoWrap;
            this.colVisible.MinWidth = 25;
            this.colVisible.Name = "colVisible";
            this.colVisible.ShowCellSelection = false;
            this.colVisible.SortDirection = SortOrder.None;
            this.colVisible.Text = "";
            this.colVisible.TextNonDisplay = null;
            this.colVisible.Visible = true;
            this.colVisible.Width = 25;
            this.colVisible.WordWrap = false;
            // 
            // colColumn
            // 
            this.colColumn.AlignCellHorizontal = StringAlignment.Near;
            this.colColumn.AlignCellVertical = StringAlignment.Near;
            this.colColumn.AlignHeaderHorizontal = StringAlignment.Near;
            this.colColumn.AlignHeaderVertical = StringAlignment.Near;
            this.colColumn.AllowEdit = false;
            this.colColumn.AllowResize = true;
            this.colColumn.ColumnImage = null;
            this.colColumn.DataPropertyName = null;
            this.colColumn.Filter = null;
            this.colColumn.FormatString = "";
            this.colColumn.Grouped = false;
            this.colColumn.GroupLevel = -1;
            this.colColumn.HeaderFormatFlags = StringFormatFlags.NoWrap;
            this.colColumn.MinWidth = 0;
            this.colColumn.Name = "colColumn";
            this.colColumn.ShowCellSelection = false;
            this.colColumn.SortDirection = SortOrder.None;
            this.colColumn.Text = "";
            this.colColumn.TextNonDisplay = null;
            this.colColumn.Visible = true;
            this.colColumn.Width = 383;
            this.colColumn.WordWrap = false;
            // 
            // ColumnChooserControl
            // 
            this.Controls.Add(this.treeListColumnView);
            this.Name = "ColumnChooserControl";
            this.Size = new Size(410, 280);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
