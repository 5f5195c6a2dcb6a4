using System;

namespace SYSALIN.Controls.Grid.Filter
{
    /// <summary>
    /// Represents the event arguments of a search filter.
    /// </summary>
    public class SearchFilterEventArgs : EventArgs
    {
        private SearchState state;

        /// <summary>
        /// Gets the state of the search filter.
        /// </summary>
        public SearchState State
        {
            get { return state; }
            set { state = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchFilterEventArgs"/> class.
        /// </summary>
        /// <param name="state">Search state</param>
        public SearchFilterEventArgs(SearchState state)
        {
            this.state = state;
        }
    }
}
