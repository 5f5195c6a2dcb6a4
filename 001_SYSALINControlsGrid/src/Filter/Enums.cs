namespace SYSALIN.Controls.Grid.Filter
{
    /// <summary>
    /// Whether a filter hides the rows that don't match, marks the matches, or both.
    /// </summary>
    public enum EnFiltermode
    {
        Filter,
        Trace,
        FilterAndTrace
    }

    /// <summary>
    /// How a bound object's value is matched against the filter value.
    /// </summary>
    public enum EnMatchingType
    {
        Contains,
        StartsWith
    }

    /// <summary>
    /// Search: waiting for a search; Searching: a search is under way.
    /// </summary>
    public enum SearchState
    {
        Search,
        Searching
    }
}
