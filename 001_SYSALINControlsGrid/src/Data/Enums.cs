namespace SYSALIN.Controls.Grid.Data
{
    /// <summary>
    /// Whether whole rows or single cells are selected.
    /// </summary>
    public enum SelectionType
    {
        Row,
        Cell
    }

    /// <summary>
    /// Absolute keeps the column widths; Proportional stretches them over the grid's width.
    /// </summary>
    public enum ColumnAdjustMode
    {
        Absolute,
        Proportional
    }

    /// <summary>
    /// The part of the grid that a point hits; None when it hits nothing.
    /// </summary>
    public enum TreeListElementType
    {
        None,
        Row,
        RowHeader,
        ColumnHeader,
        RowColumnHeader,
        Group,
        GroupHeader,
        RowDetailsExpansionIndicator
    }
}
