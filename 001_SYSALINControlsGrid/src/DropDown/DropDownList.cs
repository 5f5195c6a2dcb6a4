/*
 * Hosts a TreeListView in a user control and turns a row pick into a DropDownSelection for its
 * host. A click, a double-click or Enter reaches OnSelection. Which mouse gesture counts depends
 * on MouseSelectionType. DoSelectionInternal then builds the selection from the row's first cell
 * and passes it to the host's DoSelection. Escape asks the host to hide the list. SetHost must be
 * called before any selection or Escape arrives, since both use the stored host.
 */
using System.Windows.Forms;
using SYSALIN.Controls.Grid.Data;
using SYSALIN.Controls.Grid.Events;

namespace SYSALIN.Controls.Grid.DropDown
{
    public class DropDownList : UserControl, IDropDownList
    {
        /// <summary>
        /// Write-only from outside; the clicks only react when this matches their gesture.
        /// </summary>
        private EnMouseSelectionType mouseSelectionType;

        public EnMouseSelectionType MouseSelectionType
        {
            set
            {
                if (mouseSelectionType == value)
                    return;
                mouseSelectionType = value;
            }
        }

        private IDropDownHost dropDownHost;
        private TreeListView treeListView;

        public DropDownList()
        {
            InitializeComponent();
        }

        public TreeListView GetTreeListView()
        {
            return treeListView;
        }

        public void AddColumn(TreeListColumn column)
        {
            treeListView.Columns.Add(column);
        }

        public void SetHost(IDropDownHost host)
        {
            dropDownHost = host;
        }

        protected virtual void OnSelection(TreeListElement selectedElement)
        {
            DoSelectionInternal(selectedElement);
        }

        internal void DoSelectionInternal(TreeListElement selectedElement)
        {
            // Only rows produce a selection; any other element is ignored.
            if (!(selectedElement is TreeListRow))
                return;
            TreeListRow row = (TreeListRow)selectedElement;
            // Text, image and value of the first cell alone make up the selection, whatever the
            // other columns hold.
            TreeListCell sel = row.Cells[0];
            dropDownHost.DoSelection(new DropDownSelection(sel.Text, sel.CellImage, sel.Value));
        }

        private void treeListView_DoubleClickElement(object sender, TreeListElementEventArgs e)
        {
            if (mouseSelectionType != EnMouseSelectionType.DoubleClick)
                return;
            OnSelection(e.RelatedElement);
        }

        private void treeListView_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter takes the first selected element and does nothing when none is selected.
            if (e.KeyChar == '\r' && treeListView.SelectedElements.Count > 0)
            {
                OnSelection(treeListView.SelectedElements[0]);
            }
            if (e.KeyChar == (char)Keys.Escape)
            {
                dropDownHost.HideDropDown();
                return;
            }
        }

        /// <summary>
        /// With the type set to DoubleClick, a single click is ignored here.
        /// </summary>
        private void treeListView_ClickElement(object sender, TreeListElementEventArgs e)
        {
            if (mouseSelectionType != EnMouseSelectionType.Click)
                return;
            OnSelection(e.RelatedElement);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DropDownList));
            SYSALIN.Controls.Grid.Render.Office2007TreeListRenderer office2007TreeListRenderer1 = new SYSALIN.Controls.Grid.Render.Office2007TreeListRenderer();
            this.treeListView = new TreeListView();
            this.SuspendLayout();
            // 
            // treeListView
            // 
            this.treeListView.AllowDrag = false;
            this.treeListView.AllowReorderColumns = true;
            this.treeListView.AllowResizeColumns = true;
            this.treeListView.AllowResizeRows = false;
            this.treeListView.AllowSort = true;
            this.treeListView.AlphaBackColor = 255;
            this.treeListView.AlternatingRowColor = System.Drawing.Color.Empty;
            this.treeListView.AutoGenerateBoundColumns = false;
            this.treeListView.BackColor = System.Drawing.Color.Transparent;
            this.treeListView.BusyWaitImage = ((System.Drawing.Image)(resources.GetObject("treeListView.BusyWaitImage")));
            this.treeListView.BusyWaitText = "Loading data...";
            this.treeListView.ChildRowIndent = 18;
            this.treeListView.ColumnAdjustMode = SYSALIN.Controls.Grid.Data.ColumnAdjustMode.Proportional;
            this.treeListView.ColumnHeadersHeight = 23;
            this.treeListView.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeListView.FixedColumnCount = 0;
            this.treeListView.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.treeListView.FontColumnHeader = new System.Drawing.Font("Segoe UI", 8.25F);
            this.treeListView.ForeColor = System.Drawing.Color.Black;
            this.treeListView.GridLineColorHorizontal = System.Drawing.SystemColors.InactiveBorder;
            this.treeListView.GridLineColorVertical = System.Drawing.SystemColors.InactiveBorder;
            this.treeListView.GridLines = SYSALIN.Controls.Grid.Render.GridLines.None;
            this.treeListView.GroupBoxHeight = 35;
            this.treeListView.GroupBoxText = "Drag a column header here to group by that column";
            this.treeListView.GroupHeight = 23;
            this.treeListView.HotTracking = true;
            this.treeListView.HoverBackColor = System.Drawing.SystemColors.HotTrack;
            this.treeListView.Location = new System.Drawing.Point(0, 0);
            this.treeListView.MultiSelect = false;
            this.treeListView.Name = "treeListView";
            this.treeListView.RangeSelect = true;
            office2007TreeListRenderer1.BackColorGroupBox = System.Drawing.Color.LightGray;
            office2007TreeListRenderer1.ColorMoveIndicator = System.Drawing.Color.FromArgb(0, 0, 128);
            office2007TreeListRenderer1.ColorResizeIndicator = System.Drawing.Color.Black;
            office2007TreeListRenderer1.UseSelectionBackColor = false;
            this.treeListView.Renderer = office2007TreeListRenderer1;
            this.treeListView.RenderType = SYSALIN.Controls.Common.EnRenderType.Office2007;
            this.treeListView.RowHeadersWidth = 22;
            this.treeListView.RowHeight = 22;
            this.treeListView.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            this.treeListView.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.treeListView.SelectionType = SYSALIN.Controls.Grid.Data.SelectionType.Row;
            this.treeListView.ShowColumnHeaders = true;
            this.treeListView.ShowGroupBox = false;
            this.treeListView.ShowRowHeaders = false;
            this.treeListView.ShowSummaryRow = false;
            this.treeListView.Size = new System.Drawing.Size(254, 237);
            this.treeListView.SummaryRowHeight = 45;
            this.treeListView.TabIndex = 0;
            this.treeListView.Text = "treeListView1";
            this.treeListView.TreeColumn = null;
            this.treeListView.TreeMode = true;
            this.treeListView.DoubleClickElement += new SYSALIN.Controls.Grid.Events.DoubleClickEventHandler(this.treeListView_DoubleClickElement);
            this.treeListView.ClickElement += new SYSALIN.Controls.Grid.Events.ClickEventHandler(this.treeListView_ClickElement);
            this.treeListView.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.treeListView_KeyPress);
            // 
            // DropDownList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.treeListView);
            this.Name = "DropDownList";
            this.Size = new System.Drawing.Size(254, 237);
            this.ResumeLayout(false);
        }
    }
}
