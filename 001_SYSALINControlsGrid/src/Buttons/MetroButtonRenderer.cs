using System;
using SYSALIN.Controls.Grid.Render;

namespace SYSALIN.Controls.Grid.Buttons
{
    // SKELETON: to be written (issue 7).
    public class MetroButtonRenderer : ButtonRendererBase
    {
        public void ApplyColorScheme(MetroScheme scheme) { }
    }
}
