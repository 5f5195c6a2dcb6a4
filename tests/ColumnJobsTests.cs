/*
 * Xunit tests that each build a new grid on a 500x250 form: four 100px columns with MinWidth 20,
 * and four rows whose City values are Oslo, Bern, Oslo, Rome and whose third Name is much longer.
 * Header drags, edge double clicks and sorting clicks go through TestGrid's mouse steps, and
 * reflection reaches the private customize menu. Other tests read layout and pixels back after
 * Repaint, compare what LoadSettings restores from a SaveSettings string, and read back the CSV
 * and Excel files the exports write to temporary paths.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using SYSALIN.Controls.Grid;
using SYSALIN.Controls.Grid.Data;
using SYSALIN.Controls.Grid.Export;
using SYSALIN.Controls.Grid.Summary;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Column jobs on a shown grid of four 100px columns (Name, Qty, City, Note) and four rows:
    /// moving, auto-fitting, fixed and proportional columns, the summary row, saved layouts and
    /// the CSV and Excel exports.
    /// </summary>
    public class ColumnJobsTests : IDisposable
    {
        /// <summary>
        /// Totals int cell values; on Qty, 10 + 20 + 30 + 40 gives the 100 that the summary test
        /// expects.
        /// </summary>
        private sealed class Sum : SummarizerBase
        {
            private int sum;
            public override void Reset() { base.Reset(); sum = 0; }
            public override void Summarize(TreeListCell cell) { sum += (int)cell.Value; }
            public override void Calculate() { Result = sum; }
        }

        /// <summary>
        /// The widest Name, which the auto-fit test measures.
        /// </summary>
        private const string Long = "Item 2 with a much longer name";
        private readonly Form form = new Form { ClientSize = new Size(500, 250) };
        private readonly TestGrid grid = new TestGrid { Dock = DockStyle.Fill };

        public ColumnJobsTests()
        {
            foreach (string name in new[] { "Name", "Qty", "City", "Note" })
                grid.Columns.Add(new TreeListColumn { Name = name, Text = name, Width = 100, MinWidth = 20 });
            string[] cities = { "Oslo", "Bern", "Oslo", "Rome" };
            for (int i = 0; i < 4; i++)
            {
                TreeListRow row = new TreeListRow(grid);
                row.Cells.Add(new TreeListCell(i == 2 ? Long : "Item " + i));
                // Qty holds the ints 10, 20, 30 and 40, so Sum can cast them.
                row.Cells.Add(new TreeListCell((i + 1) * 10));
                row.Cells.Add(new TreeListCell(cities[i]));
                row.Cells.Add(new TreeListCell("n" + i));
                grid.Rows.Add(row);
            }
            grid.ShowOn(form);
        }

        public void Dispose() { form.Dispose(); }

        private TreeListColumn C(int i) { return grid.Columns[i]; }
        /// <summary>
        /// Texts of the visible columns in display order, e.g. Name,Qty,City,Note at the start.
        /// </summary>
        private string Order { get { return string.Join(",", grid.Columns.Cast<TreeListColumn>().Where(c => c.Visible).OrderBy(c => c.VisibleIndex).Select(c => c.Text)); } }
        /// <summary>
        /// City values in row order, showing the effect of sorting by City.
        /// </summary>
        private string Cities { get { return string.Join(",", grid.Rows.Cast<TreeListRow>().Select(r => r.Cells[2].Value)); } }

        private void DragHeader(TreeListColumn column, int x)
        {
            // Presses 40px inside the header, away from its resize edges, then moves to x and
            // releases there.
            grid.Down(new Point(column.Bounds.Left + 40, 10));
            grid.Hover(new Point(x, 10));
            grid.Up(new Point(x, 10));
        }

        [Theory]
        [InlineData(true, 2, 0, true, "City,Name,Qty,Note")]
        [InlineData(true, 0, 2, false, "Qty,City,Name,Note")]
        [InlineData(false, 2, 0, true, "Name,Qty,City,Note")]
        public void DraggingAHeader_MovesItBeforeOrAfterTheTarget(bool allow, int from, int to, bool before, string order)
        {
            grid.AllowReorderColumns = allow;
            Rectangle target = C(to).Bounds;
            // Releasing 10px inside the target's left edge inserts before it, 10px inside its
            // right edge inserts after it; with AllowReorderColumns off the order stays as built.
            DragHeader(C(from), before ? target.Left + 10 : target.Right - 10);
            Assert.Equal(order, Order);
        }

        [Fact]
        public void DoubleClickOnHeaderEdge_FitsTheWidestCell_WithoutSorting_MenuFitsAll()
        {
            Point inside = new Point(C(0).Bounds.Left + 50, 10);
            grid.Down(inside);
            // A double click inside the header, off its edge, must leave the width at 100.
            grid.DoubleClickAt(inside);
            Assert.Equal(100, C(0).Width);
            // On the right edge, the double click fits Name to its widest text, the long third
            // name, allowing up to 30px of padding, and must not sort.
            Point onEdge = new Point(C(0).Bounds.Right, 10);
            grid.Down(onEdge);
            grid.DoubleClickAt(onEdge);
            grid.Up(onEdge);
            int text = TextRenderer.MeasureText(Long, grid.Font).Width;
            Assert.InRange(C(0).Width, text, text + 30);
            Assert.Null(grid.SortColumn);

            // customizeGridMenu is private, so reflection reads it; its item 2, Auto Resize All
            // Columns, must shrink Qty, whose header and values are short, to 20..40px.
            ContextMenuStrip menu = (ContextMenuStrip)typeof(TreeListView).GetField("customizeGridMenu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(grid);
            Assert.Equal("Auto Resize All Columns", menu.Items[2].Text);
            menu.Items[2].PerformClick();
            Assert.InRange(C(1).Width, 20, 40);
        }

        [Theory]
        [InlineData(1, 0, true)]
        [InlineData(0, 120, false)]
        public void FixedColumns_StayWhileScrollingHorizontally_WholeColumnsScroll(int fixedCount, int shift, bool qtyHidden)
        {
            grid.FixedColumnCount = fixedCount;
            // At 300px the 400px of columns no longer fit, which gives the horizontal bar room to
            // reach 120.
            form.ClientSize = new Size(300, 250);
            grid.Repaint();
            int left = C(0).Bounds.Left;
            grid.HorizontalScrollBar.Value = 120;
            grid.Repaint();
            // With one fixed column, Name stays put while the 120px scroll hides Qty whole, and
            // City starts where Name ends; with none, Name moves left by the full 120.
            Assert.Equal(left - shift, C(0).Bounds.Left);
            Assert.Equal(qtyHidden, C(1).Bounds.IsEmpty);
            if (qtyHidden)
                Assert.Equal(C(0).Bounds.Right, C(2).Bounds.Left);
        }

        [Theory]
        [InlineData(0, true)]
        [InlineData(1, false)]
        public void Proportional_FollowsTheFormWidth_UnlessColumnsAreFixed(int fixedCount, bool stretched)
        {
            grid.FixedColumnCount = fixedCount;
            // Proportional keeps all four widths equal; without fixed columns, the last one ends
            // within 6px of the client width at both 700 and 400, and with one fixed column every
            // width stays 100.
            grid.ColumnAdjustMode = ColumnAdjustMode.Proportional;
            foreach (int width in new[] { 700, 400 })
            {
                form.ClientSize = new Size(width, 250);
                grid.Repaint();
                Assert.Single(grid.Columns.Cast<TreeListColumn>().Select(c => c.Width).Distinct());
                if (stretched)
                    Assert.InRange(C(3).Bounds.Right, width - 6, width - 1);
                else
                    Assert.Equal(100, C(3).Width);
            }
        }

        [Fact]
        public void SummaryRow_ShowsTheResultUnderItsColumn_WhereverTheColumnMoves()
        {
            // The summarizer goes on Qty; Qty's part of the summary row is the only one with dark
            // pixels until Qty is dragged after Note, when the last part is the only one.
            Sum sum = new Sum { Caption = "Sum" };
            grid.AddSummarizer(C(1), sum);
            grid.ApplyColumnSummarizers();
            grid.ShowSummaryRow = true;
            Assert.Equal("Sum: 100", sum.ToString());
            Assert.Equal(new[] { false, true, false, false }, Inked());
            DragHeader(C(1), C(3).Bounds.Right - 10);
            Assert.Equal(new[] { false, false, false, true }, Inked());
        }

        /// <summary>
        /// Per column in display order: whether its part of the summary row holds dark text.
        /// </summary>
        private bool[] Inked()
        {
            // Draws the grid into a bitmap and scans each column's summary strip, from 2px inside
            // its left edge to 3px inside its right, over the bottom SummaryRowHeight pixels less
            // the last 4, for any pixel with R + G + B under 350.
            grid.Repaint();
            using (Bitmap bitmap = new Bitmap(grid.Width, grid.Height))
            {
                grid.DrawToBitmap(bitmap, new Rectangle(Point.Empty, grid.Size));
                return grid.Columns.Cast<TreeListColumn>().OrderBy(c => c.VisibleIndex).Select(c =>
                    Enumerable.Range(c.Bounds.Left + 2, c.Width - 4).Any(x => Enumerable.Range(grid.Height - grid.SummaryRowHeight, grid.SummaryRowHeight - 4)
                        .Any(y => { Color p = bitmap.GetPixel(x, y); return p.R + p.G + p.B < 350; }))).ToArray();
            }
        }

        [Fact]
        public void LoadSettings_RestoresWidthsOrderVisibilitySortAndAdjustMode()
        {
            // Tree mode and row headers are off because LoadSettings throws with either, as the
            // next test shows.
            grid.TreeMode = false;
            grid.ShowRowHeaders = false;
            grid.Repaint();
            C(1).Width = 60;
            C(3).Visible = false;
            // City is dragged before Name, then a press and release on City's header sorts by it
            // ascending.
            DragHeader(C(2), C(0).Bounds.Left + 10);
            grid.Repaint();
            grid.Down(new Point(C(2).Bounds.Left + 40, 10));
            grid.Up(new Point(C(2).Bounds.Left + 40, 10));
            Assert.Equal("Bern,Oslo,Oslo,Rome", Cities);
            // Groups by the hidden Note, then Qty, so the saved string also carries the grouping
            // order.
            grid.GroupByColumns(new[] { C(3), C(1) });
            string saved = grid.SaveSettings();

            // Every change below differs from the saved state and must be undone by LoadSettings:
            // Note goes hidden again, the width returns to 60, the sort to City ascending, the
            // mode to Absolute and the header height to 23.
            C(1).Width = 150;
            C(3).Visible = true;
            C(0).SortDirection = SortOrder.Descending;
            grid.SortColumn = C(0);
            grid.ColumnAdjustMode = ColumnAdjustMode.Proportional;
            grid.ColumnHeadersHeight = 40;
            grid.LoadSettings(saved);

            Assert.Equal("City,Name,Qty", Order);
            Assert.Equal(60, C(1).Width);
            Assert.Same(C(2), grid.SortColumn);
            Assert.Equal(SortOrder.Ascending, C(2).SortDirection);
            Assert.Equal("Bern,Oslo,Oslo,Rome", Cities);
            Assert.Equal(ColumnAdjustMode.Absolute, grid.ColumnAdjustMode);
            Assert.Equal(23, grid.ColumnHeadersHeight);
            Assert.Equal(new[] { C(3), C(1) }, grid.GroupingColumns);
        }

        [Theory]
        [InlineData(false, false, true, "more columns persisted")]
        [InlineData(true, false, false, "treemode")]
        [InlineData(false, true, false, "row-headers")]
        public void LoadSettings_Throws_ForMissingColumns_InTreeMode_OrWithRowHeaders(bool treeMode, bool rowHeaders, bool removeColumn, string message)
        {
            // Each row breaks one rule: the settings of four columns loaded into a grid left with
            // three, a grid in tree mode, or one with row headers; the message must name the
            // cause.
            grid.TreeMode = treeMode;
            grid.ShowRowHeaders = rowHeaders;
            string saved = grid.SaveSettings();
            if (removeColumn)
                grid.Columns.Remove(C(3));
            Assert.Contains(message, Assert.Throws<ArgumentException>(() => grid.LoadSettings(saved)).Message);
        }

        [Fact]
        public void AddingAColumnAgainOrToAnotherGrid_MovesIt_RemovedColumnsMakeRoomForNewOnes()
        {
            TreeListColumn note = C(3);
            // Adding a column the grid already holds returns its present index 3 and keeps the
            // order.
            Assert.Equal(3, grid.Columns.Add(note));
            Assert.Equal("Name,Qty,City,Note", Order);
            using (TestGrid other = new TestGrid())
            {
                // Adding it to another grid takes it out of this one.
                other.Columns.Add(note);
                Assert.Same(note, other.Columns[0]);
            }
            Assert.Equal("Name,Qty,City", Order);
            // With City removed, the new Extra column takes the third 100px place, where x 250
            // falls.
            grid.Columns.RemoveAt(2);
            grid.Columns.Add(new TreeListColumn { Text = "Extra", Width = 100 });
            grid.Repaint();
            Assert.Equal("Name,Qty,Extra", Order);
            Assert.Equal("Extra", grid.Columns.GetColumnByXCoord(250).Text);
        }

        [Fact]
        public void ExportToCSV_WritesQuotedHeadersABlankLineAndTheTopLevelRows()
        {
            C(3).Visible = false;
            // A child row under Item 0 and a row with only a Name cell show that children are left
            // out and missing cells come out as empty quoted fields.
            grid.Rows[0].Children.Add(new TreeListRow(grid) { Cells = { new TreeListCell("child"), new TreeListCell(0), new TreeListCell("x"), new TreeListCell("") } });
            grid.Rows.Add(new TreeListRow(grid) { Cells = { new TreeListCell("Short row") } });
            string path = Path.GetTempFileName();
            grid.ExportToCSV(path);
            // Every field is double quoted, the hidden Note is left out, and an empty line follows
            // the header line.
            Assert.Equal(new[] { "\"Name\",\"Qty\",\"City\"", "", "\"Item 0\",\"10\",\"Oslo\"", "\"Item 1\",\"20\",\"Bern\"", "\"" + Long + "\",\"30\",\"Oslo\"", "\"Item 3\",\"40\",\"Rome\"", "\"Short row\",\"\",\"\"" }, File.ReadAllLines(path));
            File.Delete(path);
        }

        /// <summary>
        /// Each sheet row reads as outline level, a colon, then its cells with * for bold. Without
        /// grouping the rows are flat. Grouping by City gives a bold row per city at level 0, in
        /// order of first appearance, with its rows at level 1 shifted one cell right. City then
        /// Name nests a second level. With CreateGroups off, grouped columns lead each flat row in
        /// the original row order.
        /// </summary>
        [Theory]
        [InlineData(0, true, "0:Name*,Qty*,City*|0:|0:Item 0,10,Oslo|0:Item 1,20,Bern|0:" + Long + ",30,Oslo|0:Item 3,40,Rome")]
        [InlineData(1, true, "0:City*,Name*,Qty*|0:|0:Oslo*|1:,Item 0,10|1:," + Long + ",30|0:Bern*|1:,Item 1,20|0:Rome*|1:,Item 3,40")]
        [InlineData(2, true, "0:City*,Name*,Qty*|0:|0:Oslo*|1:,Item 0*|2:,,10|1:," + Long + "*|2:,,30|0:Bern*|1:,Item 1*|2:,,20|0:Rome*|1:,Item 3*|2:,,40")]
        [InlineData(1, false, "0:City*,Name*,Qty*|0:|0:Oslo,Item 0,10|0:Bern,Item 1,20|0:Oslo," + Long + ",30|0:Rome,Item 3,40")]
        public void XLExport_WritesBoldHeadersRowsAndOutlinedGroups(int groupings, bool createGroups, string expected)
        {
            C(3).Visible = false;
            if (groupings > 0)
            {
                grid.TreeMode = false;
                grid.ShowRowHeaders = false;
                grid.GroupByColumns(new[] { C(2), C(0) }.Take(groupings).ToList());
            }
            string path = Path.GetTempFileName();
            // CreateGroups picks outlined or flat output, and "Jobs" names the sheet the test
            // reads back.
            new XLExport { OpenAfterExport = false, CreateGroups = createGroups }.ExportFile(grid, path, "Jobs");
            using (FileStream stream = File.OpenRead(path))
            {
                HSSFWorkbook book = new HSSFWorkbook(stream);
                ISheet sheet = book.GetSheet("Jobs");
                // LastRowNum is zero-based, hence the +1; LastCellNum is -1 for a row without
                // cells, which Math.Max turns into zero cells, giving "0:" for the blank line.
                Assert.Equal(expected, string.Join("|", Enumerable.Range(0, sheet.LastRowNum + 1).Select(r => sheet.GetRow(r)).Select(row =>
                    row.OutlineLevel + ":" + string.Join(",", Enumerable.Range(0, Math.Max(0, (int)row.LastCellNum)).Select(i => row.GetCell(i)).Select(cell =>
                        cell == null ? "" : cell.StringCellValue + (cell.CellStyle.GetFont(book).IsBold ? "*" : ""))))));
            }
            File.Delete(path);
        }
    }
}
