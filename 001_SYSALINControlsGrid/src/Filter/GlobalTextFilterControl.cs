/*
 * Hosts a FilterTextBox docked inside a bordered panel and turns its search-state changes into
 * global filtering on the assigned TreeListView. Focus events tint the panel with FocusBackColor
 * and remember the previous back color while the box is idle, so it can be restored later.
 * Switching to Search turns the global filter off and reapplies column filters. Switching to
 * Searching makes the trimmed text the global filter value, then applies global and column
 * filters. TreeList must be assigned before the first state change, or the handler throws.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace SYSALIN.Controls.Grid.Filter
{
    /// <summary>
    /// Contains a text box that is used globally for search through all cells.
    /// </summary>
    [ToolboxBitmap( typeof( GlobalTextFilterControl ), "SYSALIN.Controls.Grid.Filter.GlobalTextFilterControl.ico" )]
    [ToolboxItem( true )]
    public class GlobalTextFilterControl : BorderControlBase
    {
        //--- field(s) ---
        private TreeListView treeList;
        private FilterTextBox filterTextBox;
        private Color focusBackColor = Color.FromArgb( 245, 190, 90 );
        /// <summary>
        /// Back color saved on focus while idle; restored when a search ends or focus leaves an
        /// idle box.
        /// </summary>
        private Color backColorOld = SystemColors.Control;

        /// <summary>
        /// The color to display on the back of the control when its <see cref="FilterTextBox"/> is in search-mode.
        /// </summary>
        public Color FocusBackColor
        {
            get { return focusBackColor; }
            set
            {
                if (focusBackColor == value)
                    return;

                focusBackColor = value;
            }
        }

        /// <summary>
        /// Specifies the <see cref="TreeListView"/> that is supposed to be affected by the global filter.
        /// </summary>
        public TreeListView TreeList
        {
            get { return treeList; }
            set { treeList = value; }
        }

        /// <summary>
        /// Creates a new instance of type <see cref="GlobalTextFilterControl"/>.
        /// </summary>
        public GlobalTextFilterControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns the <see cref="FilterTextBox"/>-object that is shown on the UI-control.
        /// </summary>
        public FilterTextBox GetTextBox()
        {
            return filterTextBox;
        }

        /// <summary>
        /// Draws the control's border.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }

        private void filterTextBox_SearchGotFocus(object sender, EventArgs e)
        {
            // Saved only in Search state, so refocusing during an active search doesn't overwrite
            // it with the focus color.
            if (filterTextBox.State == SearchState.Search)
                backColorOld = BackColor;

            BackColor = FocusBackColor;
        }

        private void filterTextBox_SearchLostFocus( object sender, EventArgs e )
        {
            // While Searching the highlight stays after focus loss, marking that a global filter
            // is active.
            if (filterTextBox.State == SearchState.Search)
                BackColor = backColorOld;
        }

        private void filterTextBox_SearchStateChanged(object sender,SearchFilterEventArgs e)
        {
            if (treeList == null)
                throw new ArgumentException( "Property TreeList not assigned" );

            if (e.State == SearchState.Search)
            {
                BackColor = backColorOld;
                
                filterTextBox.ResetText();

                // After ResetText the Text property returns "", because an empty or EmptyText box
                // counts as empty, so the stored value is "".
                treeList.GlobalFilter.Value = filterTextBox.Text.Trim();
                treeList.GlobalFilter.IsApplied = false;

                treeList.ResetFilters( treeList.Rows );
                treeList.ApplyColumnFilters( treeList.Rows );
            }
            else
            {
                BackColor = FocusBackColor;

                treeList.GlobalFilter.Value = filterTextBox.Text.Trim();
                treeList.GlobalFilter.IsApplied = true;

                treeList.ApplyGlobalFilter();
                // Column filters run last: ColumnFilter.Apply skips rows already hidden and only
                // hides more, narrowing the global result.
                treeList.ApplyColumnFilters( treeList.Rows );
            }

            treeList.Invalidate();
        }
        
        /// <summary>
        /// State is set to Search before SearchStateChanged is subscribed, so this assignment calls
        /// no handler and needs no TreeList.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GlobalTextFilterControl));
            this.filterTextBox = new FilterTextBox();
            this.SuspendLayout();
            // 
            // filterTextBox
            // 
            this.filterTextBox.ApplyOnTextChange = true;
            this.filterTextBox.BackColor = System.Drawing.Color.White;
            this.filterTextBox.BorderColor = System.Drawing.Color.FromArgb(165, 172, 181);
            this.filterTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.filterTextBox.EmptyText = "";
            this.filterTextBox.EmptyTextForeColor = System.Drawing.Color.Gray;
            this.filterTextBox.ImageSearch = ((System.Drawing.Image)(resources.GetObject("filterTextBox.ImageSearch")));
            this.filterTextBox.ImageSearching = ((System.Drawing.Image)(resources.GetObject("filterTextBox.ImageSearching")));
            this.filterTextBox.Location = new System.Drawing.Point(10, 10);
            this.filterTextBox.Name = "filterTextBox";
            this.filterTextBox.OffsetIcon = new System.Drawing.Point(1, 1);
            this.filterTextBox.OffsetText = new System.Drawing.Point(3, 4);
            this.filterTextBox.Size = new System.Drawing.Size(347, 21);
            this.filterTextBox.State = SYSALIN.Controls.Grid.Filter.SearchState.Search;
            this.filterTextBox.TabIndex = 0;
            this.filterTextBox.SearchGotFocus += new System.EventHandler(this.filterTextBox_SearchGotFocus);
            this.filterTextBox.SearchLostFocus += new System.EventHandler(this.filterTextBox_SearchLostFocus);
            this.filterTextBox.SearchStateChanged += new System.EventHandler<SYSALIN.Controls.Grid.Filter.SearchFilterEventArgs>(this.filterTextBox_SearchStateChanged);
            // 
            // GlobalTextFilterControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.filterTextBox);
            this.DoubleBuffered = true;
            this.Name = "GlobalTextFilterControl";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.Size = new System.Drawing.Size(367, 39);
            this.ResumeLayout(false);
        }
    }
}
