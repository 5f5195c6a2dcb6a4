/*
 * Drives editing and data binding on a shown TestGrid in cell-selection mode. Editors open through
 * BeginEdit, F2 or a double click and commit on Return or a click elsewhere, and
 * BeforeCellValueChange can set Error or Cancel. The constructor wires the value-change and
 * binding events into a shared log, so tests assert the order of "before", "after", "bound" and
 * "complete" entries. The binding tests assign BindingLists of Item and check the generated
 * columns, the row order and BoundIndex after list changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SYSALIN.Controls.Grid;
using SYSALIN.Controls.Grid.Columns;
using SYSALIN.Controls.Grid.Data;
using SYSALIN.Controls.Grid.Editor;
using SYSALIN.Controls.Grid.Events;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Cell editing with each editor type, validation in BeforeCellValueChange, write-back to a
    /// bound list and data binding with generated columns, on a shown grid.
    /// </summary>
    public class EditJobsTests : IDisposable
    {
        /// <summary>
        /// Bound item with four public properties: Done is bool, and Code has only a getter,
        /// derived from Level, so Level 2 gives "c2".
        /// </summary>
        public class Item
        {
            public string Name { get; set; }
            public int Level { get; set; }
            public bool Done { get; set; }
            public string Code { get { return "c" + Level; } }
        }

        /// <summary>
        /// Two list properties, so DataMember can switch which list the grid binds to.
        /// </summary>
        public class Holder
        {
            public BindingList<Item> First { get; set; }
            public BindingList<Item> Second { get; set; }
        }

        private readonly Form form = new Form { ClientSize = new Size(600, 250) };
        private readonly TestGrid grid = new TestGrid { Dock = DockStyle.Fill, SelectionType = SelectionType.Cell };
        private readonly List<string> log = new List<string>();

        public EditJobsTests()
        {
            form.Controls.Add(grid);
            form.Show();
            // An "after" entry gains " cancelled" when Cancel was set, so log lines show both the
            // value and the outcome.
            grid.BeforeCellValueChange += (s, e) => log.Add("before " + e.NewValue);
            grid.AfterCellValueChange += (s, e) => log.Add("after " + e.NewValue + (e.Cancel ? " cancelled" : ""));
            // The sender of RowDataBound is the bound Item, which is cast here to read its Name.
            grid.RowDataBound += (s, e) => log.Add("bound " + ((Item)s).Name);
            grid.DataBindingComplete += (s, e) => log.Add("complete " + e.ListChangedType);
        }

        public void Dispose() { form.Dispose(); }

        /// <summary>
        /// A point 40px into the cell's column and 8px below its row's top, inside the cell for the
        /// 200px columns made by AddColumn.
        /// </summary>
        private static Point At(TreeListCell cell) { return new Point(cell.ParentColumn.Bounds.X + 40, cell.ParentRow.Bounds.Y + 8); }

        /// <summary>
        /// Adds one editable 200px column using the given editor type and one row per value, then
        /// repaints so row and column bounds are set, and returns the first row's cell.
        /// </summary>
        private TreeListCell AddColumn(Type editor, params object[] values)
        {
            grid.Columns.Add(new TreeListColumn { Text = "C", Width = 200, AllowEdit = true, Editor = editor });
            foreach (object value in values)
            {
                TreeListRow row = new TreeListRow(grid);
                row.Cells.Add(new TreeListCell(value));
                grid.Rows.Add(row);
            }
            grid.Repaint();
            return grid.Rows[0].Cells[0];
        }

        /// <summary>
        /// Level is the 1-based position, so ("a","b") gives a/1 and b/2.
        /// </summary>
        private static BindingList<Item> Items(params string[] names)
        {
            return new BindingList<Item>(names.Select((n, i) => new Item { Name = n, Level = i + 1 }).ToList());
        }

        /// <summary>
        /// First-cell values of all rows in row order, joined by commas.
        /// </summary>
        private string Names { get { return string.Join(",", grid.Rows.Cast<TreeListRow>().Select(r => r.Cells[0].Value)); } }

        /// <summary>
        /// Each case pairs an editor with a start value and a typed value; the DateTime and int
        /// cases check that the value keeps its type through the editor.
        /// </summary>
        public static TheoryData<Type, object, object> EditorValues = new TheoryData<Type, object, object>
        {
            { typeof(TreeListTextEditor), "a", "b" },
            { typeof(TreeListDateTimeEditor), new DateTime(2024, 1, 10), new DateTime(2024, 2, 3) },
            { typeof(TreeListTrackBarEditor), 2, 7 },
            { typeof(TreeListButtonTextEditor), "a", "b" },
        };

        [Theory]
        [MemberData(nameof(EditorValues))]
        public void EachEditor_ShowsTheCellValue_AndWritesTheNewOneOnEnter(Type editorType, object start, object typed)
        {
            TreeListCell cell = AddColumn(editorType, start);
            EditorController controller = null;
            grid.EditorInitialized += (s, e) => controller = e.Controller;
            grid.SelectElement(cell);
            // EditorInitialized fires during BeginEdit, so controller is set by the time of the
            // asserts.
            grid.BeginEdit(false);

            Assert.Same(cell, controller.Cell);
            Assert.IsType(editorType, controller.Host.Editor);
            Assert.True(grid.InEditMode);
            Assert.Equal(start, grid.GetCurrentEditor().Data);
            grid.GetCurrentEditor().Data = typed;
            // Return commits: edit mode ends, the editor is released, the cell takes the typed
            // value, and the log holds exactly before then after.
            Assert.True(grid.Key(Keys.Return));

            Assert.False(grid.InEditMode);
            Assert.Null(grid.GetCurrentEditor());
            Assert.Equal(typed, cell.Value);
            Assert.Equal(new[] { "before " + typed, "after " + typed }, log);
        }

        [Fact]
        public void DropDownEditor_TakesItsItemsInEditorInitialized_DoubleClickEdits_ClickElsewhereApplies()
        {
            // Two rows with values 2 and 1; the first cell's 2 maps to "Mid" in the item list.
            TreeListCell cell = AddColumn(typeof(TreeListDropDownEditor), 2, 1);
            // Items are supplied each time an editor initializes; each pair maps display text to a
            // value, including a "None" entry whose value is null.
            grid.EditorInitialized += (s, e) => ((TreeListDropDownEditor)e.Controller.Host.Editor).InitDropDownList(
                new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("None", null), new KeyValuePair<string, object>("Low", 1), new KeyValuePair<string, object>("Mid", 2), new KeyValuePair<string, object>("High", 3) });

            Point inside = At(cell);
            // A press, then a double click at the same point, opens the editor on the cell.
            grid.Down(inside);
            grid.DoubleClickAt(inside);
            TreeListDropDownEditor editor = Assert.IsType<TreeListDropDownEditor>(grid.GetCurrentEditor());
            Assert.Equal("Mid", editor.Text);
            // Index 3 is "High" with value 3; pressing on the second row's cell ends editing and
            // writes that value.
            editor.SelectedIndex = 3;
            grid.Down(At(grid.Rows[1].Cells[0]));

            Assert.False(grid.InEditMode);
            Assert.Equal(3, cell.Value);
        }

        /// <summary>
        /// Cases: without error or cancel "x" commits; Cancel keeps "old" but still logs a
        /// cancelled after-entry; a non-empty Error keeps the editor open and the old value, and
        /// logs no after-entry.
        /// </summary>
        [Theory]
        [InlineData("", false, "x", false, "after x")]
        [InlineData("", true, "old", false, "after x cancelled")]
        [InlineData("too short", false, "old", true, null)]
        public void BeforeCellValueChange_ErrorKeepsTheEditorOpen_CancelKeepsTheOldValue(string error, bool cancel, string value, bool editing, string after)
        {
            TreeListCell cell = AddColumn(typeof(TreeListTextEditor), "old");
            // The cell still holds "old" while the handler runs, so the new value is only written
            // after validation.
            grid.BeforeCellValueChange += (s, e) => { Assert.Equal("old", e.Cell.Value); e.Error = error; e.Cancel = cancel; };
            grid.SelectElement(cell);
            grid.Key(Keys.F2);
            grid.GetCurrentEditor().Data = "x";
            grid.Key(Keys.Return);

            Assert.Equal(value, cell.Value);
            Assert.Equal(editing, grid.InEditMode);
            // log[0] is "before x"; the entry after it is the after-entry, or null when none came.
            Assert.Equal(after, log.Skip(1).SingleOrDefault());
        }

        /// <summary>
        /// Cases: the Name column takes "x"; Cancel leaves "b"; the int Level column cannot take
        /// "x" and keeps 2, while "30" converts to 30.
        /// </summary>
        [Theory]
        [InlineData(0, false, "x", "x")]
        [InlineData(0, true, "x", "b")]
        [InlineData(1, false, "x", 2)]
        [InlineData(1, false, "30", 30)]
        public void EditingABoundCell_WritesIntoTheItem_UnlessCancelledOrNotConvertible(int column, bool cancel, string typed, object expected)
        {
            BindingList<Item> list = Items("a", "b");
            grid.DataSource = list;
            grid.Repaint();
            grid.BeforeCellValueChange += (s, e) => e.Cancel = cancel;
            grid.SelectElement(grid.Rows[1].Cells[column]);
            grid.Key(Keys.F2);
            grid.GetCurrentEditor().Data = typed;
            // Cleared after binding and opening the editor, so only entries from the commit
            // remain.
            log.Clear();
            grid.Key(Keys.Return);

            Assert.Equal(expected, column == 0 ? (object)list[1].Name : list[1].Level);
            // A cancelled entry is expected whenever the item did not end up with the typed text,
            // whether because of Cancel or a failed conversion.
            Assert.Equal("after " + typed + (expected.ToString() == typed ? "" : " cancelled"), log.Last());
            Assert.False(grid.InEditMode);
        }

        [Fact]
        public void RefreshFromDatasource_ReadsTheUpdatedObjects_PastUnboundRows()
        {
            BindingList<Item> list = Items("a", "b");
            grid.DataSource = list;
            // An unbound row at the top checks that the refresh finds rows by item, not by list
            // index.
            grid.Rows.Insert(0, new TreeListRow(grid) { Cells = { new TreeListCell("unbound") } });
            list[1].Name = "b2";
            // Only list[1] is passed; its row shows "b2" while the unbound row stays first.
            grid.RefreshFromDatasource(new object[] { list[1] });

            Assert.Equal("unbound,a,b2", Names);
        }

        [Fact]
        public void DataSource_GeneratesAColumnPerProperty_RaisesRowDataBoundAndComplete()
        {
            BindingList<Item> list = Items("a", "b");
            grid.DataSource = list;

            // Columns follow property order: the bool Done becomes a BoolImageColumn and the
            // getter-only Code is not editable.
            Assert.Equal("Name,Level,Done,Code", string.Join(",", grid.Columns.Cast<TreeListColumn>().Select(c => c.Text)));
            Assert.IsType<BoolImageColumn>(grid.Columns[2]);
            Assert.False(grid.Columns[3].AllowEdit);
            Assert.True(grid.Columns[0].AllowEdit);
            Assert.Equal("a,b", Names);
            Assert.Equal(new object[] { "a", 1, false, "c1" }, grid.Rows[0].Cells.Cast<TreeListCell>().Select(c => c.Value));
            Assert.Equal(new[] { "bound a", "bound b" }, log.Where(l => l.StartsWith("bound")));
            // One RowDataBound per item in list order, then DataBindingComplete with Reset as the
            // last entry.
            Assert.Equal("complete Reset", log.Last());
        }

        [Theory]
        [InlineData("add", "a,b,c,n", "complete ItemAdded")]
        [InlineData("insert", "n,a,b,c", "complete ItemAdded")]
        [InlineData("remove", "a,c", "complete ItemDeleted")]
        [InlineData("change", "a,n,c", "complete ItemChanged")]
        public void ListChanges_UpdateTheRows_InListOrder(string change, string names, string complete)
        {
            BindingList<Item> list = Items("a", "b", "c");
            grid.DataSource = list;
            grid.Repaint();
            log.Clear();
            switch (change)
            {
                case "add": list.Add(new Item { Name = "n" }); break;
                case "insert": list.Insert(0, new Item { Name = "n" }); break;
                case "remove": list.RemoveAt(1); break;
                // Item raises no change notification when a property is set, so ResetItem signals
                // ItemChanged for index 1.
                case "change": list[1].Name = "n"; list.ResetItem(1); break;
            }

            Assert.Equal(names, Names);
            Assert.Equal(complete, log.Last());
            // After every change, row i must carry BoundIndex i, so rows are renumbered to match
            // list positions.
            Assert.Equal(Enumerable.Range(0, list.Count).Cast<int?>(), grid.Rows.Cast<TreeListRow>().Select(r => r.BoundIndex));
        }

        [Fact]
        public void DataMemberOrNewDataSource_ReplacesTheRows_NullRemovesTheGeneratedColumns()
        {
            Holder holder = new Holder { First = Items("a", "b"), Second = Items("z") };
            // DataMember is set before DataSource, so the first binding already uses the First
            // list.
            grid.DataMember = "First";
            grid.DataSource = holder;
            Assert.Equal("a,b", Names);

            grid.DataMember = "Second";
            Assert.Equal("z", Names);

            // Null clears the rows and the generated columns, and the next source generates Item's
            // four columns again.
            grid.DataSource = null;
            Assert.Empty(grid.Rows);
            Assert.Empty(grid.Columns);
            grid.DataSource = Items("p", "q", "r");
            Assert.Equal("p,q,r", Names);
            Assert.Equal(4, grid.Columns.Count);
        }
    }
}
