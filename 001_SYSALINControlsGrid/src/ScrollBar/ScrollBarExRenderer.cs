namespace SYSALIN.Controls.Grid.ScrollBar
{
    // SKELETON: to be written (issue 4).
    public class ScrollBarExRenderer
    {
    }
}
