namespace SYSALIN.Controls.Grid.Buttons
{
    // SKELETON: to be written (issue 7).
    public class OfficeButtonRenderer : ButtonRendererBase
    {
    }
}
