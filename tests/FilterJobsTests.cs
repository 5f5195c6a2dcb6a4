/*
 * Each fact builds its grid through ShowTree or ShowBound, which add the columns, fill the rows
 * and show the form. It then changes a filter or types into a filter box, and reads the result
 * back through Shown, the first cells of the visible top rows. Input reaches the controls through
 * TestGrid's pointer helpers or through Send, which hands a built message straight to a control's
 * WndProc. Delayed searches are awaited with Wait, which keeps pumping messages so timers can
 * fire. Drawn results are checked by scanning TestGrid.Shot bitmaps with Has.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SYSALIN.Controls.Grid;
using SYSALIN.Controls.Grid.Columns;
using SYSALIN.Controls.Grid.Data;
using SYSALIN.Controls.Grid.Filter;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Global, column, check-box, bound-object and filter-row filtering and the search box, on a
    /// shown grid of four projects (two tasks each) or of a bound list of persons.
    /// </summary>
    public class FilterJobsTests : IDisposable
    {
        /// <summary>
        /// Bound item for ShowBound. ToString returns Name, so anything that prints a Person, such
        /// as string.Join in Shown, prints its name.
        /// </summary>
        public class Person
        {
            public string Name { get; set; }
            public int Age { get; set; }
            public override string ToString() { return Name; }
        }

        /// <summary>
        /// Form, grid and the two filtered columns are fields, so xUnit's new instance per fact
        /// gives every fact a fresh grid; Dispose disposes the form.
        /// </summary>
        private readonly Form form = new Form { ClientSize = new Size(700, 300) };
        private readonly TestGrid grid = new TestGrid { Dock = DockStyle.Fill };
        /// <summary>
        /// Kept as fields so facts can reach their Filter, Index and Bounds directly.
        /// </summary>
        private readonly TreeListCheckBoxColumn done = new TreeListCheckBoxColumn { Name = "Done", Width = 80 };
        private readonly TreeListColumn note = new TreeListColumn { Name = "Note", Width = 200 };

        public FilterJobsTests()
        {
            form.Controls.Add(grid);
        }

        public void Dispose() { form.Dispose(); }

        private void ShowTree()
        {
            grid.Columns.Add(new TreeListColumn { Name = "Task", Width = 200 });
            grid.Columns.Add(done);
            grid.Columns.Add(note);
            // Only Note and Done get column filters; the Task column has none.
            note.Filter = new ColumnFilter(grid);
            done.Filter = new CheckBoxColumnFilter(grid);
            string[] notes = { "red apple", "green pear", "red cherry", "blue plum" };
            for (int p = 1; p <= 4; p++)
            {
                // p % 2 == 0 marks Projects 2 and 4 as done, so a checked filter keeps those two
                // and an unchecked one keeps 1 and 3. "red" is in the notes of Projects 1 and 3,
                // and "l" in those of 1 and 4.
                TreeListRow row = AddRow(grid.Rows, "Project " + p, p % 2 == 0, notes[p - 1]);
                for (int t = 1; t <= 2; t++)
                    AddRow(row.Children, "Task " + p + "." + t, false, "n");
            }
            Show();
        }

        /// <summary>
        /// Values line up with grid.Columns by index, so a row may not have more values than there
        /// are columns. Each cell comes from its column's CreateTreeListCell, so the Done column
        /// supplies its own kind of cell. The row is added only after all its cells are filled.
        /// </summary>
        private TreeListRow AddRow(TreeListRowCollection rows, params object[] values)
        {
            TreeListRow row = new TreeListRow(grid);
            for (int i = 0; i < values.Length; i++)
            {
                TreeListCell cell = grid.Columns[i].CreateTreeListCell();
                cell.Value = values[i];
                row.Cells.Add(cell);
            }
            rows.Add(row);
            return row;
        }

        private BindingList<Person> ShowBound(params TreeListColumn[] columns)
        {
            // Turned off so the grid holds only the columns passed in. The filter-row fact depends
            // on this when it counts exactly two filter-row cells.
            grid.AutoGenerateBoundColumns = false;
            foreach (TreeListColumn column in columns)
                grid.Columns.Add(column);
            BindingList<Person> list = new BindingList<Person> {
                new Person { Name = "Alice", Age = 30 }, new Person { Name = "alan", Age = 41 },
                new Person { Name = "Bob", Age = 25 }, new Person { Name = "Malik", Age = 52 } };
            grid.DataSource = list;
            Show();
            return list;
        }

        /// <summary>
        /// Repaints right after showing, before any fact reads Bounds or takes a shot.
        /// </summary>
        private void Show() { form.Show(); grid.Repaint(); }

        private string Shown
        {
            // Only grid.Rows is read, so children never appear even when expanded; a row counts
            // only if its Visible flag is set.
            get { return string.Join(",", grid.Rows.Cast<TreeListRow>().Where(r => r.Visible).Select(r => r.Cells[0].Value)); }
        }

        /// <summary>
        /// Sleeps in 10 ms slices and pumps messages between them, so timers and posted messages on
        /// the UI thread run during the wait; a plain Thread.Sleep would block them.
        /// </summary>
        private static void Wait(int ms)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        private static void Send(Control c, int message, int wParam, Point p)
        {
            // lParam packs the point with Y in the high 16 bits and X in the low ones, e.g. (8, 8)
            // becomes 0x00080008. wParam carries the key code, or 0 for pointer messages. Invoking
            // the virtual WndProc through reflection runs the control's override synchronously, so
            // the effect is visible as soon as Send returns.
            Message m = Message.Create(c.Handle, message, (IntPtr)wParam, (IntPtr)((p.Y << 16) | p.X));
            typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { m });
        }

        /// <summary>
        /// Compares ToArgb values, because Color equality also compares names and Color.Red would
        /// not equal the same pixel read back. Returns on the first match; an empty area gives
        /// false.
        /// </summary>
        private static bool Has(Bitmap bitmap, Rectangle area, Color color)
        {
            for (int x = area.Left; x < area.Right; x++)
                for (int y = area.Top; y < area.Bottom; y++)
                    if (bitmap.GetPixel(x, y).ToArgb() == color.ToArgb())
                        return true;
            return false;
        }

        private static Bitmap Solid(Color color)
        {
            // 16x16 matches the button square the FilterTextBox fact scans for these colors.
            Bitmap bitmap = new Bitmap(16, 16);
            Graphics.FromImage(bitmap).Clear(color);
            return bitmap;
        }

        [Fact]
        public void GlobalTextFilterControl_FiltersTopRowsAfterTheDelay_AndClearingShowsAllAgain()
        {
            GlobalTextFilterControl global = new GlobalTextFilterControl { Dock = DockStyle.Top, TreeList = grid };
            form.Controls.Add(global);
            ShowTree();
            FilterTextBox box = global.GetTextBox();
            // A partial repaint draws the border along the control's edges, not around the repainted part.
            Bitmap whole = TestGrid.Shot(global), part = TestGrid.Shot(global);
            using (Graphics g = Graphics.FromImage(part))
                typeof(Control).GetMethod("OnPaint", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(global, new object[] { new PaintEventArgs(g, new Rectangle(150, 2, 100, 5)) });
            // Pixel (150, 4) lies on the left edge of the clip rectangle, where a border drawn
            // around the clip would land, so it must match the full paint.
            Assert.Equal(whole.GetPixel(150, 4), part.GetPixel(150, 4));

            // Setting the text does not filter at once: after one pump all four projects still
            // show. Only after waiting does "ject 3" leave Project 3 alone, and the control takes
            // FocusBackColor while the search is on.
            box.GetTextBox().Text = "ject 3";
            Application.DoEvents();
            Assert.Equal("Project 1,Project 2,Project 3,Project 4", Shown);
            Wait(450);
            Assert.Equal("Project 3", Shown);
            Assert.Equal(global.FocusBackColor, global.BackColor);

            // Only top rows are matched; the tasks of a shown project are shown with it.
            grid.Rows[2].IsExpanded = true;
            // Refresh so VisibleRows reflects the expansion of Project 3, which is row index 2.
            grid.Refresh();
            Assert.Equal("Project 3,Task 3.1,Task 3.2", string.Join(",", grid.VisibleRows.Select(r => r.Cells[0].Value)));

            // Emptying the box ends the search after the same delay: the state returns to Search,
            // the global filter is switched off and the back colour leaves FocusBackColor.
            box.GetTextBox().Text = "";
            Wait(450);
            Assert.Equal(SearchState.Search, box.State);
            Assert.False(grid.GlobalFilter.IsApplied);
            Assert.Equal("Project 1,Project 2,Project 3,Project 4", Shown);
            Assert.NotEqual(global.FocusBackColor, global.BackColor);
        }

        /// <summary>
        /// "red" matches Projects 1 and 3. Filter hides the others without marking, Trace keeps all
        /// four and paints the match, and FilterAndTrace does both.
        /// </summary>
        [Theory]
        [InlineData(EnFiltermode.Filter, "Project 1,Project 3", false)]
        [InlineData(EnFiltermode.Trace, "Project 1,Project 2,Project 3,Project 4", true)]
        [InlineData(EnFiltermode.FilterAndTrace, "Project 1,Project 3", true)]
        public void GlobalAndColumnFilterMode_HidesRowsOrMarksTheMatchedText(EnFiltermode mode, string shown, bool marked)
        {
            ShowTree();
            foreach (FilterBase filter in new FilterBase[] { grid.GlobalFilter, note.Filter })
            {
                // Resets before each pass, so rows hidden by the global filter in the first pass
                // are back before the column filter is tried.
                grid.GlobalFilter.IsApplied = false;
                grid.ResetFilters(grid.Rows);
                filter.FilterMode = mode;
                // Both trace colours are magenta, so Has can find the marked text; the Filter case
                // expects no magenta at all.
                filter.TraceSettings.BackColor1 = filter.TraceSettings.BackColor2 = Color.FromArgb(255, 0, 255);
                filter.Value = "red";
                filter.IsApplied = true;
                // Both kinds of filter are applied in every pass; only the one just configured has
                // a value and mode set.
                grid.ApplyGlobalFilter();
                grid.ApplyColumnFilters(grid.Rows);

                Assert.Equal(shown, Shown);
                // The band from x 280, 200 pixels wide, is where the Note column's text is drawn,
                // after Task (200) and Done (80).
                Assert.Equal(marked, Has(TestGrid.Shot(grid), new Rectangle(280, 0, 200, grid.Height), Color.FromArgb(255, 0, 255)));
            }
        }

        [Fact]
        public void ColumnFilterButton_OpensTheTextFilter_EnterFilters_ClearButtonRemoves()
        {
            ShowTree();
            TreeListColumn initialized = null;
            grid.ColumnFilterInitialized += (s, e) => initialized = e.Column;
            // "l" is in the notes "red apple" and "blue plum" only.
            grid.GlobalFilter.Value = "l";
            grid.GlobalFilter.IsApplied = true;
            grid.ApplyGlobalFilter();
            // The click point sits 11 pixels in from the header's right edge and 11 down from its
            // top. It falls inside the 16x16 indicator square that starts 19 pixels in from the
            // right and 3 down.
            Point button = new Point(note.Bounds.Right - 11, note.Bounds.Top + 11);
            Rectangle indicator = new Rectangle(note.Bounds.Right - 19, note.Bounds.Top + 3, 16, 16);
            Bitmap before = TestGrid.Shot(grid);

            grid.Down(button);
            TextFilterControl popup = Assert.IsType<TextFilterControl>(grid.GetCurrentColumnFilter());
            Assert.Same(note, initialized);
            Assert.True(grid.InFilterMode);
            FilterTextBox box = popup.GetFilterTextBox();
            box.GetTextBox().Text = "red";
            // Passes Keys.Return as the key code to the inner TextBox, the way Enter reaches it.
            Send(box.GetTextBox(), 0x101, (int)Keys.Return, Point.Empty);

            // Both filters must match: the global one is applied first, the column filter can only hide more.
            Assert.False(grid.InFilterMode);
            Assert.True(note.Filter.IsApplied);
            Assert.Equal("Project 1", Shown);
            Bitmap after = TestGrid.Shot(grid);
            // The 256 indices cover the 16x16 indicator: i % 16 is the column and i / 16 the row,
            // e.g. i = 17 is (1, 1). At least one pixel must differ once the column filter is on.
            Assert.Contains(Enumerable.Range(0, 256), i => before.GetPixel(indicator.X + i % 16, indicator.Y + i / 16) != after.GetPixel(indicator.X + i % 16, indicator.Y + i / 16));

            // Reopening the popup shows the applied value again, with the box in the Searching
            // state.
            grid.Down(button);
            box = ((TextFilterControl)grid.GetCurrentColumnFilter()).GetFilterTextBox();
            Assert.Equal("red", box.Text);
            Assert.Equal(SearchState.Searching, box.State);
            // Box coordinates: 8 pixels in from the right edge and 8 down, over the clear button.
            Point clear = new Point(box.Width - 8, 8);
            Send(box, 0x202, 0, clear);

            Assert.False(note.Filter.IsApplied);
            Assert.Null(note.Filter.Value);
            // Only the global "l" filter remains, so Projects 1 and 4 show again.
            Assert.Equal("Project 1,Project 4", Shown);
        }

        [Fact]
        public void CheckBoxFilterRowCell_CyclesThroughItsStates_AndTheCheckBoxFilterFollowsIt()
        {
            grid.ShowFilterRow = true;
            ShowTree();
            TreeListCell cell = grid.FilterRow.Cells[done.Index];
            // 40 pixels into the 80-pixel Done column, vertically in the middle of the filter row.
            Point at = new Point(done.Bounds.Left + 40, grid.FilterRow.Bounds.Top + grid.FilterRow.Bounds.Height / 2);
            done.Filter.IsApplied = true;
            string[] expected = { "Project 1,Project 3", "Project 2,Project 4", "Project 1,Project 2,Project 3,Project 4" };

            // Copies each new check state into the filter, then resets and reapplies, so rows
            // hidden by the previous state come back before the new one is applied.
            grid.AfterCellValueChange += (s, e) => { done.Filter.Value = e.NewValue; grid.ResetFilters(grid.Rows); grid.ApplyColumnFilters(grid.Rows); };

            Assert.Equal(CheckState.Indeterminate, cell.Value);
            // Clicks cycle Indeterminate, Unchecked, Checked, Indeterminate. Unchecked keeps the
            // not-done Projects 1 and 3, Checked keeps 2 and 4, and Indeterminate shows all four.
            foreach (var step in new[] { CheckState.Unchecked, CheckState.Checked, CheckState.Indeterminate }.Select((s, i) => new { s, i }))
            {
                grid.Down(at);
                grid.MouseClickAt(at);
                Assert.Equal(step.s, cell.Value);
                Assert.Equal(expected[step.i], Shown);
            }
        }

        /// <summary>
        /// Worked through for "al": Contains ignoring case matches Alice, alan and Malik, but not
        /// Bob. StartsWith ignoring case drops Malik. Case-sensitive StartsWith keeps only alan,
        /// and case-sensitive Contains drops Alice, whose "Al" is upper case.
        /// </summary>
        [Theory]
        [InlineData(EnMatchingType.Contains, false, "Alice,alan,Malik")]
        [InlineData(EnMatchingType.StartsWith, false, "Alice,alan")]
        [InlineData(EnMatchingType.StartsWith, true, "alan")]
        [InlineData(EnMatchingType.Contains, true, "alan,Malik")]
        public void BoundObjectFilter_MatchesTheFieldOfTheBoundItem(EnMatchingType matching, bool caseSensitive, string shown)
        {
            ShowBound(new TreeListColumn { Name = "Person", Width = 200 });
            // Matching reads the Name property of each bound Person, not a cell's text.
            grid.GlobalFilter = new BoundObjectFilter(grid) { FilterField = "Name", MatchingType = matching, CaseSensitiveMatching = caseSensitive, Value = "al", IsApplied = true };
            grid.ApplyGlobalFilter();

            Assert.Equal(shown, Shown);
        }

        [Fact]
        public void FilterRowOfABoundGrid_TypingFiltersTheColumn_WithoutWritingToTheList()
        {
            TreeListColumn age = new TreeListColumn { Name = "Age", DataPropertyName = "Age", Width = 100, AllowEdit = true };
            grid.ShowFilterRow = true;
            BindingList<Person> list = ShowBound(new TreeListColumn { Name = "Person", Width = 200 }, age);
            age.Filter = new ColumnFilter(grid);
            // Copies whatever is typed into a filter-row cell into that column's filter and
            // applies it.
            grid.AfterCellValueChange += (s, e) =>
            {
                e.Cell.ParentColumn.Filter.Value = e.NewValue;
                e.Cell.ParentColumn.Filter.IsApplied = true;
                grid.ApplyColumnFilters(grid.Rows);
            };
            // One filter-row cell per column, Person and Age.
            Assert.Equal(2, grid.FilterRow.Cells.Count);

            grid.Down(new Point(age.Bounds.Left + 30, grid.FilterRow.Bounds.Top + 10));
            // Clicks into the Age cell of the filter row, opens its editor and types "4".
            grid.BeginEdit(true);
            ((Control)grid.GetCurrentEditor()).Text = "4";
            grid.ApplyEdit();

            Assert.Equal("4", grid.FilterRow.Cells[age.Index].Value);
            // "4" matches only alan's age, 41. The typed value stays in the filter row and the
            // bound ages are unchanged.
            Assert.Equal("alan", Shown);
            Assert.Equal(new[] { 30, 41, 25, 52 }, list.Select(p => p.Age));

            // Clearing the rows keeps the filter row's cells; clearing the columns removes them
            // all.
            grid.Rows.Clear();
            Assert.Equal(2, grid.FilterRow.Cells.Count);
            grid.Columns.Clear();
            Assert.Empty(grid.FilterRow.Cells);
        }

        [Fact]
        public void FilterTextBox_RaisesOneSearchAfterTyping_SwitchesItsImage_AndClearButtonEndsTheSearch()
        {
            FilterTextBox box = new FilterTextBox { Width = 200, ImageSearch = Solid(Color.Red), ImageSearching = Solid(Color.Blue) };
            // With ApplyOnTextChange off, typing starts no search; only Enter does.
            FilterTextBox manual = new FilterTextBox { Width = 200, Top = 40, ApplyOnTextChange = false };
            form.Controls.Add(box);
            form.Controls.Add(manual);
            Show();
            var states = new System.Collections.Generic.List<SearchState>();
            box.SearchStateChanged += (s, e) => states.Add(e.State);
            manual.SearchStateChanged += (s, e) => states.Add(e.State);
            Rectangle button = new Rectangle(box.Width - 17, 1, 16, 16);

            // Three quick edits: nothing is raised before the delay, and exactly one Searching
            // after it, with the button image switched from red to blue.
            foreach (string text in new[] { "a", "ab", "abc" })
                box.GetTextBox().Text = text;
            Application.DoEvents();
            Assert.Empty(states);
            Assert.True(Has(TestGrid.Shot(box), button, Color.Red));
            Wait(450);
            Assert.Equal(new[] { SearchState.Searching }, states.ToArray());
            Assert.True(Has(TestGrid.Shot(box), button, Color.Blue));

            // A click on the middle of the button raises Search, empties the text and brings back
            // the red image.
            Send(box, 0x202, 0, new Point(button.X + 8, 8));
            Assert.Equal(new[] { SearchState.Searching, SearchState.Search }, states.ToArray());
            Assert.Equal("", box.GetTextBox().Text);
            Assert.True(Has(TestGrid.Shot(box), button, Color.Red));

            states.Clear();
            // The manual box stays silent through the whole delay, and the Enter key then raises a
            // single Searching.
            manual.GetTextBox().Text = "x";
            Wait(450);
            Assert.Empty(states);
            Send(manual.GetTextBox(), 0x101, (int)Keys.Return, Point.Empty);
            Assert.Equal(new[] { SearchState.Searching }, states.ToArray());
        }
    }
}
