/*
 * Xunit tests that put an ExButton on a new form, show it, then drive it by sending left-button
 * messages straight to its WndProc or by calling PerformClick. They check click events, the split
 * part's menu, the form's DialogResult and pixels of a captured bitmap. xUnit makes a new instance
 * per test, so each test gets its own form, and Dispose frees it with its controls. The last tests
 * check which renderer each render type picks, ButtonTextBox's ButtonClicked event, a button
 * column's renderer drawing on a bare bitmap, and the type converter of the Renderer property.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SYSALIN.Controls.Common;
using SYSALIN.Controls.Grid.Buttons;
using SYSALIN.Controls.Grid.Columns;
using SYSALIN.Controls.Grid.Render;
using SYSALIN.Controls.Grid.Text;
using Xunit;

namespace Tests
{
    /// <summary>
    /// ExButton, ButtonTextBox and TreeListButtonColumn with their button renderers.
    /// </summary>
    public class ButtonTests : IDisposable
    {
        private readonly Form form = new Form();

        public void Dispose()
        {
            form.Dispose();
        }

        private ExButton Show(ExButton button)
        {
            // The fixed 100x23 size is what the pixel positions in the tests rely on: the split
            // area at the right end, the image corners, the sampled body pixel.
            button.Size = new Size(100, 23);
            form.Controls.Add(button);
            form.Show();
            // Handles pending messages, such as the first paint, before the test sends input or
            // captures the button.
            Application.DoEvents();
            return button;
        }

        /// <summary>
        /// Sends a left-button message through the control's own WndProc, as a real click does.
        /// </summary>
        private static void Mouse(Control c, bool down, int x, int y)
        {
            // 0x201 and 0x202 are WM_LBUTTONDOWN and WM_LBUTTONUP; wParam 1 marks the left button
            // as held on the press, and lParam packs y in the high word and x in the low, so (10,
            // 10) gives 0xA000A.
            Message m = Message.Create(c.Handle, down ? 0x201 : 0x202, (IntPtr)(down ? 1 : 0), (IntPtr)((y << 16) | x));
            // WndProc is protected, so it is reached by reflection; invoking Control's MethodInfo
            // still dispatches to ExButton's override.
            typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { m });
        }

        [Fact]
        public void Click_OnMainPart_RaisesClick_SplitPartOpensMenuOnly()
        {
            var menu = new ContextMenuStrip();
            menu.Items.Add("item");
            ExButton b = Show(new ExButton { IsSplitButton = true, ContextMenuStrip = menu });
            int clicks = 0;
            b.Click += (s, e) => clicks++;

            // x 10 of the 100px button is in the main part: Click is raised once and the menu
            // stays closed.
            Mouse(b, true, 10, 10);
            Mouse(b, false, 10, 10);
            Assert.Equal(1, clicks);
            Assert.False(menu.Visible);

            // x 90 is at the right end: the menu opens and the click count stays at 1.
            Mouse(b, true, 90, 10);
            Mouse(b, false, 90, 10);
            Assert.Equal(1, clicks);
            Assert.True(menu.Visible);
            // Closing the menu before the next press keeps the following Visible check about that
            // press only.
            menu.Close();

            // A wider split area set after the size still ends at the right edge.
            b.SplitButtonWidth = 40;
            // With a 40px split area, x 70 lies in 60..100, the last 40px of the button, so it
            // opens the menu and raises no Click.
            Mouse(b, true, 70, 10);
            Mouse(b, false, 70, 10);
            Assert.Equal(1, clicks);
            Assert.True(menu.Visible);
            menu.Close();
            menu.Dispose();
        }

        [Theory]
        [InlineData(true, DialogResult.OK, 1)]
        [InlineData(false, DialogResult.None, 0)]
        public void PerformClick_SetsFormDialogResult_OnlyWhenEnabled(bool enabled, DialogResult expected, int clicks)
        {
            // Enabled: PerformClick passes OK to the form and raises Click once. Disabled:
            // neither, and the form keeps None.
            ExButton b = Show(new ExButton { DialogResult = DialogResult.OK, Enabled = enabled });
            int n = 0;
            b.Click += (s, e) => n++;
            ((IButtonControl)b).PerformClick();
            Assert.Equal(expected, form.DialogResult);
            Assert.Equal(clicks, n);
        }

        [Theory]
        [InlineData(EnRenderType.Office2007, typeof(OfficeButtonRenderer))]
        [InlineData(EnRenderType.Office2010Light, typeof(OfficeButtonRenderer))]
        [InlineData(EnRenderType.Metro, typeof(MetroButtonRenderer))]
        public void RenderType_PicksRendererClass(EnRenderType type, Type expected)
        {
            // The button starts as Metro, so the Office rows switch away from it and the Metro row
            // sets the same value again; Office2010Light shares OfficeButtonRenderer with
            // Office2007.
            ExButton b = new ExButton { RenderType = EnRenderType.Metro };
            b.RenderType = type;
            Assert.IsType(expected, b.Renderer);
        }

        [Fact]
        public void Paint_EachRenderType_HasItsOwnBody()
        {
            // Samples pixel (6, 11) of each captured button, left of the short text; four
            // different, fully opaque colours show that Office2010 and Office2010Light paint
            // different bodies though they share a renderer class.
            var colors = new[] { EnRenderType.Office2007, EnRenderType.Office2010, EnRenderType.Office2010Light, EnRenderType.Metro }
                .Select(t => { using (Bitmap bmp = TestGrid.Shot(Show(new ExButton { RenderType = t, Text = "x" }))) return bmp.GetPixel(6, 11); })
                .ToList();
            Assert.Equal(4, colors.Distinct().Count());
            Assert.All(colors, c => Assert.Equal(255, c.A));
        }

        /// <summary>
        /// A pressed Metro button is filled with a dark shade of its scheme colour.
        /// </summary>
        [Theory]
        [InlineData(MetroScheme.Orange, 0)]
        [InlineData(MetroScheme.Red, 0)]
        [InlineData(MetroScheme.Blue, 2)]
        [InlineData(MetroScheme.Black, -1)]
        public void MetroScheme_ColoursPressedButton(MetroScheme scheme, int strongest)
        {
            ExButton b = Show(new ExButton { MetroColorScheme = scheme, RenderType = EnRenderType.Metro });
            // Only the press is sent, so the capture shows the button held down.
            Mouse(b, true, 10, 10);
            Color c;
            using (Bitmap bmp = TestGrid.Shot(b)) c = bmp.GetPixel(6, 11);
            // strongest indexes R, G, B: Orange and Red must peak in red, Blue in blue, and -1
            // marks Black, which must be a dark grey, all channels under 100 and within 10 of each
            // other.
            int[] rgb = { c.R, c.G, c.B };
            if (strongest < 0)
                Assert.True(rgb.Max() - rgb.Min() < 10 && rgb.Max() < 100, c.ToString());
            else
                Assert.Equal(rgb.Max(), rgb[strongest]);
        }

        /// <summary>
        /// ForeColor is used only with UseForeColor (else the renderer's colour); disabled text is grey.
        /// </summary>
        [Theory]
        [InlineData(true, true, true)]
        [InlineData(false, true, false)]
        [InlineData(true, false, false)]
        public void Text_UsesForeColorOrRendererColour_GreyWhenDisabled(bool useForeColor, bool enabled, bool red)
        {
            // Bold 12pt MMMM covers the middle of the button, so the block x 30..69, y 4..18
            // sampled below hits glyph pixels.
            ExButton b = Show(new ExButton { Text = "MMMM", Font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold), ForeColor = Color.Red, UseForeColor = useForeColor, Enabled = enabled });
            using (Bitmap bmp = TestGrid.Shot(b))
            {
                var px = Enumerable.Range(30, 40).SelectMany(x => Enumerable.Range(4, 15).Select(y => bmp.GetPixel(x, y))).ToList();
                // Red means R above 200 with G and B below 60; the disabled case must show the
                // exact SystemColors.GrayText and no red, even with UseForeColor on.
                Assert.Equal(red, px.Any(c => c.R > 200 && c.G < 60 && c.B < 60));
                Assert.Equal(!enabled, px.Any(c => c.ToArgb() == SystemColors.GrayText.ToArgb()));
            }
        }

        [Theory]
        [InlineData(ContentAlignment.TopRight, 0, 0, 84, 0)]
        [InlineData(ContentAlignment.MiddleCenter, 4, 1, 46, 4)]
        [InlineData(ContentAlignment.BottomLeft, 0, 0, 0, 7)]
        public void Image_PlacedAtAlignmentPlusOffset(ContentAlignment align, int offX, int offY, int x, int y)
        {
            // A 16px lime image on the 100x23 button: TopRight puts it at x 84 = 100 - 16;
            // BottomLeft at y 7 = 23 - 16; MiddleCenter at (42, 3), with 3.5 rounded down, plus
            // offset (4, 1) gives (46, 4).
            Bitmap img = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(img)) g.Clear(Color.Lime);
            ExButton b = Show(new ExButton { Image = img, ImageAlign = align, ImageOffset = new Point(offX, offY) });
            using (Bitmap bmp = TestGrid.Shot(b))
            {
                Assert.Equal(Color.Lime.ToArgb(), bmp.GetPixel(x, y).ToArgb());
                // Checking both the top-left and the bottom-right pixel places the whole 16px
                // image, not only one edge.
                Assert.Equal(Color.Lime.ToArgb(), bmp.GetPixel(x + 15, y + 15).ToArgb());
            }
        }

        [Fact]
        public void ButtonTextBox_ButtonClick_RaisesButtonClickedWithDescriptor()
        {
            var box = new ButtonTextBox();
            form.Controls.Add(box);
            var descriptor = new TextButtonDescriptor("key");
            // Clicking the returned ExButton must hand ButtonClicked the same descriptor object
            // that was added, not a copy or another descriptor.
            ExButton button = box.AddButton(descriptor);
            form.Show();
            Application.DoEvents();
            TextButtonDescriptor got = null;
            box.ButtonClicked += (s, e) => got = e.Descriptor;
            Mouse(button, true, 5, 5);
            Mouse(button, false, 5, 5);
            Assert.Same(descriptor, got);
        }

        /// <summary>
        /// The column initializes its renderer with no owner; cells paint through it.
        /// </summary>
        [Fact]
        public void ButtonColumn_RendererPaintsWithoutOwner()
        {
            var column = new TreeListButtonColumn { MetroColorScheme = MetroScheme.Blue, RenderType = EnRenderType.Metro };
            using (Bitmap bmp = new Bitmap(60, 20))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                Rectangle r = new Rectangle(0, 0, 60, 20);
                // The Blue Metro renderer draws the pressed background on a bare 60x20 bitmap.
                column.Renderer.DrawBackground(g, r, ExButton.State.Pressed, 0, 3);
                column.Renderer.DrawText(g, "&Go", SystemFonts.DefaultFont, Color.Empty, ContentAlignment.MiddleCenter, r, 0, true, ExButton.State.Pressed);
                // x 4 of 60 lies left of the centred text, so this pixel shows the background,
                // which must be bluish.
                Color c = bmp.GetPixel(4, 10);
                Assert.True(c.B > c.R && c.B > c.G, c.ToString());
            }
        }

        [Fact]
        public void RendererConverter_ListsRenderers_CreatesFromTypeName()
        {
            // The converter is found through TypeDescriptor as a property grid finds it. Its
            // standard values are one renderer per class, Office first; ConvertFrom builds a
            // renderer from a full type name and throws NotSupportedException for a type that is
            // not a renderer.
            TypeConverter conv = TypeDescriptor.GetProperties(typeof(ExButton))["Renderer"].Converter;
            Assert.Equal(new[] { typeof(OfficeButtonRenderer), typeof(MetroButtonRenderer) },
                conv.GetStandardValues().Cast<object>().Select(o => o.GetType()));
            Assert.IsType<MetroButtonRenderer>(conv.ConvertFrom(typeof(MetroButtonRenderer).FullName));
            Assert.Throws<NotSupportedException>(() => conv.ConvertFrom(typeof(ExButton).FullName));
        }
    }
}
