using SYSALIN.Controls.Grid.Data;

namespace SYSALIN.Controls.Grid.Cells
{
    // SKELETON: to be written (issue 6).
    public class ButtonCell : TreeListCell
    {
    }
}
