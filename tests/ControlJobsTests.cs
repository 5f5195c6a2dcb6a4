/*
 * Exercises the check box, the combo box drop-down, the tile colour lookup and label painting
 * through real WinForms controls on one form per test instance, since xUnit creates a new instance
 * for each test. Show adds controls and pumps messages so that handles exist. Click and Combo.Key
 * then feed raw window messages that stand in for mouse and keyboard input. The combo tests share
 * the combo, list and selected fields, which ShowCombo fills, so ShowCombo must run before Tree,
 * DropDown or Active are read. Dispose closes the form after each test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SYSALIN.Controls.Common;
using SYSALIN.Controls.Grid;
using SYSALIN.Controls.Grid.Buttons;
using SYSALIN.Controls.Grid.Checkbox;
using SYSALIN.Controls.Grid.Data;
using SYSALIN.Controls.Grid.DropDown;
using SYSALIN.Controls.Grid.Events;
using SYSALIN.Controls.Grid.Text;
using Xunit;

namespace Tests
{
    /// <summary>
    /// ExCheckBox, ExComboBox with its DropDownList, TileColorProvider and ExLabel, used as the example does.
    /// </summary>
    public class ControlJobsTests : IDisposable
    {
        /// <summary>
        /// Subclass that exposes the protected ProcessCmdKey and RecreateHandle, so tests can press
        /// keys and rebuild the window handle without a real keyboard.
        /// </summary>
        private sealed class Combo : ExComboBox
        {
            /// <summary>
            /// Builds a WM_KEYDOWN (0x100) message with the key as wParam and hands it straight to
            /// ProcessCmdKey, so key handling runs without focus or a message loop; reading Handle
            /// forces the handle to exist first.
            /// </summary>
            public void Key(Keys key) { Message m = Message.Create(Handle, 0x100, (IntPtr)key, IntPtr.Zero); ProcessCmdKey(ref m, key); }
            public void Recreate() { RecreateHandle(); }
        }

        /// <summary>
        /// The fixed 400x300 client area holds the combo at (20,30) and the spare text box at
        /// (20,200) used below.
        /// </summary>
        private readonly Form form = new Form { ClientSize = new Size(400, 300) };

        public void Dispose() { form.Dispose(); }

        /// <summary>
        /// Controls are added before Show, and DoEvents then lets handle creation, layout and paint
        /// messages run before any assertion.
        /// </summary>
        private void Show(params Control[] controls)
        {
            form.Controls.AddRange(controls);
            form.Show();
            Application.DoEvents();
        }

        /// <summary>A left click through the control's own WndProc, as a real click arrives.</summary>
        private static void Click(Control c, int x, int y)
        {
            // WndProc is protected, so reflection is the way to deliver messages synchronously to
            // the control's own handling.
            MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
            // 0x201 and 0x202 are WM_LBUTTONDOWN and WM_LBUTTONUP; wParam 1 flags the left button
            // only on the press, and lParam packs y into the high word and x into the low, so
            // (5,5) becomes 0x00050005.
            foreach (int msg in new[] { 0x201, 0x202 })
                wndProc.Invoke(c, new object[] { Message.Create(c.Handle, msg, (IntPtr)(msg == 0x201 ? 1 : 0), (IntPtr)((y << 16) | x)) });
        }

        // ---- ExCheckBox ----

        [Theory]
        [InlineData(true, "Checked,Indeterminate,Unchecked,Checked")]
        [InlineData(false, "Checked,Unchecked,Checked,Unchecked")]
        public void CheckBox_Click_CyclesStates_RaisingCheckedChanged(bool threeState, string expected)
        {
            // Starting from Unchecked, a three-state box moves Checked, Indeterminate, Unchecked,
            // Checked over four clicks, while a two-state box alternates; CheckedChanged is
            // expected once per click, including the step into Indeterminate.
            var box = new ExCheckBox { Text = "Tree mode", ThreeState = threeState };
            Show(box);
            var seen = new List<CheckState>();
            // Subscribed after Show, so only the four clicks are recorded.
            box.CheckedChanged += (s, e) => seen.Add(box.CheckState);
            for (int i = 0; i < 4; i++)
                Click(box, 5, 5);
            Assert.Equal(expected, string.Join(",", seen));
        }

        /// <summary>
        /// Change detection goes by CheckState: leaving Indeterminate through either bool value
        /// raises one event, while setting true on an already Checked box raises none.
        /// </summary>
        [Theory]
        [InlineData(CheckState.Indeterminate, false, CheckState.Unchecked, 1)]
        [InlineData(CheckState.Indeterminate, true, CheckState.Checked, 1)]
        [InlineData(CheckState.Checked, true, CheckState.Checked, 0)]
        public void CheckBox_Checked_FiresOnlyOnRealChange(CheckState start, bool value, CheckState result, int events)
        {
            var box = new ExCheckBox { CheckState = start };
            int fired = 0;
            box.CheckedChanged += (s, e) => fired++;
            box.Checked = value;
            Assert.Equal(result, box.CheckState);
            Assert.Equal(events, fired);
        }

        /// <summary>
        /// A solid box image and red text show where the layout puts them; AutoSize sizes the control from
        /// the image, the measured text and the 3px gaps.
        /// </summary>
        [Theory]
        [InlineData(CheckBoxPosition.Left)]
        [InlineData(CheckBoxPosition.Right)]
        [InlineData(CheckBoxPosition.Top)]
        [InlineData(CheckBoxPosition.Bottom)]
        public void CheckBox_Position_LaysOutBoxAndText(CheckBoxPosition position)
        {
            // Lime pixels are easy to pick out from the white background and the red text when the
            // rendered bitmap is scanned.
            var image = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(image)) g.Clear(Color.Lime);
            var box = new ExCheckBox { Text = "Wide text", BackColor = Color.White, ForeColor = Color.Red, CheckBoxPosition = position, UncheckedImage = image };
            Show(box);
            box.Refresh();
            Size text = TextRenderer.MeasureText(box.Text, box.Font);
            bool side = position == CheckBoxPosition.Left || position == CheckBoxPosition.Right;
            // Width is image 16 + 3 + text + 3 in every position; Left/Right height is the taller
            // of image and text with 3px above and below, and Top/Bottom stack 3+16+3+text+3, so a
            // 15px text height gives 22 for Left and 40 for Top.
            Assert.Equal(new Size(16 + 3 + text.Width + 3, side ? 3 + Math.Max(16, text.Height) + 3 : 3 + 16 + 3 + text.Height + 3), box.Size);

            // DrawToBitmap renders the control's own painting into memory so pixel positions can
            // be measured.
            Bitmap bmp = new Bitmap(box.Width, box.Height);
            box.DrawToBitmap(bmp, new Rectangle(Point.Empty, box.Size));
            // Loose colour thresholds let the lime box and any smoothed red text edges be told
            // apart from each other and from the white background.
            Rectangle boxArea = Area(bmp, c => c.G > 200 && c.R < 50 && c.B < 50);
            Rectangle textArea = Area(bmp, c => c.R > 150 && c.G < 100 && c.B < 100);
            Assert.Equal(new Size(16, 16), boxArea.Size);
            switch (position)
            {
                // Rectangle.Right and Bottom are exclusive, so Right == Width - 3 means the box
                // ends with a 3px margin before the edge.
                case CheckBoxPosition.Left: Assert.Equal(3, boxArea.X); Assert.True(textArea.Left > boxArea.Right); break;
                case CheckBoxPosition.Right: Assert.Equal(box.Width - 3, boxArea.Right); Assert.True(textArea.Right < boxArea.Left); break;
                case CheckBoxPosition.Top: Assert.Equal(3, boxArea.Y); Assert.True(textArea.Top > boxArea.Bottom); break;
                case CheckBoxPosition.Bottom: Assert.Equal(box.Height - 3, boxArea.Bottom); Assert.True(boxArea.Top > textArea.Bottom); break;
            }

            // Sized by hand, the control still raises Resize.
            int resized = 0;
            // Counting starts after the AutoSize layout, so only the manual resize below is
            // counted.
            box.Resize += (s, e) => resized++;
            // AutoSize goes off first so the assigned Size is kept rather than recomputed; the
            // single size change must give exactly one Resize.
            box.AutoSize = false;
            box.Size = new Size(box.Width + 40, box.Height + 20);
            Assert.Equal(1, resized);
        }

        /// <summary>
        /// Finds the bounding box of matching pixels by scanning every pixel. r and b start at -1
        /// so an empty scan fails the assert instead of giving an inverted rectangle, and FromLTRB
        /// adds 1 for exclusive edges, so pixels at x=3..18 give X 3 and Width 16.
        /// </summary>
        private static Rectangle Area(Bitmap bmp, Func<Color, bool> match)
        {
            int l = int.MaxValue, t = int.MaxValue, r = -1, b = -1;
            for (int x = 0; x < bmp.Width; x++)
                for (int y = 0; y < bmp.Height; y++)
                    if (match(bmp.GetPixel(x, y)))
                    {
                        l = Math.Min(l, x); t = Math.Min(t, y); r = Math.Max(r, x); b = Math.Max(b, y);
                    }
            Assert.True(r >= 0, "nothing painted");
            return Rectangle.FromLTRB(l, t, r + 1, b + 1);
        }

        /// <summary>
        /// Moving to a different style replaces the custom CheckedImage with that style's image,
        /// while assigning the custom image again and setting the same style keeps it, so images
        /// reset only on a real style change.
        /// </summary>
        [Theory]
        [InlineData(CheckBoxStyle.XP)]
        [InlineData(CheckBoxStyle.Office)]
        [InlineData(CheckBoxStyle.Metro)]
        public void CheckBox_Style_ReplacesCustomImages_SameStyleKeepsThem(CheckBoxStyle style)
        {
            var custom = new Bitmap(16, 16);
            var box = new ExCheckBox { CheckedImage = custom, Style = CheckBoxStyle.Vista };
            Assert.Same(custom, box.CheckedImage);
            box.Style = style;
            Assert.NotSame(custom, box.CheckedImage);
            box.CheckedImage = custom;
            box.Style = style;
            Assert.Same(custom, box.CheckedImage);
        }

        // ---- ExComboBox drop-down ----

        private Combo combo;
        /// <summary>
        /// Filled by ShowCombo; the Tree, DropDown and Active helpers read through it.
        /// </summary>
        private DropDownList list;
        /// <summary>
        /// Each ItemSelected entry holds "selected row text/combo text", showing both the chosen
        /// row and what the combo displays by then.
        /// </summary>
        private readonly List<string> selected = new List<string>();

        private TreeListView Tree { get { return list.GetTreeListView(); } }
        private Form DropDown { get { return list.FindForm(); } }
        /// <summary>
        /// Text of the first cell of the first selected row, or null when nothing is selected.
        /// </summary>
        private string Active { get { return Tree.SelectedElements.Count == 0 ? null : ((TreeListRow)Tree.SelectedElements[0]).Cells[0].Text; } }

        /// <summary>
        /// Builds a 150px combo whose list has one column and three colour rows, each row made
        /// through the list's tree view and the column's cell factory; the optional text is set
        /// before Show, while no handle exists yet.
        /// </summary>
        private void ShowCombo(string text = null)
        {
            combo = new Combo { Location = new Point(20, 30), Width = 150 };
            list = new DropDownList();
            list.AddColumn(new TreeListColumn { Name = "Colour", Text = "Colour", Width = 140 });
            foreach (string colour in new[] { "Red", "Green", "Blue" })
            {
                TreeListRow row = new TreeListRow(Tree);
                TreeListCell cell = Tree.Columns[0].CreateTreeListCell();
                cell.Value = colour;
                row.Cells.Add(cell);
                Tree.Rows.Add(row);
            }
            // The list is attached before the handlers are added and before Show; the extra
            // TextBox gives focus somewhere else to go.
            combo.SetDropDownControl(list);
            combo.ItemSelected += (s, e) => selected.Add(e.Selection.Text + "/" + combo.Text);
            if (text != null)
                combo.Text = text;
            Show(combo, new TextBox { Location = new Point(20, 200) });
        }

        [Fact]
        public void Combo_ButtonOpensUnderBox_KeysPickRow_EnterSelectsAndCloses()
        {
            ShowCombo();
            // A recreated handle gets a new drop-down form with the same list in it.
            combo.Recreate();
            // The drop-down button sits two levels down, inside a child of the combo; Single fails
            // unless there is exactly one.
            ExButton button = combo.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<ExButton>().Single();
            Click(button, 5, 5);
            Assert.True(DropDown.Visible);
            // The drop-down's top-left must be the combo's left edge (20) at its bottom edge,
            // converted to screen coordinates, so it opens directly under the box.
            Assert.Equal(form.PointToScreen(new Point(20, combo.Bottom)), DropDown.Location);
            Assert.True(combo.GetTextBox().Focused);

            // Two Down presses end on Green, the second row, so the first press selects Red.
            combo.Key(Keys.Down);
            combo.Key(Keys.Down);
            Assert.Equal("Green", Active);
            // Return raises ItemSelected once, with the combo text already set to the row's text,
            // and hides the drop-down.
            combo.Key(Keys.Return);
            Assert.Equal(new[] { "Green/Green" }, selected);
            Assert.False(DropDown.Visible);
        }

        [Fact]
        public void Combo_Typing_OpensFilteredToMatch_EscapeCloses()
        {
            // Text set before the handle exists shows nothing yet.
            ShowCombo("Blue");
            // "Blue" was assigned before the handle existed, so nothing opened.
            Assert.False(DropDown.Visible);
            // Typing into the inner text box opens the list filtered to matching rows; "Gr" leaves
            // only Green, which becomes selected.
            combo.GetTextBox().Text = "Gr";
            Assert.True(DropDown.Visible);
            Assert.Equal("Green", Active);
            // Column header (23) plus the one row left (22), even before the list was ever painted.
            Assert.Equal(23 + 22, DropDown.Height);
            // Escape closes the list without raising ItemSelected.
            combo.Key(Keys.Escape);
            Assert.False(DropDown.Visible);
            Assert.Empty(selected);
        }

        /// <summary>
        /// DoubleClick mode ignores a single click and stays open, selects Blue and closes on a
        /// double click; Click mode selects on a single click; None selects on neither.
        /// </summary>
        [Theory]
        [InlineData(EnMouseSelectionType.DoubleClick, false, "", true)]
        [InlineData(EnMouseSelectionType.DoubleClick, true, "Blue/Blue", false)]
        [InlineData(EnMouseSelectionType.Click, false, "Blue/Blue", false)]
        [InlineData(EnMouseSelectionType.None, true, "", true)]
        public void Combo_MouseSelectionType_SetWhileShown_DecidesWhichClickSelects(EnMouseSelectionType type, bool doubleClick, string expected, bool stillOpen)
        {
            ShowCombo();
            combo.MouseSelectionType = type;
            // The type is set before opening, and the tree's events are raised directly for row
            // index 2 (Blue) rather than through mouse messages.
            combo.ShowDropDownForm();
            var args = new TreeListElementEventArgs(Tree, Tree.Rows[2]);
            if (doubleClick)
                Tree.OnDoubleClick(args);
            else
                Tree.OnClickElement(args);
            Assert.Equal(expected, string.Join(",", selected));
            Assert.Equal(stillOpen, DropDown.Visible);
        }

        [Fact]
        public void Combo_FocusLeavingBox_ClosesDropDown()
        {
            ShowCombo();
            // Focus goes into the combo's text box first, so moving it to the other box counts as
            // leaving the combo.
            combo.GetTextBox().Focus();
            combo.ShowDropDownForm();
            Assert.True(DropDown.Visible);
            TextBox other = form.Controls.OfType<TextBox>().Single();
            other.Focus();
            // DoEvents processes the focus-change messages before the drop-down state is checked.
            Application.DoEvents();
            Assert.False(DropDown.Visible);
            // Text set by code while the drop-down stays closed leaves the focus where it is.
            combo.ShowDropDownOnTextChange = false;
            combo.Text = "Red";
            Assert.True(other.Focused);
        }

        // ---- TileColorProvider, ExLabel ----

        [Theory]
        [InlineData(EnTileColor.Cyan, 81, 155, 164, 100, 180, 186)]
        [InlineData(EnTileColor.Blue, 19, 64, 109, 31, 77, 154)]
        [InlineData(EnTileColor.Orange, 191, 60, 50, 204, 82, 67)]
        [InlineData(EnTileColor.Red, 128, 0, 0, 178, 34, 34)]
        [InlineData(EnTileColor.Green, 131, 154, 66, 155, 186, 57)]
        [InlineData(EnTileColor.Gray, 64, 64, 64, 92, 92, 92)]
        [InlineData(EnTileColor.Violet, 96, 8, 84, 108, 19, 103)]
        [InlineData(EnTileColor.Purple, 80, 70, 166, 100, 87, 185)]
        public void TileColor_EachTile_HasItsPair(EnTileColor tile, int r1, int g1, int b1, int r2, int g2, int b2)
        {
            // Compared through ToArgb because Color equality also compares names, so a named
            // colour would not equal FromArgb with the same components.
            TileColorPair pair = TileColorProvider.GetColorPair(tile);
            Assert.Equal(Color.FromArgb(r1, g1, b1).ToArgb(), pair.Color1.ToArgb());
            Assert.Equal(Color.FromArgb(r2, g2, b2).ToArgb(), pair.Color2.ToArgb());
        }

        [Fact]
        public void TileColor_UnknownValue_GivesEmptyPair()
        {
            // 99 lies outside the enum's defined members, which exercises the fallback that yields
            // Color.Empty.
            TileColorPair pair = TileColorProvider.GetColorPair((EnTileColor)99);
            Assert.Equal(Color.Empty, pair.Color1);
            Assert.Equal(Color.Empty, pair.Color2);
        }

        [Fact]
        public void Label_PaintsWithItsHint_ThenRestoresTheOld()
        {
            // The label's hint differs from the one set on the Graphics, so both the applied and
            // the restored value can be seen.
            var label = new ExLabel { Text = "abc", RenderingHint = TextRenderingHint.SingleBitPerPixel };
            TextRenderingHint during = TextRenderingHint.SystemDefault;
            // Paint handlers run inside OnPaint, so this captures the hint in effect while
            // painting.
            label.Paint += (s, e) => during = e.Graphics.TextRenderingHint;
            using (var bmp = new Bitmap(50, 20))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                // OnPaint is invoked by reflection with a bitmap-backed Graphics, so no handle or
                // shown form is needed; afterwards the Graphics must be back on ClearTypeGridFit.
                typeof(Control).GetMethod("OnPaint", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(label, new object[] { new PaintEventArgs(g, new Rectangle(0, 0, 50, 20)) });
                Assert.Equal(TextRenderingHint.SingleBitPerPixel, during);
                Assert.Equal(TextRenderingHint.ClearTypeGridFit, g.TextRenderingHint);
            }
        }
    }
}
