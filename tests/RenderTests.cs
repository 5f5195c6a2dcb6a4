using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SYSALIN.Controls.Common;
using SYSALIN.Controls.Grid;
using SYSALIN.Controls.Grid.Data;
using SYSALIN.Controls.Grid.Render;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The layout a TreeListView computes for its parts and the renderers that paint them, on a
    /// 400x300 grid with three 100px columns (a 1px border, 23px column headers, 22px row headers).
    /// </summary>
    public class RenderTests : IDisposable
    {
        /// <summary>
        /// Magenta marks where the form shows through, so pixel checks can tell it apart from
        /// anything the grid paints.
        /// </summary>
        private readonly Form form = new Form { BackColor = Color.Magenta };
        private readonly TreeListView grid = new TreeListView { Size = new Size(400, 300) };

        public RenderTests()
        {
            for (int c = 0; c < 3; c++)
                grid.Columns.Add(new TreeListColumn { Text = "C" + c, Width = 100 });
            // Thirty rows are more than the grid can show, so the vertical scroll bar appears.
            for (int i = 0; i < 30; i++)
            {
                TreeListRow row = NewRow("r" + i);
                if (i == 0)
                    row.Children.Add(NewRow("child"));
                grid.Rows.Add(row);
            }
            // Only the first row has a child, and expanding it puts that child under the first
            // row.
            grid.Rows[0].IsExpanded = true;
            form.Controls.Add(grid);
            form.Show();
            // Lets the shown form be laid out before any bounds are read.
            Application.DoEvents();
        }

        public void Dispose()
        {
            form.Dispose();
        }

        private TreeListRow NewRow(string text)
        {
            TreeListRow row = new TreeListRow(grid);
            for (int c = 0; c < 3; c++)
                row.Cells.Add(new TreeListCell(text + "/" + c));
            return row;
        }

        private Bitmap Paint()
        {
            grid.Refresh();
            Bitmap bitmap = new Bitmap(grid.Width, grid.Height);
            grid.DrawToBitmap(bitmap, new Rectangle(Point.Empty, grid.Size));
            return bitmap;
        }

        /// <summary>
        /// With everything on, columns start at 23 (1px border + 22px row headers) and rows at 24
        /// (1 + 23px headers). A group box pushes headers to 36 and rows to 59, and a filter row
        /// takes 24..50.
        /// </summary>
        [Theory]
        // part switched on or off; first column's X and Y; first row's Y; what the top-left corner is
        [InlineData("", 23, 1, 24, TreeListElementType.RowColumnHeader)]
        [InlineData("GroupBox", 23, 36, 59, TreeListElementType.RowColumnHeader)]
        [InlineData("FilterRow", 23, 1, 50, TreeListElementType.RowColumnHeader)]
        [InlineData("NoRowHeaders", 1, 1, 24, TreeListElementType.ColumnHeader)]
        [InlineData("NoColumnHeaders", 23, 0, 1, TreeListElementType.RowHeader)]
        public void PartsTakeTheirSpaceAndGiveItBackWhenOff(string part, int columnX, int columnY, int rowY, TreeListElementType corner)
        {
            // Both parts are switched on and painted first, so each case checks that turning them
            // off gives their space back.
            grid.ShowGroupBox = true;
            grid.ShowFilterRow = true;
            Paint();
            grid.ShowGroupBox = part == "GroupBox";
            grid.ShowFilterRow = part == "FilterRow";
            grid.ShowRowHeaders = part != "NoRowHeaders";
            grid.ShowColumnHeaders = part != "NoColumnHeaders";
            Paint();
            Assert.Equal(new Point(columnX, columnY), grid.Columns[0].Bounds.Location);
            Assert.Equal(rowY, grid.Rows[0].Bounds.Y);
            // Just below the top of the column headers at x = 10 is the corner where row and
            // column headers meet.
            Assert.Equal(corner, grid.HitTest(10, columnY + 5).ElementType);
            Assert.Equal(part == "NoRowHeaders" ? TreeListElementType.Row : TreeListElementType.RowHeader, grid.HitTest(10, 150).ElementType);
            if (part == "GroupBox")
                Assert.Equal(TreeListElementType.GroupHeader, grid.HitTest(200, 10).ElementType);
            if (part == "FilterRow")
                Assert.Same(grid.FilterRow, grid.HitTest(50, 30).Element);
        }

        [Fact]
        public void RightToLeftMovesRowHeadersToTheRight()
        {
            grid.RightToLeft = RightToLeft.Yes;
            Paint();
            Assert.Equal(TreeListElementType.RowHeader, grid.HitTest(390, 150).ElementType);
            Assert.NotEqual(TreeListElementType.RowHeader, grid.HitTest(10, 150).ElementType);
            // The first column now ends to the left of the row headers and the border.
            Assert.Equal(376, grid.Columns[0].Bounds.Right);
        }

        [Fact]
        public void SummaryRowTakesTheBottomAndLeavesNoGapWhenSwitchedOff()
        {
            Paint();
            // Near the bottom, y = 280 falls on data rows until the summary row takes that band.
            Assert.Equal(TreeListElementType.Row, grid.HitTest(50, 280).ElementType);
            grid.ShowSummaryRow = true;
            Paint();
            Assert.Equal(TreeListElementType.None, grid.HitTest(50, 280).ElementType);
            // The vertical bar spans headers, data and summary row down to the border.
            Assert.Equal(299, grid.VerticalScrollBar.Bounds.Bottom);
            grid.ShowSummaryRow = false;
            Paint();
            Assert.Equal(TreeListElementType.Row, grid.HitTest(50, 280).ElementType);
            Assert.Equal(299, grid.VerticalScrollBar.Bounds.Bottom);
        }

        [Fact]
        public void ProportionalColumnsStopAtTheVerticalScrollBar()
        {
            grid.ColumnAdjustMode = ColumnAdjustMode.Proportional;
            Paint();
            // The second paint lays out the columns with the scroll bar that the first one showed.
            Paint();
            Assert.True(grid.VerticalScrollBar.Visible);
            // Spreading the width in whole pixels per column may leave a pixel or two free.
            Assert.InRange(grid.Columns[2].Bounds.Right, grid.VerticalScrollBar.Left - 2, grid.VerticalScrollBar.Left);
        }

        [Theory]
        [InlineData(EnRenderType.Office2007, typeof(Office2007TreeListRenderer))]
        [InlineData(EnRenderType.Office2010, typeof(Office2010TreeListRenderer))]
        [InlineData(EnRenderType.Office2010Light, typeof(Office2010TreeListRenderer))]
        [InlineData(EnRenderType.Metro, typeof(MetroTreeListRenderer))]
        public void RenderTypeSwitchesTheRendererClass(EnRenderType renderType, Type rendererType)
        {
            // Going through Metro and back leaves a renderer that Office2010 and Office2010Light
            // must both reuse as the same instance.
            grid.RenderType = EnRenderType.Metro;
            grid.RenderType = EnRenderType.Office2010;
            ITreeListRenderer office2010 = grid.Renderer;
            grid.RenderType = renderType;
            Assert.IsType(rendererType, grid.Renderer);
            if (rendererType == typeof(Office2010TreeListRenderer))
                Assert.Same(office2010, grid.Renderer);
        }

        [Fact]
        public void MetroPaintsWithTheSchemeSetBeforeOrAfterSwitching()
        {
            grid.MetroColorScheme = MetroScheme.Red;
            grid.RenderType = EnRenderType.Metro;
            // x = 0 is the border column. The scheme is set before the switch here and changed
            // after it below, and both must show.
            Color red = Paint().GetPixel(0, 150);
            grid.MetroColorScheme = MetroScheme.Blue;
            Color blue = Paint().GetPixel(0, 150);
            Assert.True(red.R > 200 && red.B < 50, red.ToString());
            Assert.True(blue.B > 200 && blue.R < 50, blue.ToString());
            Assert.Same(grid.Renderer.GetScrollBarRenderer(), grid.VerticalScrollBar.Renderer);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void SelectionUsesTheGridColourOnlyWhenAsked(bool useSelectionBackColor)
        {
            grid.SelectionBackColor = Color.Lime;
            ((TreeListRendererBase)grid.Renderer).UseSelectionBackColor = useSelectionBackColor;
            grid.Rows[1].IsSelected = true;
            // x = 360 lies past the third column's end at 323 but inside the selected row.
            Color color = Paint().GetPixel(360, grid.Rows[1].Bounds.Y + 10);
            Assert.Equal(useSelectionBackColor, color.ToArgb() == Color.Lime.ToArgb());
            // Either way the selected row is painted, never left white.
            Assert.NotEqual(Color.White.ToArgb(), color.ToArgb());
        }

        [Theory]
        [InlineData(EnRenderType.Office2007, false)]
        [InlineData(EnRenderType.Office2010, false)]
        [InlineData(EnRenderType.Office2010Light, false)]
        [InlineData(EnRenderType.Metro, false)]
        [InlineData(EnRenderType.Office2007, true)]
        public void PopulatedGridPaintsThroughToTheSummaryRow(EnRenderType renderType, bool xp)
        {
            grid.RenderType = renderType;
            // The XP renderer is set directly after RenderType, replacing the one RenderType
            // chose.
            if (xp)
                grid.Renderer = new XPTreeListRenderer();
            TreeListGroup group = new TreeListGroup(grid) { Value = "G" };
            group.Rows.Add(grid.Rows[0]);
            grid.Groups.Add(group);
            grid.ShowGroupBox = true;
            grid.ShowFilterRow = true;
            grid.ShowSummaryRow = true;
            grid.Columns[1].SortDirection = SortOrder.Ascending;
            grid.SortColumn = grid.Columns[1];
            // OnPaint swallows exceptions: the summary band (under the rows, white content
            // background when unpainted) is painted last, so only when every call before went through.
            Bitmap bitmap = Paint();
            // y = 240..297 is the band above the bottom border where the summary row sits.
            Assert.Contains(Enumerable.Range(240, 58).Select(y => bitmap.GetPixel(200, y).ToArgb()),
                argb => argb != Color.White.ToArgb() && argb != Color.Magenta.ToArgb());
        }

        [Fact]
        public void DesignerListsTheRenderersAndCreatesOneFromItsName()
        {
            TypeConverter converter = TypeDescriptor.GetProperties(grid)["Renderer"].Converter;
            // The designer lists the renderers in this order.
            Assert.Equal(new[] { typeof(Office2007TreeListRenderer), typeof(Office2010TreeListRenderer), typeof(MetroTreeListRenderer), typeof(XPTreeListRenderer) },
                converter.GetStandardValues().Cast<object>().Select(r => r.GetType()));
            Assert.IsType<MetroTreeListRenderer>(converter.ConvertFromString(converter.ConvertToString(new MetroTreeListRenderer())));
            // A type name that is not a renderer throws instead of creating something.
            Assert.Throws<NotSupportedException>(() => converter.ConvertFromString(typeof(TreeListView).FullName));
        }
    }
}
