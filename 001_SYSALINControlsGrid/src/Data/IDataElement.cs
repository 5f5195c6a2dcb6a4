namespace SYSALIN.Controls.Grid.Data
{
    /// <summary>
    /// An element that holds data: a row or a cell.
    /// </summary>
    public interface IDataElement
    {
    }
}
