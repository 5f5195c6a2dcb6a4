namespace SYSALIN.Controls.Grid.Render
{
    /// <summary>
    /// Which lines are drawn between the cells.
    /// </summary>
    public enum GridLines
    {
        None,
        Horizontal,
        Vertical,
        Both
    }
}
