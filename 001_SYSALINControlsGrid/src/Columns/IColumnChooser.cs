namespace SYSALIN.Controls.Grid.Columns
{
    /// <summary>
    /// A control in which the user picks the visible columns.
    /// </summary>
    public interface IColumnChooser
    {
    }
}
