using SYSALIN.Controls.Common;

namespace SYSALIN.Controls.Grid.Render
{
    /// <summary>
    /// A control that draws in one of the render types, with a Metro colour scheme.
    /// </summary>
    public interface IRenderSupport
    {
        EnRenderType RenderType { get; set; }
        MetroScheme MetroColorScheme { get; set; }
    }
}
