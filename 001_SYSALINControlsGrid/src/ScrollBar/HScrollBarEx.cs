using System.Windows.Forms;

namespace SYSALIN.Controls.Grid.ScrollBar
{
    // SKELETON: to be written (issue 4).
    public class HScrollBarEx : HScrollBar
    {
        public int WheelSize { get; set; }
        public ScrollBarExRenderer Renderer { get; set; }
    }
}
