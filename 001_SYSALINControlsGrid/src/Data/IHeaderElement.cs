namespace SYSALIN.Controls.Grid.Data
{
    /// <summary>
    /// An element with a header that is marked while one of its cells is selected: a row or a column.
    /// </summary>
    public interface IHeaderElement
    {
        bool IsHeaderSelected { get; set; }
    }
}
