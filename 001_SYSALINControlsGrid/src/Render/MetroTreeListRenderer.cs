using System;

namespace SYSALIN.Controls.Grid.Render
{
    // SKELETON: to be written (issue 4).
    public class MetroTreeListRenderer : Office2007TreeListRenderer
    {
        public void ApplyColorScheme(MetroScheme scheme) { }
    }
}
