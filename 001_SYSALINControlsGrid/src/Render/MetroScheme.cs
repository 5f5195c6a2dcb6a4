namespace SYSALIN.Controls.Grid.Render
{
    /// <summary>
    /// The colour schemes of the Metro render type.
    /// </summary>
    public enum MetroScheme
    {
        Orange,
        Red,
        Blue,
        Black
    }
}
