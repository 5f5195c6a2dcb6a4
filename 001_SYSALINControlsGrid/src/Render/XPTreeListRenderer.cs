namespace SYSALIN.Controls.Grid.Render
{
    // SKELETON: to be written (issue 4).
    public class XPTreeListRenderer : Office2007TreeListRenderer
    {
    }
}
