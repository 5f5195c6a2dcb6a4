namespace SYSALIN.Controls.Common
{
    /// <summary>
    /// The tile colours that TileColorProvider knows.
    /// </summary>
    public enum EnTileColor
    {
        Cyan,
        Blue,
        Orange,
        Red,
        Green,
        Gray,
        Violet,
        Purple
    }
}
