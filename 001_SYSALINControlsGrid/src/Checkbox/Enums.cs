namespace SYSALIN.Controls.Grid.Checkbox
{
    /// <summary>
    /// Where the box stands beside the text.
    /// </summary>
    public enum CheckBoxPosition
    {
        Left,
        Right,
        Top,
        Bottom
    }

    /// <summary>
    /// The set of images the box is drawn with.
    /// </summary>
    public enum CheckBoxStyle
    {
        XP,
        Vista,
        Office,
        Metro
    }
}
