namespace SYSALIN.Controls.Common
{
    /// <summary>
    /// The drawing style of the grid and its controls.
    /// </summary>
    public enum EnRenderType
    {
        Office2007,
        Office2010,
        Office2010Light,
        Metro
    }
}
