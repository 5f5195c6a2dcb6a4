/*
 * Every fact gets the same grid, shown through ShowOn, and drives it with TestGrid's Down, Up and
 * Hover pointer helpers, mostly at the middle of a header or glyph found through Mid. It then
 * checks the row order, selection, groups, event log or pixels that result. Several facts call
 * Repaint after a change and before the next click, so positions are taken from the current
 * layout. Rows are compared through Names and groups through Tree, both of which rely on a row
 * printing as its first cell's text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SYSALIN.Controls.Common;
using SYSALIN.Controls.Grid;
using SYSALIN.Controls.Grid.Columns;
using SYSALIN.Controls.Grid.Data;
using SYSALIN.Controls.Grid.Render;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A user's jobs on a shown 400x300 grid with columns Name, Cat, Val (100px each) and rows
    /// delta (three children), alpha, charlie, bravo: render styles, expanding tree rows, sorting
    /// and grouping by header clicks and drags, row details and the busy-wait box.
    /// </summary>
    public class GridJobsTests : IDisposable
    {
        private readonly Form form = new Form { ClientSize = new Size(400, 300) };
        private readonly TestGrid grid = new TestGrid { Dock = DockStyle.Fill };

        public GridJobsTests()
        {
            foreach (string name in new[] { "Name", "Cat", "Val" })
                grid.Columns.Add(new TreeListColumn { Name = name, Text = name, Width = 100 });
            // Delta has three children in the order d2, d1, d3 and is collapsed, so only the four
            // top rows are displayed at first.
            TreeListRow delta = AddRow(grid.Rows, "delta", "A", 3);
            foreach (string child in new[] { "d2", "d1", "d3" })
                AddRow(delta.Children, child, "A", 0);
            AddRow(grid.Rows, "alpha", "B", 1);
            AddRow(grid.Rows, "charlie", "A", 2);
            AddRow(grid.Rows, "bravo", "B", 4);
            grid.ShowOn(form);
        }

        public void Dispose() { form.Dispose(); }

        private TreeListRow AddRow(TreeListRowCollection rows, string name, string cat, int val)
        {
            TreeListRow row = new TreeListRow(grid);
            row.Cells.Add(new TreeListCell(name));
            row.Cells.Add(new TreeListCell(cat));
            row.Cells.Add(new TreeListCell(val));
            rows.Add(row);
            return row;
        }

        /// <summary>
        /// Index into the top rows only.
        /// </summary>
        private TreeListRow R(int i) { return grid.Rows[i]; }
        /// <summary>
        /// Single throws unless exactly one column has the name.
        /// </summary>
        private TreeListColumn C(string name) { return grid.Columns.Cast<TreeListColumn>().Single(c => c.Name == name); }
        private void DownUp(Point p) { grid.Down(p); grid.Up(p); }
        /// <summary>
        /// Integer centre of a rectangle, used to hit headers, glyphs and strips in their middle.
        /// </summary>
        private static Point Mid(Rectangle r) { return new Point(r.X + r.Width / 2, r.Y + r.Height / 2); }
        private static string Names(TreeListRowCollection rows) { return string.Join(",", rows.Cast<TreeListRow>()); }
        /// <summary>Each group as Value:rows, or Value[subgroups] where it has subgroups.</summary>
        private static string Tree(TreeListGroupCollection groups) { return string.Join(" ", groups.Cast<TreeListGroup>().Select(g => g.Children.Count > 0 ? g.Value + "[" + Tree(g.Children) + "]" : g.Value + ":" + Names(g.Rows))); }

        [Fact]
        public void EachRenderStyleHasItsOwnLook_Office2010LightThroughTheSameRenderer()
        {
            List<int> borders = new List<int>();
            // Collects the pixel at (0, 150), on the grid's left border, for each of the four
            // render types.
            foreach (EnRenderType type in new[] { EnRenderType.Office2007, EnRenderType.Office2010, EnRenderType.Office2010Light, EnRenderType.Metro })
            {
                grid.RenderType = type;
                borders.Add(TestGrid.Shot(grid).GetPixel(0, 150).ToArgb());
            }
            grid.RenderType = EnRenderType.Office2010;
            ITreeListRenderer office2010 = grid.Renderer;
            grid.RenderType = EnRenderType.Office2010Light;
            // The second and third types share one renderer instance, yet the distinct count below
            // requires them to draw different borders.
            Assert.Same(office2010, grid.Renderer);
            grid.Renderer = new XPTreeListRenderer();
            borders.Add(TestGrid.Shot(grid).GetPixel(0, 150).ToArgb());
            // Four render types plus the XP renderer must give five different border colours.
            Assert.Equal(5, borders.Distinct().Count());
        }

        [Theory]
        [InlineData(false, "before expand delta,after expand delta,before collapse delta,after collapse delta")]
        [InlineData(true, "before expand delta,before expand delta")]
        public void ClickOnTheGlyph_TogglesTheRow_UnlessBeforeEventCancels(bool cancel, string events)
        {
            List<string> log = new List<string>();
            grid.BeforeRowExpand += (s, e) => { log.Add("before expand " + e.Row); e.Cancel = cancel; };
            grid.AfterRowExpand += (s, e) => log.Add("after expand " + e.Row);
            grid.BeforeRowCollapse += (s, e) => { log.Add("before collapse " + e.Row); e.Cancel = cancel; };
            grid.AfterRowCollapse += (s, e) => log.Add("after collapse " + e.Row);
            // Middle of delta's expansion glyph.
            Point glyph = Mid(R(0).ExpansionBounds);
            // Without cancel, the first click expands and the second collapses; a click 60 pixels
            // right of the glyph on the same row toggles nothing.
            DownUp(glyph);
            Assert.Equal(!cancel, R(0).IsExpanded);
            grid.Repaint();
            DownUp(glyph);
            DownUp(new Point(glyph.X + 60, glyph.Y));
            Assert.False(R(0).IsExpanded);
            // With cancel, both glyph clicks raise only BeforeRowExpand, the row never expands,
            // and no After event or collapse is logged.
            Assert.Equal(events, string.Join(",", log));
        }

        [Fact]
        public void ClickOnTheTopLeftCorner_SelectsEveryDisplayedRow()
        {
            grid.ExpandRow(R(0));
            grid.Repaint();
            // After expanding delta, seven rows are displayed: four top rows and three children.
            // The corner click selects them all, down to the last child.
            DownUp(new Point(10, 10));
            Assert.Equal(7, grid.SelectedElements.Count);
            Assert.True(R(0).Children[2].IsSelected);
        }

        [Fact]
        public void HeaderClicks_SortAscendingThenDescending_WithIndicator_OnlyWhileAllowed()
        {
            // Counts dark pixels (brightness below 0.5) in a strip 16 to 2 pixels in from the Name
            // header's right edge, where the sort indicator is drawn.
            Func<int> indicator = () =>
            {
                Bitmap shot = TestGrid.Shot(grid);
                Rectangle r = C("Name").Bounds;
                int dark = 0;
                for (int x = r.Right - 16; x < r.Right - 2; x++)
                    for (int y = r.Top + 4; y < r.Bottom - 4; y++)
                        if (shot.GetPixel(x, y).GetBrightness() < 0.5) dark++;
                return dark;
            };
            Assert.Equal(0, indicator());
            // Gives alpha a new first cell with the same text; sorting must still place that row
            // first.
            R(1).Cells[0] = new TreeListCell("alpha");
            Point header = Mid(C("Name").Bounds);
            DownUp(header);
            Assert.Equal("alpha,bravo,charlie,delta", Names(grid.Rows));
            Assert.Equal(SortOrder.Ascending, C("Name").SortDirection);
            Assert.NotEqual(0, indicator());
            DownUp(header);
            Assert.Equal("delta,charlie,bravo,alpha", Names(grid.Rows));
            // Sorting by Val orders the rows by 1, 2, 3, 4 (alpha, charlie, delta, bravo) and sets
            // Name's direction back to None.
            DownUp(Mid(C("Val").Bounds));
            Assert.Equal("alpha,charlie,delta,bravo", Names(grid.Rows));
            Assert.Equal(SortOrder.None, C("Name").SortDirection);
            grid.AllowSort = false;
            // With sorting off, a header click changes neither the sort column nor the order.
            DownUp(header);
            Assert.Same(C("Val"), grid.SortColumn);
            Assert.Equal("alpha,charlie,delta,bravo", Names(grid.Rows));
        }

        [Theory]
        [InlineData(true, "aaa,alpha,bravo,charlie,delta")]
        [InlineData(false, "alpha,bravo,charlie,delta,aaa")]
        public void AddedRowsAreSortedIn_OnlyWithAutoSortWhenRowsAdded(bool autoSort, string order)
        {
            C("Name").SortDirection = SortOrder.Ascending;
            // Setting the sort column sorts the existing rows, since both cases expect the four
            // old rows in Name order. Only with AutoSortWhenRowsAdded does "aaa" go first;
            // otherwise it is appended.
            grid.SortColumn = C("Name");
            grid.AutoSortWhenRowsAdded = autoSort;
            AddRow(grid.Rows, "aaa", "A", 0);
            Assert.Equal(order, Names(grid.Rows));
        }

        [Fact]
        public void BeforeRowAdd_CancelsTheAdd_AlsoOfARowMadeForAnotherGrid()
        {
            int asked = 0;
            grid.BeforeRowAdd += (s, e) => { asked++; e.Cancel = true; };
            // The row belongs to another grid, yet BeforeRowAdd is still raised once. Its cancel
            // makes Add return -1 and leaves the four rows unchanged.
            using (TestGrid other = new TestGrid())
                Assert.Equal(-1, grid.Rows.Add(new TreeListRow(other)));
            Assert.Equal(1, asked);
            Assert.Equal("delta,alpha,charlie,bravo", Names(grid.Rows));
        }

        [Fact]
        public void DraggingAHeaderIntoTheGroupBox_GroupsTheRows_DraggingItBackUngroupsInSortOrder()
        {
            // Grouping needs TreeMode and row headers off, as
            // GroupByColumns_RefusesTreeModeAndRowHeaders checks.
            grid.TreeMode = false;
            grid.ShowRowHeaders = false;
            grid.ShowGroupBox = true;
            grid.Repaint();
            List<string> log = new List<string>();
            grid.GroupCollapsed += (s, e) => log.Add("collapsed " + e.Group.Value);
            grid.GroupExpanded += (s, e) => log.Add("expanded " + e.Group.Value);
            // Drags the Cat header to (60, 15) in the group box. Groups keep the rows' current
            // order, so A holds delta then charlie.
            grid.Down(Mid(C("Cat").Bounds));
            grid.Hover(new Point(60, 15));
            grid.Up(new Point(60, 15));
            Assert.Equal(new[] { C("Cat") }, grid.GroupingColumns);
            Assert.Equal("A:delta,charlie B:alpha,bravo", Tree(grid.Groups));
            grid.Repaint();
            // A Name header click sorts the rows inside each group, so A becomes charlie, delta.
            DownUp(Mid(C("Name").Bounds));
            Assert.Equal("A:charlie,delta B:alpha,bravo", Tree(grid.Groups));
            grid.Repaint();
            TreeListGroup a = grid.Groups.Cast<TreeListGroup>().First();
            // Two clicks on group A's glyph collapse it and expand it again, each raising its own
            // event.
            DownUp(Mid(a.ExpansionBounds));
            grid.Repaint();
            DownUp(Mid(a.ExpansionBounds));
            Assert.Equal("collapsed A,expanded A", string.Join(",", log));
            grid.Repaint();
            // Dropping Val at (250, 15) in the group box adds a second level, splitting each Cat
            // group by Val.
            grid.Down(Mid(C("Val").Bounds));
            grid.Hover(new Point(250, 15));
            grid.Up(new Point(250, 15));
            Assert.Equal("A[3:delta 2:charlie] B[1:alpha 4:bravo]", Tree(grid.Groups));
            // Only charlie has Cat A and Val 2, so R(2) is charlie: the top rows are in Name
            // order, and each row links to its Val subgroup and through that to its Cat group.
            Assert.Equal("A/2", R(2).ParentGroup.ParentGroup.Value + "/" + R(2).ParentGroup.Value);
            grid.Repaint();
            // Drags Val, then Cat, from where their bounds now lie onto the column headers. After
            // both, nothing is grouped and the rows keep the Name order.
            grid.Down(Mid(C("Val").Bounds));
            grid.Hover(Mid(C("Name").Bounds));
            grid.Up(Mid(C("Name").Bounds));
            grid.Repaint();
            grid.Down(Mid(C("Cat").Bounds));
            grid.Hover(Mid(C("Val").Bounds));
            grid.Up(Mid(C("Val").Bounds));
            Assert.Null(grid.GroupingColumns);
            Assert.Empty(grid.Groups);
            Assert.False(C("Cat").Grouped);
            Assert.Equal("alpha,bravo,charlie,delta", Names(grid.Rows));
        }

        [Theory]
        [InlineData(true, false)]
        [InlineData(false, true)]
        public void GroupByColumns_RefusesTreeModeAndRowHeaders(bool treeMode, bool rowHeaders)
        {
            grid.TreeMode = treeMode;
            grid.ShowRowHeaders = rowHeaders;
            // ArgumentException is thrown whether tree mode or row headers are on, for a real
            // column list and for null alike, and no column is marked as grouped.
            Assert.Throws<ArgumentException>(() => grid.GroupByColumns(new[] { C("Cat") }));
            Assert.Throws<ArgumentException>(() => grid.GroupByColumns(null));
            Assert.False(C("Cat").Grouped);
        }

        [Fact]
        public void RowDetails_StripAboveTheDetailsArea_ClickCollapses_HoverEndsOnLeave()
        {
            List<Rectangle> painted = new List<Rectangle>();
            grid.RowDetailsPaint += (s, e) => painted.Add(e.Bounds);
            R(1).RowDetails = new TreeListRowDetails();
            grid.Repaint();
            // The expansion strip starts at the row's bottom and is 9 pixels high; the 42-pixel
            // details area is painted right under it.
            Rectangle strip = R(1).DetailsExpansionBounds;
            Assert.Equal(R(1).Bounds.Bottom, strip.Top);
            Assert.Equal(9, strip.Height);
            Assert.Equal(new Rectangle(strip.X, strip.Bottom, strip.Width, 42), painted.Last());
            // With the details expanded, the next row starts 50 pixels below the 22-pixel row.
            Assert.Equal(R(1).Bounds.Y + 22 + 50, R(2).Bounds.Y);

            Point inStrip = new Point(strip.X + 30, strip.Y + 5);
            int plain = TestGrid.Shot(grid).GetPixel(inStrip.X, inStrip.Y).ToArgb();
            // Hovering over the strip changes its colour; leaving the grid brings the plain colour
            // back.
            grid.Hover(inStrip);
            Assert.NotEqual(plain, TestGrid.Shot(grid).GetPixel(inStrip.X, inStrip.Y).ToArgb());
            grid.MouseOut();
            Assert.Equal(plain, TestGrid.Shot(grid).GetPixel(inStrip.X, inStrip.Y).ToArgb());

            painted.Clear();
            // A click on the strip collapses the details. The area is no longer painted, and the
            // details then take only 8 pixels below the row.
            DownUp(inStrip);
            grid.Repaint();
            Assert.False(R(1).RowDetails.IsExpanded);
            Assert.Empty(painted);
            Assert.Equal(R(1).Bounds.Y + 22 + 8, R(2).Bounds.Y);
        }

        [Fact]
        public void BusyWait_PaintsItsTextBoxAndDisablesTheGridUntilStopped()
        {
            grid.BusyWaitText = "Loading the rows...";
            Point inBox = new Point(200, 150);
            int before = TestGrid.Shot(grid).GetPixel(inBox.X, inBox.Y).ToArgb();
            grid.StartBusyWait();
            Assert.False(grid.Enabled);
            Bitmap busy = TestGrid.Shot(grid);
            Assert.Contains(Enumerable.Range(170, 60).Select(x => busy.GetPixel(x, 150)), c => c.GetBrightness() < 0.5);
            using (ColumnChooserControl chooser = new ColumnChooserControl())
                chooser.Create(grid);
            ImageConverter png = new ImageConverter();
            Assert.Equal(png.ConvertTo(busy, typeof(byte[])), png.ConvertTo(TestGrid.Shot(grid), typeof(byte[])));
            // Stopping re-enables the grid and restores the pixel that lay under the box.
            grid.StopBusyWait();
            Assert.True(grid.Enabled);
            Assert.Equal(before, TestGrid.Shot(grid).GetPixel(inBox.X, inBox.Y).ToArgb());
        }
    }
}
