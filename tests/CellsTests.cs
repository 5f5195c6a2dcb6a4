/*
 * Xunit tests for the grid's special column types and its summary support. Each test puts one
 * column on a grid with 40px rows on a 900x300 form, adds one row per value with a cell made by
 * that column, and shows it. It then clicks at points inside a row through TestGrid, or paints a
 * cell straight onto a white bitmap, away from the grid's layout. The checks cover checkbox
 * cycling, date formats, where button and hyperlink cells take clicks, progress fill, images,
 * header and detail text, the filter row editor, a summing summarizer and the column chooser's OK
 * and Cancel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SYSALIN.Controls.Grid;
using SYSALIN.Controls.Grid.Buttons;
using SYSALIN.Controls.Grid.Cells;
using SYSALIN.Controls.Grid.Columns;
using SYSALIN.Controls.Grid.Data;
using SYSALIN.Controls.Grid.Summary;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The cells of the special columns, the summary row's summarizers and the column chooser form,
    /// driven through a shown grid.
    /// </summary>
    public class CellsTests : IDisposable
    {
        /// <summary>
        /// Totals the int cell values it is given; the cast throws for any other value type. Reset
        /// must zero sum, or a second pass would add onto the first.
        /// </summary>
        private class SumSummarizer : SummarizerBase
        {
            private int sum;
            public override void Reset() { base.Reset(); sum = 0; }
            public override void Summarize(TreeListCell cell) { sum += (int)cell.Value; }
            public override void Calculate() { Result = sum; }
        }

        private readonly Form form = new Form { Width = 900, Height = 300 };
        /// <summary>
        /// The 40px rows give the mid-row points from At room to land; Show sets each column to
        /// 200px, so the x offsets used below, up to 199, stay within that column.
        /// </summary>
        private readonly TestGrid grid = new TestGrid { Dock = DockStyle.Fill, RowHeight = 40 };

        public void Dispose()
        {
            form.Dispose();
        }

        /// <summary>
        /// Adds the column with one row per value (cells created by the column) and shows the grid.
        /// </summary>
        private List<TreeListCell> Show(TreeListColumn column, params object[] values)
        {
            column.Width = 200;
            grid.Columns.Add(column);
            List<TreeListCell> cells = new List<TreeListCell>();
            foreach (object value in values)
            {
                TreeListRow row = new TreeListRow(grid);
                // The cell comes from the column, so it has that column's type; the checkbox test
                // relies on getting a CheckBoxCell.
                TreeListCell cell = column.CreateTreeListCell();
                cell.Value = value;
                row.Cells.Add(cell);
                grid.Rows.Add(row);
                cells.Add(cell);
            }
            grid.ShowOn(form);
            return cells;
        }

        private static Point At(TreeListRow row, int x)
        {
            // x pixels from the row's left edge, vertically in the middle of the row.
            return new Point(row.Bounds.X + x, row.Bounds.Y + row.Bounds.Height / 2);
        }

        private static Bitmap Paint(TreeListCell cell, int width, int height)
        {
            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                // Paints the cell with black text into a rectangle at the bitmap origin, so pixel
                // checks do not depend on where the grid placed the row.
                using (SolidBrush brush = new SolidBrush(Color.Black))
                    cell.Paint(g, SystemFonts.DefaultFont, brush, new Rectangle(0, 0, width, height), 0, 0);
            }
            return bitmap;
        }

        [Theory]
        [InlineData(false, "Checked,Unchecked,Checked")]
        [InlineData(true, "Checked,Indeterminate,Unchecked")]
        public void CheckBoxClickCyclesState(bool triState, string expected)
        {
            // The cell starts unchecked from false, and each click lands in the middle of the
            // 200px cell; the value read back after a click is a CheckState, not the bool put in.
            CheckBoxCell cell = (CheckBoxCell)Show(new TreeListCheckBoxColumn { AllowEdit = true }, false)[0];
            cell.TriState = triState;
            List<string> seen = new List<string>();
            for (int i = 0; i < 3; i++)
            {
                grid.MouseClickAt(At(cell.ParentRow, 100));
                seen.Add(((CheckState)cell.Value).ToString());
            }
            Assert.Equal(expected, string.Join(",", seen));
            // A press and a double click on the checkbox must not open an editor, even with
            // AllowEdit set.
            grid.Down(At(cell.ParentRow, 100));
            grid.DoubleClickAt(At(cell.ParentRow, 100));
            Assert.False(grid.InEditMode);
        }

        [Theory]
        [InlineData("", "d")]
        [InlineData("yyyy-MM-dd HH:mm", "yyyy-MM-dd HH:mm")]
        public void DateTimeCellShowsItsFormat(string columnFormat, string shown)
        {
            // An empty FormatString falls back to the short date pattern "d"; a set one is used as
            // given, so the expected text comes from the same date and pattern.
            DateTime date = new DateTime(2024, 3, 5, 14, 30, 0);
            TreeListCell cell = Show(new TreeListDateTimeColumn { FormatString = columnFormat }, date)[0];
            Assert.Equal(date.ToString(shown), cell.Text);
        }

        [Fact]
        public void ButtonClickRaisesCellClickOnlyOnTheButton()
        {
            // Padding of 20 at left and right puts the button at x 20..180 of the 200px cell, so x
            // 10 falls in the padding and x 100 on the button; only row b's button click is
            // reported.
            TreeListButtonColumn column = new TreeListButtonColumn { PaddingButton = new Padding(20, 2, 20, 2) };
            List<TreeListCell> cells = Show(column, "a", "b");
            List<TreeListCell> clicked = new List<TreeListCell>();
            column.CellClick += (s, e) => clicked.Add(e.Cell);

            grid.MouseClickAt(At(cells[1].ParentRow, 10));
            grid.MouseClickAt(At(cells[1].ParentRow, 100));
            Assert.Equal(new[] { cells[1] }, clicked);
        }

        [Fact]
        public void HyperlinkClickRaisesCellClickOnlyOnTheText()
        {
            TreeListHyperlinkColumn column = new TreeListHyperlinkColumn();
            TreeListCell cell = Show(column, "link")[0];
            int clicks = 0;
            column.CellClick += (s, e) => clicks++;

            // x 190 lies past the end of the short text "link" and is not counted; x 30 is on the
            // text.
            grid.MouseClickAt(At(cell.ParentRow, 190));
            grid.MouseClickAt(At(cell.ParentRow, 30));
            Assert.Equal(1, clicks);
        }

        [Fact]
        public void HyperlinkContainerReportsTheClickedLink()
        {
            TreeListHyperlinkContainerColumn column = new TreeListHyperlinkContainerColumn();
            HyperlinkContainerCell cell = (HyperlinkContainerCell)Show(column, "")[0];
            cell.Links.Add(new HyperlinkDescription("first"));
            cell.Links.Add(new HyperlinkDescription("second"));
            cell.Links.Add(new HyperlinkDescription("off") { Enabled = false });
            grid.Refresh();
            List<string> clicked = new List<string>();
            column.LinkClick += (s, e) => clicked.Add(e.Link.Text);

            // Sweeping a click along the row finds the links in their order; the disabled one never.
            for (int x = 0; x < 200; x += 3)
                grid.MouseClickAt(At(cell.ParentRow, x));
            // Distinct merges the repeated hits that several 3px steps across one link produce.
            Assert.Equal(new[] { "first", "second" }, clicked.Distinct());
        }

        [Theory]
        [InlineData(0, 0)]
        [InlineData(50, 50)]
        [InlineData(150, 100)]
        public void ProgressBarFillsToItsValue(int value, int percent)
        {
            // 150 is above the range and must give a full bar; 50 gives half.
            TreeListCell cell = Show(new TreeListProgressBarColumn(), value)[0];
            using (Bitmap bitmap = Paint(cell, 207, 30))
            {
                // The bar spans x 3..202; count the green fill along a line above the text.
                int green = Enumerable.Range(0, 207).Count(x => { Color c = bitmap.GetPixel(x, 6); return c.G > c.R + 40; });
                // At 2px per percent of the 200px bar, 50 expects 98..102 green pixels; the ±2
                // covers the bar's edges.
                Assert.InRange(green, 2 * percent - 2, 2 * percent + 2);
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void BoolImageCellShowsTheImageGivenForItsValue(bool value)
        {
            // The plain column only gives the grid a column; the BoolImageCell is built directly
            // with its two images, not by a column.
            Show(new TreeListColumn());
            Bitmap trueImage = new Bitmap(16, 16), falseImage = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(trueImage)) g.Clear(Color.Blue);
            using (Graphics g = Graphics.FromImage(falseImage)) g.Clear(Color.Red);
            TreeListRow row = new TreeListRow(grid);
            BoolImageCell cell = new BoolImageCell(value, trueImage, falseImage);
            row.Cells.Add(cell);
            grid.Rows.Add(row);
            using (Bitmap bitmap = Paint(cell, 60, 30))
                Assert.Contains((value ? Color.Blue : Color.Red).ToArgb(), Enumerable.Range(0, 60).Select(x => bitmap.GetPixel(x, 15).ToArgb()));
        }

        [Fact]
        public void HeaderDetailDrawsHeaderAboveDetail()
        {
            TreeListHeaderDetailColumn column = new TreeListHeaderDetailColumn { ForeColorHeader = Color.Red, ForeColorDetail = Color.Blue };
            // CRLF separates the header text from the detail text.
            TreeListCell cell = Show(column, "Header\r\nDetail")[0];
            using (Bitmap bitmap = Paint(cell, 200, 40))
            {
                // rows lists each y of the bitmap that has at least one matching pixel; every red
                // line must lie above every blue one.
                Func<Func<Color, bool>, int[]> rows = match => Enumerable.Range(0, 40).Where(y => Enumerable.Range(0, 200).Any(x => match(bitmap.GetPixel(x, y)))).ToArray();
                int[] red = rows(c => c.R > 200 && c.G < 80 && c.B < 80);
                int[] blue = rows(c => c.B > 200 && c.R < 80 && c.G < 80);
                Assert.NotEmpty(red);
                Assert.NotEmpty(blue);
                Assert.True(red.Max() < blue.Min());
            }
        }

        [Fact]
        public void DirectEditCellOpensFilterEditorOnOneClick()
        {
            grid.ShowFilterRow = true;
            Show(new TreeListDirectEditColumn { AllowEdit = true }, "x");
            // The filter row's cell for this column is a DirectEditCell; a press and a single
            // click on it, with no double click, must open an editor.
            Assert.IsType<DirectEditCell>(grid.FilterRow.Cells[0]);

            Point p = At(grid.FilterRow, 100);
            grid.Down(p);
            grid.MouseClickAt(p);
            Assert.NotNull(grid.GetCurrentEditor());
        }

        [Fact]
        public void SummaryRowSumsAfterReset()
        {
            TreeListColumn column = new TreeListColumn();
            SumSummarizer sum = new SumSummarizer { Caption = "Sum" };
            Show(column, 1, 2, 3);
            // A new collection returns an empty list for a column it does not know, and a
            // summarizer with only a Caption prints just the caption.
            Assert.Empty(new ColumnSummarizerCollection().GetSummarizers(column));
            Assert.Equal("Sum", sum.ToString());

            grid.AddSummarizer(column, sum);
            // Applied twice: since Reset runs before each pass, 1 + 2 + 3 gives 6, not 12.
            grid.ApplyColumnSummarizers();
            grid.ApplyColumnSummarizers();
            Assert.Equal("Sum: 6", sum.ToString());
        }

        [Theory]
        [InlineData(true, false)]
        [InlineData(false, true)]
        public void ColumnChooserAppliesVisibilityOnOk(bool ok, bool visibleAfter)
        {
            TreeListColumn column = new TreeListColumn { Text = "Name" };
            Show(column);
            using (ColumnChooserForm chooserForm = new ColumnChooserForm())
            using (ColumnChooserControl chooser = new ColumnChooserControl())
            {
                // The chooser shows the grid's columns as rows with a check value; unticking row 0
                // hides Name only when OK is pressed.
                chooserForm.SetColumnChooser(chooser, grid);
                chooserForm.Show();
                TreeListView list = chooser.Controls.OfType<TreeListView>().Single();
                list.Rows[0].Cells[0].Value = false;
                ((Button)(ok ? chooserForm.AcceptButton : chooserForm.CancelButton)).PerformClick();
            }
            Assert.Equal(visibleAfter, column.Visible);
        }
    }
}
