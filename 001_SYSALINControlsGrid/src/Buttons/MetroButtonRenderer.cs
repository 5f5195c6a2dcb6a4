using System.Drawing;
using SYSALIN.Controls.Grid.Render;

namespace SYSALIN.Controls.Grid.Buttons
{
    /// <summary>
    /// Flat light-grey buttons that take the scheme colour (with white text) on hover and a darker
    /// shade of it when pressed.
    /// </summary>
    public class MetroButtonRenderer : ButtonRendererBase
    {
        public MetroButtonRenderer()
        {
            ApplyColorScheme(MetroScheme.Orange);
        }

        /// <summary>
        /// Orange, Red, Blue and Black have their own colour; any other value keeps the current one.
        /// </summary>
        public void ApplyColorScheme(MetroScheme scheme)
        {
            Color c;
            switch (scheme)
            {
                case MetroScheme.Orange: c = Color.FromArgb(240, 130, 40); break;
                case MetroScheme.Red: c = Color.FromArgb(205, 45, 45); break;
                case MetroScheme.Blue: c = Color.FromArgb(40, 120, 205); break;
                case MetroScheme.Black: c = Color.FromArgb(60, 60, 60); break;
                default: return;
            }
            Color dark = Blend(c, Color.Black, 0.25);
            Color back = Color.FromArgb(240, 240, 240);
            SetColors(back, back, c, c, dark, dark, Color.FromArgb(200, 200, 200), dark, Color.FromArgb(40, 40, 40), Color.White);
        }
    }
}
