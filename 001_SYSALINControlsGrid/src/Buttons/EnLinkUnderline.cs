namespace SYSALIN.Controls.Grid.Buttons
{
    /// <summary>
    /// When a link's text is underlined.
    /// </summary>
    public enum EnLinkUnderline
    {
        Always,
        OnHover,
        Never
    }
}
