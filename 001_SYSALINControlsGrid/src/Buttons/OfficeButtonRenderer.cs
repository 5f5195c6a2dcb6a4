using System.Drawing;
using System.Windows.Forms;
using SYSALIN.Controls.Common;

namespace SYSALIN.Controls.Grid.Buttons
{
    /// <summary>
    /// The default button renderer: blue gradients for Office2007, flatter silver for Office2010,
    /// lighter grey for Office2010Light; hover and pressed are warm (orange) tones.
    /// </summary>
    public class OfficeButtonRenderer : ButtonRendererBase
    {
        /// <summary>
        /// Starts with the Office2007 colours, since a renderer may be used before Initialize.
        /// </summary>
        public OfficeButtonRenderer()
        {
            ApplyRenderType(EnRenderType.Office2007);
        }

        public override void Initialize(Control owner, EnRenderType renderType)
        {
            base.Initialize(owner, renderType);
            ApplyRenderType(renderType);
        }

        /// <summary>
        /// Office2010 and Office2010Light have their own colours; any other type gets Office2007.
        /// </summary>
        private void ApplyRenderType(EnRenderType type)
        {
            switch (type)
            {
                case EnRenderType.Office2010:
                    SetColors(Color.FromArgb(250, 251, 252), Color.FromArgb(232, 236, 241), Color.FromArgb(255, 242, 200), Color.FromArgb(255, 228, 150),
                        Color.FromArgb(252, 210, 130), Color.FromArgb(248, 196, 110), Color.FromArgb(171, 181, 195), Color.FromArgb(230, 190, 90),
                        Color.FromArgb(30, 57, 91), Color.FromArgb(30, 57, 91));
                    break;
                case EnRenderType.Office2010Light:
                    SetColors(Color.White, Color.FromArgb(246, 246, 246), Color.FromArgb(255, 250, 228), Color.FromArgb(255, 238, 185),
                        Color.FromArgb(255, 228, 160), Color.FromArgb(253, 215, 140), Color.FromArgb(205, 205, 205), Color.FromArgb(240, 205, 120),
                        Color.FromArgb(60, 60, 60), Color.FromArgb(60, 60, 60));
                    break;
                default:
                    SetColors(Color.FromArgb(245, 249, 255), Color.FromArgb(196, 216, 242), Color.FromArgb(255, 248, 215), Color.FromArgb(255, 204, 100),
                        Color.FromArgb(252, 188, 115), Color.FromArgb(248, 150, 60), Color.FromArgb(125, 162, 206), Color.FromArgb(220, 165, 75),
                        Color.FromArgb(21, 66, 139), Color.FromArgb(21, 66, 139));
                    break;
            }
        }
    }
}
