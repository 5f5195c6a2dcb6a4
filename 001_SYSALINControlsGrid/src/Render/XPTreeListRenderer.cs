/*
 * Hands one fixed palette and a group-box colour to TreeListRendererBase and overrides nothing, so
 * every part of the grid is drawn by the base methods with these colours.
 */
using System.Drawing;

namespace SYSALIN.Controls.Grid.Render
{
    /// <summary>
    /// The classic XP look: beige headers with an orange hot state, plus/minus boxes, blue
    /// selection. Checkbox cells show XP images under it.
    /// </summary>
    public class XPTreeListRenderer : TreeListRendererBase
    {
        /// <summary>
        /// Triangles keeps its default false, so PaintGlyph draws boxes; the pressed and selection
        /// pairs are equal, so Fill paints them flat with a solid brush. The last argument becomes
        /// BackColorGroupBox.
        /// </summary>
        public XPTreeListRenderer()
            : base(new Palette
            {
                HeaderFrom = Color.FromArgb(255, 255, 255), HeaderTo = Color.FromArgb(235, 234, 219),
                HotFrom = Color.FromArgb(255, 255, 255), HotTo = Color.FromArgb(249, 214, 146),
                PressedFrom = Color.FromArgb(222, 223, 216), PressedTo = Color.FromArgb(222, 223, 216),
                HeaderSelectedFrom = Color.FromArgb(250, 250, 246), HeaderSelectedTo = Color.FromArgb(226, 212, 170),
                HeaderLine = Color.FromArgb(199, 197, 178), HeaderText = Color.Black,
                SelectionFrom = Color.FromArgb(193, 210, 238), SelectionTo = Color.FromArgb(193, 210, 238),
                SelectionBorder = Color.FromArgb(49, 106, 197),
                Glyph = Color.Black, GlyphBackFrom = Color.White, GlyphBackTo = Color.FromArgb(220, 219, 206),
                GlyphBorder = Color.FromArgb(128, 128, 128), Accent = Color.FromArgb(49, 106, 197),
                Border = Color.FromArgb(127, 157, 185), GroupText = Color.Black, Focus = Color.Black
            }, Color.FromArgb(236, 233, 216))
        {
        }
    }
}
