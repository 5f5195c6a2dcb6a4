using System.Drawing;
using System.Windows.Forms;
using SYSALIN.Controls.Grid;
using SYSALIN.Controls.Grid.Data;
using SYSALIN.Controls.Grid.Render;
using SYSALIN.Controls.Grid.ScrollBar;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The grid's own scroll bars, driven through a shown TreeListView of 100 rows in a 300 px high grid.
	/// </summary>
	public class ScrollBarTests : System.IDisposable
	{
		private readonly Form form = new Form { ClientSize = new Size(400, 300) };
		private readonly TreeListView grid = new TreeListView { Dock = DockStyle.Fill };

		public ScrollBarTests()
		{
			form.Controls.Add(grid);
		}

		public void Dispose()
		{
			form.Dispose();
		}

		private void Fill(int columnWidth, int rows)
		{
			grid.Columns.Add(new TreeListColumn { Text = "A", Width = columnWidth });
			grid.Columns.Add(new TreeListColumn { Text = "B", Width = columnWidth });
			for (int i = 0; i < rows; i++)
			{
				TreeListRow row = new TreeListRow(grid);
				row.Cells.Add(new TreeListCell("a" + i));
				row.Cells.Add(new TreeListCell("b" + i));
				grid.Rows.Add(row);
			}
			form.Show();
			// The first paint sizes the bars; the second lays out with their final height.
			grid.Refresh();
			grid.Refresh();
		}

		/// <summary>
		/// Maximum is exactly the scroll range: rows height plus a visible horizontal bar minus the data
		/// height (client height less the 1 px border on both sides, the column headers and the bar).
		/// </summary>
		[Theory]
		[InlineData(100, 0)]
		[InlineData(300, 18)]
		public void MaximumIsTheScrollRange(int columnWidth, int horizontalBar)
		{
			Fill(columnWidth, 100);
			VScrollBarEx bar = grid.VerticalScrollBar;
			Assert.True(bar.Visible);
			Assert.Equal(horizontalBar > 0, grid.HorizontalScrollBar.Visible);
			int dataHeight = grid.ClientSize.Height - 2 - grid.ColumnHeadersHeight - horizontalBar;
			Assert.Equal(100 * grid.RowHeight + horizontalBar - dataHeight, bar.Maximum);
		}

		[Fact]
		public void PagingReachesMaximumAndFirstRowFollowsValue()
		{
			Fill(100, 100);
			VScrollBarEx bar = grid.VerticalScrollBar;
			for (int i = 0; i < 100 && bar.Value != bar.Maximum; i++)
				grid.ScrollPageDown();
			Assert.Equal(bar.Maximum, bar.Value);
			grid.Refresh();
			Assert.Same(grid.Rows[99], grid.VisibleRows[grid.VisibleRows.Count - 1]);
			grid.ScrollToFirstRow();
			Assert.Equal(0, bar.Value);
			bar.Value = 10 * grid.RowHeight;
			grid.Refresh();
			Assert.Same(grid.Rows[10], grid.VisibleRows[0]);
		}

		/// <summary>Out-of-range values are clamped; a lowered Maximum pulls Value down with it.</summary>
		[Theory]
		[InlineData(-50, 0)]
		[InlineData(100000, -1)]
		public void ValueIsClamped(int value, int expected)
		{
			Fill(100, 100);
			VScrollBarEx bar = grid.VerticalScrollBar;
			bar.Value = value;
			Assert.Equal(expected < 0 ? bar.Maximum : expected, bar.Value);
			bar.Maximum = 40;
			Assert.Equal(expected < 0 ? 40 : expected, bar.Value);
		}

		/// <summary>
		/// The Metro thumb takes the scheme colour and sits at the top at Minimum and at the bottom at
		/// Maximum; a right-to-left horizontal bar starts at the right.
		/// </summary>
		[Theory]
		[InlineData(MetroScheme.Red, 229, 20, 0)]
		[InlineData(MetroScheme.Blue, 27, 161, 226)]
		public void MetroThumbFollowsValueAndScheme(MetroScheme scheme, int r, int g, int b)
		{
			grid.RightToLeft = RightToLeft.Yes;
			Fill(300, 100);
			ScrollBarExRendererMetro renderer = new ScrollBarExRendererMetro();
			renderer.ApplyColorScheme(scheme);
			Color thumb = Color.FromArgb(r, g, b);
			VScrollBarEx bar = grid.VerticalScrollBar;
			bar.Renderer = renderer;
			Assert.Equal(thumb, Pixel(bar, 9, 22));
			bar.Value = bar.Maximum;
			Assert.NotEqual(thumb, Pixel(bar, 9, 22));
			Assert.Equal(thumb, Pixel(bar, 9, bar.Height - 22));
			HScrollBarEx horizontal = grid.HorizontalScrollBar;
			horizontal.Renderer = renderer;
			Assert.Equal(thumb, Pixel(horizontal, horizontal.Width - 22, 9));
			Assert.NotEqual(thumb, Pixel(horizontal, 22, 9));
		}

		private static Color Pixel(Control control, int x, int y)
		{
			using (Bitmap bitmap = new Bitmap(control.Width, control.Height))
			{
				control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
				Color c = bitmap.GetPixel(x, y);
				return Color.FromArgb(c.R, c.G, c.B);
			}
		}
	}
}
