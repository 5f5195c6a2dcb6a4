using SYSALIN.Controls.Grid.Data;

namespace SYSALIN.Controls.Grid.Filter
{
    /// <summary>
    /// Basic implementation of a cell filter.
    /// A filter is used to hide/display rows depending on their content (e.g. hide all rows that do not contain 'xyz' at a particular column).
    /// </summary>
    public class FilterBase
    {
        //--- field(s) ---
        private TreeListView treeList;
        private bool isApplied;
        private object value;
        private EnFiltermode filterMode = EnFiltermode.FilterAndTrace;
        private TextTraceSettings traceSettings = new TextTraceSettings();

        /// <summary>
        /// Contains settings that are used for rendering the trace search results (if the FilterMode is set to something containing any type of trace).
        /// </summary>
        public TextTraceSettings TraceSettings
        {
            get { return traceSettings; }
            set
            {
                if (traceSettings == value)
                    return;

                traceSettings = value;
            }
        }

        /// <summary>
        /// Evaluates whether tracing is turned on.
        /// </summary>
        public bool IsTraceMode
        {
            get { return filterMode == EnFiltermode.FilterAndTrace || filterMode == EnFiltermode.Trace; }
        }

        /// <summary>
        /// The <see cref="TreeListView"/> that this filter is used for.
        /// </summary>
        public TreeListView TreeList
        {
            get { return treeList; }
        }

        /// <summary>
        /// Specifies whether filtering is turned on (true) or off (false).
        /// </summary>
        public bool IsApplied
        {
            get { return isApplied; }
            set { isApplied = value; }
        }

        /// <summary>
        /// A value that is used to filter columns.
        /// </summary>
        public object Value
        {
            get { return value; }
            set { this.value = value; }
        }

        /// <summary>
        /// A value that determines whether filtering and/or tracing is turned on.
        /// </summary>
        public EnFiltermode FilterMode
        {
            get { return filterMode; }
            set { filterMode = value; }
        }

        /// <summary>
        /// Creates a new instance of <see cref="FilterBase"/> that is associated with the specified <see cref="TreeListView"/>.
        /// </summary>
        /// <param name="treeList">The <see cref="TreeListView"/> that is supposed to use this filter.</param>
        public FilterBase( TreeListView treeList )
        {
            this.treeList = treeList;
        }

        /// <summary>
        /// Evaluates whether the specified <see cref="TreeListCell"/> matches the filter specified by <see cref="Value"/>.
        /// </summary>
        /// <param name="cell">The cell that is supposed to be evaluated.</param>
        /// <returns>Returns true if the cell matches the filter, and false otherwise.</returns>
        public virtual bool Evaluate( TreeListCell cell )
        {
            // A null cell value or a null filter value never matches, so an unset filter hides
            // every row it is evaluated on.
            if (cell.Value == null || value == null)
                return false;

            // Case-insensitive substring match on the string forms; an empty filter string matches
            // any non-null cell.
            return cell.Value.ToString().ToLower().Contains( Value.ToString().ToLower() );
        }

        /// <summary>
        /// Applies the filter to the specified rows (hide all cells which do not match the filter).
        /// </summary>
        /// <param name="rows">The rows whose cells are supposed to be filtered.</param>
        public virtual void Apply( TreeListRowCollection rows )
        {
            // A filter that is not applied leaves visibility and row links untouched.
            if (!IsApplied)
                return;

            foreach (TreeListRow row in rows)
            {
                // Every row is made visible first, so rows hidden by an earlier pass are reset
                // before this filter decides.
                row.Visible = true;

                // Row links and the selection index are cleared here; the grid has to rebuild them
                // after filtering.
                row.PreviousRow = null;
                row.NextRow = null;

                row.SelectionIndex = 0;

                // In pure trace mode rows stay visible and matches are only highlighted.
                if (filterMode == EnFiltermode.Trace)
                    continue;

                foreach (TreeListColumn column in TreeList.Columns)
                {
                    if (!column.Visible)
                        continue;

                    // A row stays visible as soon as one visible column matches. If there are no
                    // visible columns, the row stays visible.
                    if (Evaluate( row.GetCell( column ) ))
                    {
                        row.Visible = true;
                        break;
                    }
                    else
                        row.Visible = false;
                }
            }
        }
    }
}
