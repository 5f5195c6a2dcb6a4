/*
 * Holds two palettes over one set of base drawing code and lets the Colors override pick between
 * them on each access, so switching the grid's RenderType between Office2010 and Office2010Light
 * takes effect without a new renderer. The normal palette is the one handed to the base; the light
 * one starts as its copy.
 */
using System.Drawing;
using System.Windows.Forms;
using SYSALIN.Controls.Common;

namespace SYSALIN.Controls.Grid.Render
{
    /// <summary>
    /// Pale headers, yellow hot and selected states, triangle glyphs. Serves both Office2010
    /// render types: while the grid's RenderType is Office2010Light it draws with a whiter,
    /// greyer palette.
    /// </summary>
    public class Office2010TreeListRenderer : TreeListRendererBase
    {
        private readonly Palette normal;
        /// <summary>
        /// Differs from normal only in header, group text, accent and border colours; hot, pressed,
        /// selection and glyph colours are the copied ones.
        /// </summary>
        private readonly Palette light;

        public Office2010TreeListRenderer()
            : this(new Palette
            {
                HeaderFrom = Color.FromArgb(246, 248, 252), HeaderTo = Color.FromArgb(239, 242, 247),
                HotFrom = Color.FromArgb(255, 249, 220), HotTo = Color.FromArgb(253, 234, 160),
                PressedFrom = Color.FromArgb(253, 226, 140), PressedTo = Color.FromArgb(252, 206, 110),
                HeaderSelectedFrom = Color.FromArgb(252, 236, 176), HeaderSelectedTo = Color.FromArgb(250, 220, 140),
                HeaderLine = Color.FromArgb(197, 206, 220), HeaderText = Color.FromArgb(30, 57, 91),
                SelectionFrom = Color.FromArgb(253, 244, 206), SelectionTo = Color.FromArgb(252, 228, 152),
                SelectionBorder = Color.FromArgb(242, 202, 88),
                Glyph = Color.FromArgb(38, 38, 38), GlyphBackFrom = Color.White, GlyphBackTo = Color.White,
                GlyphBorder = Color.FromArgb(120, 120, 120), Accent = Color.FromArgb(118, 146, 189),
                Border = Color.FromArgb(171, 186, 208), GroupText = Color.FromArgb(30, 57, 91), Focus = Color.FromArgb(90, 90, 90),
                Triangles = true
            })
        {
        }

        /// <summary>
        /// Chained from the public constructor so the very palette object given to the base is also
        /// kept as normal.
        /// </summary>
        private Office2010TreeListRenderer(Palette palette)
            : base(palette, Color.FromArgb(233, 237, 241))
        {
            normal = palette;
            light = palette.Copy();
            light.HeaderFrom = Color.White;
            light.HeaderTo = Color.FromArgb(250, 250, 250);
            light.HeaderLine = Color.FromArgb(226, 226, 226);
            light.HeaderText = Color.FromArgb(68, 68, 68);
            light.GroupText = Color.FromArgb(68, 68, 68);
            light.Accent = Color.FromArgb(190, 190, 190);
            light.Border = Color.FromArgb(212, 212, 212);
        }

        /// <summary>
        /// These two write into normal only; light keeps the header colours set in the constructor,
        /// so a change shows only outside Office2010Light.
        /// </summary>
        public Color BackColorColumnHeaderFrom { get { return normal.HeaderFrom; } set { normal.HeaderFrom = value; } }
        public Color BackColorColumnHeaderTo { get { return normal.HeaderTo; } set { normal.HeaderTo = value; } }
        public Image SortImageDown { get; set; }
        public Image SortImageUp { get; set; }

        protected override Palette Colors
        {
            get { return TreeListView.RenderType == EnRenderType.Office2010Light ? light : normal; }
        }

        /// <summary>
        /// Ascending yields SortImageUp; any other order, None included, yields SortImageDown. Both
        /// are null until assigned.
        /// </summary>
        protected override Image GetSortImage(SortOrder direction)
        {
            return direction == SortOrder.Ascending ? SortImageUp : SortImageDown;
        }
    }
}
