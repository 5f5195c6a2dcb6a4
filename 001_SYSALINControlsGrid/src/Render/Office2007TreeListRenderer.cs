/*
 * Gives the Office 2007 look purely as data: every colour is set once in the palette built by the
 * constructor, and the drawing itself comes from TreeListRendererBase.
 */
using System.Drawing;

namespace SYSALIN.Controls.Grid.Render
{
    /// <summary>
    /// Blue-grey gradient headers, orange hot and selected states, plus/minus boxes. The grid's
    /// default renderer.
    /// </summary>
    public class Office2007TreeListRenderer : TreeListRendererBase
    {
        /// <summary>
        /// Unlike the Metro and Office2010 renderers, this one keeps no reference to its palette
        /// and offers no scheme or colour property, so its colours stay as constructed; the second
        /// base argument is a colour passed apart from the palette.
        /// </summary>
        public Office2007TreeListRenderer()
            : base(new Palette
            {
                HeaderFrom = Color.FromArgb(249, 252, 253), HeaderTo = Color.FromArgb(211, 219, 233),
                HotFrom = Color.FromArgb(255, 248, 222), HotTo = Color.FromArgb(255, 226, 150),
                PressedFrom = Color.FromArgb(255, 214, 130), PressedTo = Color.FromArgb(252, 186, 80),
                HeaderSelectedFrom = Color.FromArgb(249, 223, 165), HeaderSelectedTo = Color.FromArgb(241, 193, 95),
                HeaderLine = Color.FromArgb(158, 182, 206), HeaderText = Color.FromArgb(21, 66, 139),
                SelectionFrom = Color.FromArgb(255, 241, 196), SelectionTo = Color.FromArgb(255, 216, 120),
                SelectionBorder = Color.FromArgb(219, 181, 90),
                Glyph = Color.FromArgb(40, 60, 90), GlyphBackFrom = Color.White, GlyphBackTo = Color.FromArgb(214, 225, 240),
                GlyphBorder = Color.FromArgb(120, 145, 180), Accent = Color.FromArgb(101, 147, 207),
                Border = Color.FromArgb(101, 147, 207), GroupText = Color.FromArgb(21, 66, 139), Focus = Color.FromArgb(60, 60, 60)
            }, Color.FromArgb(221, 231, 245))
        {
        }
    }
}
