using System.Drawing;
using SYSALIN.Controls.Grid.ScrollBar;

namespace SYSALIN.Controls.Grid.Render
{
    /// <summary>
    /// Flat white headers and triangle glyphs; hot, pressed, selected states and lines take the
    /// accent colour of the Metro scheme.
    /// </summary>
    public class MetroTreeListRenderer : TreeListRendererBase
    {
        private readonly Palette palette;
        private readonly ScrollBarExRendererMetro scrollBarRenderer = new ScrollBarExRendererMetro();

        public MetroTreeListRenderer()
            : this(new Palette
            {
                HeaderFrom = Color.White, HeaderTo = Color.White,
                HeaderLine = Color.FromArgb(210, 210, 210), HeaderText = Color.FromArgb(51, 51, 51),
                Glyph = Color.FromArgb(51, 51, 51), GlyphBorder = Color.FromArgb(120, 120, 120),
                GlyphBackFrom = Color.White, GlyphBackTo = Color.White,
                GroupText = Color.FromArgb(51, 51, 51), Triangles = true
            })
        {
        }

        private MetroTreeListRenderer(Palette palette)
            : base(palette, Color.FromArgb(243, 243, 243))
        {
            this.palette = palette;
            ApplyColorScheme(MetroScheme.Orange);
        }

        /// <summary>
        /// Takes the scheme's accent colour for this renderer and for its scroll-bar renderer.
        /// </summary>
        public void ApplyColorScheme(MetroScheme scheme)
        {
            Color accent;
            switch (scheme)
            {
                case MetroScheme.Red: accent = Color.FromArgb(229, 20, 0); break;
                case MetroScheme.Blue: accent = Color.FromArgb(27, 161, 226); break;
                case MetroScheme.Black: accent = Color.FromArgb(64, 64, 64); break;
                default: accent = Color.FromArgb(240, 150, 9); break;
            }
            palette.Accent = palette.Border = palette.SelectionBorder = palette.Focus = accent;
            palette.HotFrom = palette.HotTo = Blend(accent, Color.White, 0.85);
            palette.PressedFrom = palette.PressedTo = Blend(accent, Color.White, 0.55);
            palette.HeaderSelectedFrom = palette.HeaderSelectedTo = Blend(accent, Color.White, 0.7);
            palette.SelectionFrom = palette.SelectionTo = Blend(accent, Color.White, 0.75);
            scrollBarRenderer.ApplyColorScheme(scheme);
        }

        /// <summary>
        /// Always the same scroll-bar renderer, so a later scheme change reaches the scroll bars
        /// that hold it.
        /// </summary>
        public override ScrollBarExRenderer GetScrollBarRenderer()
        {
            return scrollBarRenderer;
        }
    }
}
