using System.Drawing;

namespace SYSALIN.Controls.Grid.Render
{
    // SKELETON: to be written (issue 4).
    public class Office2010TreeListRenderer : Office2007TreeListRenderer
    {
        public Color BackColorColumnHeaderFrom { get; set; }
        public Color BackColorColumnHeaderTo { get; set; }
        public Image SortImageDown { get; set; }
        public Image SortImageUp { get; set; }
    }
}
