/*
 * Each fact gets a fresh grid of twenty 22-pixel rows and three 150-pixel columns, 450 pixels in
 * all, on a 400-pixel-wide form, so the grid can scroll both ways. Pointer input goes through
 * Press, Drag and Release, which aim 10 pixels into a column and 8 below a row's top, and keys
 * through TestGrid.Key. The results are read back as the Selected text, the active element,
 * widths, heights or scroll-bar values. Several facts call Repaint after a layout change and
 * before the next input.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SYSALIN.Controls.Grid;
using SYSALIN.Controls.Grid.Cells;
using SYSALIN.Controls.Grid.Data;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Mouse and keyboard input sent to a shown grid of 20 rows (r1 has two children) and three
    /// 150px columns.
    /// </summary>
    public class InputTests : IDisposable
    {
        private readonly Form form = new Form { ClientSize = new Size(400, 200) };
        private readonly TestGrid grid = new TestGrid { Dock = DockStyle.Fill };

        public InputTests()
        {
            for (int c = 0; c < 3; c++)
                grid.Columns.Add(new TreeListColumn { Text = "C" + c, Width = 150, MinWidth = 40, AllowEdit = true });
            for (int i = 0; i < 20; i++)
                grid.Rows.Add(NewRow("r" + i, new TreeListCell("r" + i + ".c")));
            // r1's children have an empty last cell and stay collapsed until a fact expands r1.
            R(1).Children.Add(NewRow("r1.0", new TreeListCell()));
            R(1).Children.Add(NewRow("r1.1", new TreeListCell()));
            grid.ShowOn(form);
        }

        public void Dispose() { form.Dispose(); }

        private TreeListRow R(int i) { return grid.Rows[i]; }
        /// <summary>
        /// Cells print their Text, other elements their ToString, which for a row is its first
        /// cell's text, e.g. "r0".
        /// </summary>
        private string Selected { get { return string.Join(",", grid.SelectedElements.Cast<TreeListElement>().Select(e => e is TreeListCell ? ((TreeListCell)e).Text : e.ToString())); } }
        private int Widths { get { return grid.Columns.Cast<TreeListColumn>().Sum(c => c.Width); } }

        private TreeListRow NewRow(string name, TreeListCell last)
        {
            TreeListRow row = new TreeListRow(grid);
            row.Cells.Add(new TreeListCell(name));
            row.Cells.Add(new TreeListCell(name + ".b"));
            row.Cells.Add(last);
            return row;
        }

        /// <summary>
        /// 10 pixels into the column and 8 below the row's top, inside its first cell line.
        /// </summary>
        private Point At(TreeListRow row, int column) { return new Point(grid.Columns[column].Bounds.X + 10, row.Bounds.Y + 8); }
        private void Press(TreeListRow row, int column = 0) { grid.Down(At(row, column)); }
        private void Drag(TreeListRow row, int column = 0) { grid.Hover(At(row, column)); }
        private void Release(TreeListRow row, int column = 0) { grid.Up(At(row, column)); }

        [Theory]
        [InlineData(true, true, "r0,r1,r2,r3")]
        [InlineData(true, false, "r0")]
        [InlineData(false, true, "r0")]
        public void Mouse_PressSelectsOne_DragSelectsRange_ReleaseOnSelectedRowKeepsOnlyIt(bool multiSelect, bool rangeSelect, string dragged)
        {
            // A drag selects r0 through r3 only with both MultiSelect and RangeSelect on;
            // otherwise only r0 stays selected. The pressed row remains the active element either
            // way.
            grid.MultiSelect = multiSelect;
            grid.RangeSelect = rangeSelect;
            Press(R(0));
            Drag(R(2));
            Drag(R(3));
            Release(R(3));
            Assert.Equal(dragged, Selected);
            Assert.Same(R(0), grid.ActiveElement);
            bool kept = R(2).IsSelected;
            // Pressing an already selected row keeps the whole selection until release, while
            // pressing an unselected row selects it at once. After the release, only r2 remains
            // and it becomes active.
            Press(R(2));
            Assert.Equal(kept ? dragged : "r2", Selected);
            Release(R(2));
            Assert.Equal("r2", Selected);
            Assert.Same(R(2), grid.ActiveElement);
            Assert.False(R(0).IsSelected);
        }

        [Fact]
        public void Mouse_CellDrag_SelectsRectangle_AndMarksHeaders()
        {
            grid.SelectionType = SelectionType.Cell;
            grid.Repaint();
            // Dragging from r0's second cell to r2's third selects the 3x2 block of cells. The
            // first cell stays active, and only the covered headers, columns 1 and 2 and rows 0 to
            // 2, are marked.
            Press(R(0), 1);
            Drag(R(2), 2);
            Release(R(2), 2);
            Assert.Equal("r0.b,r0.c,r1.b,r1.c,r2.b,r2.c", Selected);
            Assert.Same(R(0).Cells[1], grid.ActiveElement);
            Assert.True(grid.Columns[2].IsHeaderSelected && R(1).IsHeaderSelected);
            Assert.False(grid.Columns[0].IsHeaderSelected || R(3).IsHeaderSelected);
            // A click on r3's first cell selects it alone and clears the earlier header marks.
            Press(R(3));
            Release(R(3));
            Assert.Equal("r3", Selected);
            Assert.False(grid.Columns[2].IsHeaderSelected || R(1).IsHeaderSelected);
        }

        [Fact]
        public void BeforeSelectionChange_CancelsTheChange()
        {
            grid.SelectElement(R(1));
            List<TreeListElement> after = new List<TreeListElement>();
            // Cancels only changes whose element is r4. A click on r4 leaves r1 selected and
            // active and raises no AfterSelectionChange, while Down still moves to r2 and raises
            // it once.
            grid.BeforeSelectionChange += (s, e) => e.Cancel = e.RelatedElement == R(4);
            grid.AfterSelectionChange += (s, e) => after.Add(e.RelatedElement);
            Press(R(4));
            Release(R(4));
            Assert.Equal("r1", Selected);
            Assert.Same(R(1), grid.ActiveElement);
            Assert.Empty(after);
            grid.Key(Keys.Down);
            Assert.Equal("r2", Selected);
            Assert.Equal(new TreeListElement[] { R(2) }, after);
        }

        /// <summary>
        /// 20 top rows; 22 once r1 shows its two children; 60 cells for 20 rows times 3 columns.
        /// </summary>
        [Theory]
        [InlineData(SelectionType.Row, false, 20)]
        [InlineData(SelectionType.Row, true, 22)]
        [InlineData(SelectionType.Cell, false, 60)]
        public void SelectAll_SelectsTheDisplayedRowsOrTheirCells(SelectionType type, bool expand, int count)
        {
            grid.SelectionType = type;
            if (expand) grid.ExpandRow(R(1));
            grid.SelectAll();
            Assert.Equal(count, grid.SelectedElements.Count);
            Assert.Equal(expand, R(1).Children[1].IsSelected || R(1).Children[1].Cells[0].IsSelected);
        }

        [Fact]
        public void Keys_MoveThroughDisplayedRows_ExpandAndCollapse_ScrollIntoView()
        {
            // With nothing selected, the first Down selects r0 and reports the key as handled.
            Assert.True(grid.Key(Keys.Down));
            Assert.Equal("r0", Selected);
            grid.Key(Keys.Down);
            // Right expands the selected r1 and Left collapses it again; Down then skips the
            // hidden children to r2.
            grid.Key(Keys.Right);
            Assert.True(R(1).IsExpanded);
            grid.Key(Keys.Down);
            Assert.Equal("r1.0", Selected);
            grid.Key(Keys.Up);
            grid.Key(Keys.Left);
            Assert.False(R(1).IsExpanded);
            grid.Key(Keys.Down);
            Assert.Equal("r2", Selected);
            // End selects r19 and scrolls to the maximum. Up from there leaves the scroll where it
            // is, because r18 is still in view.
            grid.Key(Keys.End);
            Assert.Equal("r19", Selected);
            Assert.Equal(grid.VerticalScrollBar.Maximum, grid.VerticalScrollBar.Value);
            grid.Repaint();
            grid.Key(Keys.Up);
            Assert.Equal(grid.VerticalScrollBar.Maximum, grid.VerticalScrollBar.Value);
            grid.Key(Keys.Home);
            Assert.Equal("r0", Selected);
            Assert.Equal(0, grid.VerticalScrollBar.Value);
            int value;
            // Moves down until the first scroll, after which each further Down scrolls by exactly
            // one 22-pixel row.
            do
            {
                value = grid.VerticalScrollBar.Value;
                grid.Key(Keys.Down);
            } while (grid.VerticalScrollBar.Value == value);
            value = grid.VerticalScrollBar.Value;
            grid.Key(Keys.Down);
            Assert.Equal(value + 22, grid.VerticalScrollBar.Value);
            // In row selection, Return is not handled.
            Assert.False(grid.Key(Keys.Return));
        }

        [Fact]
        public void Keys_InCellSelection_MoveAcrossColumns_EditCancelAndApply()
        {
            grid.SelectionType = SelectionType.Cell;
            grid.Repaint();
            // The first Right selects r0 and the next two move to its third cell, scrolling right
            // because the columns are 450 pixels wide. Two Lefts bring the scroll back to 0.
            grid.Key(Keys.Right);
            grid.Key(Keys.Right);
            grid.Key(Keys.Right);
            Assert.Equal("r0.c", Selected);
            Assert.True(grid.HorizontalScrollBar.Value > 0);
            grid.Key(Keys.Left);
            Assert.Equal("r0.b", Selected);
            grid.Key(Keys.Left);
            Assert.Equal(0, grid.HorizontalScrollBar.Value);
            Assert.True(grid.Key(Keys.F2));
            grid.GetCurrentEditor().Data = "x";
            // Escape drops the editor's value, so the cell keeps "r0".
            grid.Key(Keys.Escape);
            Assert.False(grid.InEditMode);
            Assert.Equal("r0", R(0).Cells[0].Value);
            grid.Key(Keys.Return);
            Assert.True(grid.InEditMode);
            grid.GetCurrentEditor().Data = "x";
            // Down ends an edit that Return opened, writes "x" into the cell and moves the
            // selection to r1.
            grid.Key(Keys.Down);
            Assert.False(grid.InEditMode);
            Assert.Equal("x", R(0).Cells[0].Value);
            Assert.Equal("r1", Selected);
        }

        [Theory]
        [InlineData(Keys.Space)]
        [InlineData(Keys.F2)]
        [InlineData(Keys.Return)]
        public void Keys_ToggleTheActiveBoolImageCell(Keys key)
        {
            grid.SelectionType = SelectionType.Cell;
            BoolImageCell cell = new BoolImageCell(false);
            grid.Rows.Add(NewRow("b", cell));
            grid.SelectElement(cell);
            // Each of Space, F2 and Return flips the bool image cell to true directly, without
            // entering edit mode.
            grid.Key(key);
            Assert.Equal(true, cell.Value);
            Assert.False(grid.InEditMode);
        }

        /// <summary>
        /// Widths narrower than MinWidth 40 are clamped, e.g. a drag to 10 gives 40. Without
        /// proportional mode the total changes by the width's change, e.g. 450 - 150 + 80 = 380;
        /// proportional mode keeps the 450 total.
        /// </summary>
        [Theory]
        [InlineData(false, false, 80, 80)]
        [InlineData(false, false, 10, 40)]
        [InlineData(true, false, 180, 180)]
        [InlineData(true, false, 10, 40)]
        [InlineData(false, true, 180, 180)]
        public void Mouse_DraggingAColumnEdge_SetsItsWidthOnRelease(bool rightToLeft, bool proportional, int width, int expected)
        {
            if (rightToLeft) grid.RightToLeft = RightToLeft.Yes;
            if (proportional) grid.ColumnAdjustMode = ColumnAdjustMode.Proportional;
            grid.Repaint();
            TreeListColumn column = grid.Columns[0];
            int total = Widths;
            // Left to right, the drag starts at the column's right edge; right to left, at its
            // left edge, and the release is measured from the opposite edge.
            grid.Down(new Point(rightToLeft ? column.Bounds.Left : column.Bounds.Right, 10));
            grid.Up(new Point(rightToLeft ? column.Bounds.Right - width : column.Bounds.Left + width - 1, 10));
            Assert.Equal(expected, column.Width);
            Assert.Equal(proportional ? total : total - 150 + expected, Widths);
        }

        [Fact]
        public void Mouse_DraggingARowHeaderEdge_SetsItsHeightOnRelease()
        {
            grid.AllowResizeRows = true;
            int bottom = R(0).Bounds.Bottom;
            // Presses on r0's bottom edge in the row header and releases 20 pixels lower, so the
            // row grows from 22 to 42. Nothing is selected by the drag.
            grid.Hover(new Point(10, bottom));
            grid.Down(new Point(10, bottom));
            grid.Hover(new Point(10, bottom + 1));
            grid.Up(new Point(10, bottom + 20));
            Assert.Equal(42, R(0).Height);
            Assert.Empty(grid.SelectedElements);
        }

        /// <summary>
        /// Every 120 of wheel delta scrolls 36 pixels, e.g. -60 gives 18. Scrolling up from the top
        /// stays at 0, and -1 in the data stands for the maximum that a huge delta is clamped to.
        /// </summary>
        [Theory]
        [InlineData(-120, 36)]
        [InlineData(-60, 18)]
        [InlineData(120, 0)]
        [InlineData(-12000, -1)]
        public void Mouse_WheelScrollsByWheelSizePerWheelDelta(int delta, int expected)
        {
            grid.Wheel(delta);
            Assert.Equal(expected < 0 ? grid.VerticalScrollBar.Maximum : expected, grid.VerticalScrollBar.Value);
        }

        [Fact]
        public void ScrollIntoView_ScrollsToTheRowOffset_ThroughExpandedRowsAndGroups()
        {
            grid.ScrollToLastRow();
            int last = grid.VerticalScrollBar.Value;
            TreeListRow child = R(1).Children[1];
            // Moving a child of the collapsed r1 to the end must not change the last-row scroll
            // position.
            R(1).Children.Remove(child);
            R(1).Children.Add(child);
            grid.ScrollToFirstRow();
            grid.ScrollToLastRow();
            Assert.Equal(last, grid.VerticalScrollBar.Value);
            grid.ExpandRow(R(1));
            grid.Repaint();
            TreeListRow moved = R(1);
            grid.Rows.Remove(moved);
            // r1 is reinserted at index 1 and stays expanded. Seven rows lie above r5 (r0, r1,
            // r1.0, r1.1, r2, r3, r4), giving 7 * 22, and three lie above r1.1, giving 3 * 22.
            grid.Rows.Insert(1, moved);
            grid.Repaint();
            grid.ScrollIntoView(R(5));
            Assert.Equal(7 * 22, grid.VerticalScrollBar.Value);
            grid.ScrollIntoView(R(1).Children[1]);
            Assert.Equal(3 * 22, grid.VerticalScrollBar.Value);
            R(1).Children[0].Children.Add(NewRow("r1.0.0", new TreeListCell()));
            grid.ExpandRow(R(1).Children[0]);
            grid.Repaint();
            // Clearing the children after a grandchild was expanded must leave the last-row scroll
            // position the same on repeated calls.
            R(1).Children.Clear();
            grid.ScrollToLastRow();
            last = grid.VerticalScrollBar.Value;
            grid.Repaint();
            grid.ScrollToLastRow();
            Assert.Equal(grid.VerticalScrollBar.Value, last);
            // Group 1 is collapsed over r0 and r1, and group 2 holds the rest. Above r4 lie two
            // 23-pixel group headers and the rows r2 and r3 of 22 pixels each, so the scroll is 2
            // * 23 + 2 * 22 = 90.
            TreeListGroup first = grid.Groups.Add(new TreeListGroup(grid) { Value = 1 });
            first.IsExpanded = false;
            first.RowsArray = new[] { R(0), R(1) };
            grid.Groups.Add(new TreeListGroup(grid) { Value = 2 }).RowsArray = grid.Rows.Cast<TreeListRow>().Skip(2).ToArray();
            grid.Repaint();
            grid.ScrollIntoView(R(4));
            Assert.Equal(2 * 23 + 2 * 22, grid.VerticalScrollBar.Value);
            grid.Groups.Clear();
            // After the groups are cleared, the newly added group is the only one left.
            grid.Groups.Add(new TreeListGroup(grid) { Value = 2 }).RowsArray = grid.Rows.Cast<TreeListRow>().ToArray();
            Assert.Equal(new object[] { 2 }, grid.Groups.Cast<TreeListGroup>().Select(g => g.Value));
        }
    }
}
