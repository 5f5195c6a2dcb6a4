using System.ComponentModel;
using System.Windows.Forms;
using SYSALIN.Controls.Grid.Data;


namespace SYSALIN.Controls.Grid.Filter
{
    /// <summary>
    /// A UI-element that can be used to define <see cref="ColumnFilter"/> values for the particular column.
    /// </summary>
    /// <remarks>
    /// This implementation contains a label for displaying the filter's name and a <see cref="FilterTextBox"/> for value input.
    /// </remarks>
    [ToolboxItem( false )]
    public class TextFilterControl : BorderControlBase, IFilterControl
    {
        TreeListColumn column;
        TreeListView treeList;
        private Label lblFilterText;
        private FilterTextBox filterTextBox;

        /// <summary>
        /// Gets / sets the caption displayed above the input control.
        /// </summary>
        public string Caption
        {
            get { return lblFilterText.Text; }
            set { lblFilterText.Text = value; }
        }

        /// <summary>
        /// Creates a new instance of type <see cref="TextFilterControl"/>.
        /// </summary>
        public TextFilterControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes the UI-control using the specified parameters.
        /// </summary>
        /// <param name="treeList">The TreeListView object that the control is displayed on (used to access the filter object that straight this filter control).</param>
        /// <param name="column">The column that is supposed to be filtered (and where the filter information is being set up)</param>
        public virtual void Initialize(TreeListView treeList, TreeListColumn column)
        {
            this.treeList = treeList;
            this.column = column;

            // A null filter value shows as empty text and the search icon.
            var value = column.Filter.Value == null ? "" : column.Filter.Value.ToString();

            filterTextBox.Text = value;
            filterTextBox.SetStateInternal(string.IsNullOrEmpty( value ) ? SearchState.Search : SearchState.Searching);
        }

        /// <summary>
        /// Gets the object holding the input of the filter UI.
        /// </summary>
        public FilterTextBox GetFilterTextBox()
        {
            return filterTextBox;
        }

        /// <summary>
        /// Filters the column that is affected by this control.
        /// </summary>
        protected virtual void ApplyFilter(bool applied)
        {
            column.Filter.IsApplied = applied;
            // Removing the filter also clears its value, so the dialog reopens empty.
            column.Filter.Value = applied ? filterTextBox.Text : null;
            
            // The panel is hidden, then all rows reset and the global filter applied before the
            // column filters, which can only hide more.
            treeList.HideColumnFilter();
            treeList.ResetFilters(treeList.Rows);
            treeList.ApplyGlobalFilter();
            treeList.ApplyColumnFilters(treeList.Rows);
            
            treeList.Invalidate();
        }

        private void filterTextBox_SearchStateChanged(object sender, SearchFilterEventArgs e)
        {
            ApplyFilter(e.State == SearchState.Searching);
        }

        /// <summary>
        /// Focuses when opening.
        /// </summary>
        protected override void OnLoad(System.EventArgs e)
        {
            filterTextBox.GetTextBox().Focus();
            base.OnLoad(e);
        }

        private void InitializeComponent()
        {
            this.lblFilterText = new System.Windows.Forms.Label();
            this.filterTextBox = new FilterTextBox();
            this.SuspendLayout();
            // 
            // lblFilterText
            // 
            this.lblFilterText.AutoSize = true;
            this.lblFilterText.Location = new System.Drawing.Point(13, 9);
            this.lblFilterText.Name = "lblFilterText";
            this.lblFilterText.Size = new System.Drawing.Size(149, 13);
            this.lblFilterText.TabIndex = 0;
            this.lblFilterText.Text = "Filter-condition for this column:";
            // 
            // filterTextBox
            // 
            this.filterTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.filterTextBox.ApplyOnTextChange = false;
            this.filterTextBox.BackColor = System.Drawing.Color.White;
            this.filterTextBox.BorderColor = System.Drawing.Color.FromArgb(165, 172, 181);
            this.filterTextBox.Location = new System.Drawing.Point(16, 25);
            this.filterTextBox.Name = "filterTextBox";
            this.filterTextBox.Size = new System.Drawing.Size(253, 20);
            this.filterTextBox.State = SYSALIN.Controls.Grid.Filter.SearchState.Search;
            this.filterTextBox.TabIndex = 4;
            this.filterTextBox.SearchStateChanged += new System.EventHandler<SYSALIN.Controls.Grid.Filter.SearchFilterEventArgs>(this.filterTextBox_SearchStateChanged);
            // 
            // TextFilterControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.filterTextBox);
            this.Controls.Add(this.lblFilterText);
            this.Name = "TextFilterControl";
            this.Size = new System.Drawing.Size(283, 66);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
