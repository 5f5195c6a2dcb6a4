using System;
using SYSALIN.Controls.Grid.Render;

namespace SYSALIN.Controls.Grid.ScrollBar
{
    // SKELETON: to be written (issue 4).
    public class ScrollBarExRendererMetro : ScrollBarExRenderer
    {
        public void ApplyColorScheme(MetroScheme scheme) { }
    }
}
