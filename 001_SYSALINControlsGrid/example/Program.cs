using System;
using System.Drawing;
using System.Windows.Forms;
using SYSALIN.Controls.Grid;
using SYSALIN.Controls.Grid.Buttons;
using SYSALIN.Controls.Grid.Checkbox;
using SYSALIN.Controls.Grid.Columns;
using SYSALIN.Controls.Grid.Data;
using SYSALIN.Controls.Grid.DropDown;
using SYSALIN.Controls.Grid.Filter;
using SYSALIN.Controls.Grid.Text;

namespace SYSALIN.Controls.Grid.Example
{
    /// <summary>
    /// The library's example: a grid of tree rows with a global filter, and the controls beside it.
    /// </summary>
    public class ExampleForm : Form
    {
        public readonly TreeListView Grid = new TreeListView { Dock = DockStyle.Fill, Name = "grid" };
        public readonly GlobalTextFilterControl Filter = new GlobalTextFilterControl { Dock = DockStyle.Top };
        public readonly ExButton Button = new ExButton { Text = "Expand all", Width = 100 };
        public readonly ExCheckBox CheckBox = new ExCheckBox { Text = "Tree mode", Width = 100, ThreeState = true };
        public readonly ExComboBox ComboBox = new ExComboBox { Width = 150 };
        public readonly ButtonTextBox TextBox = new ButtonTextBox { Width = 150 };

        public ExampleForm()
        {
            Text = "SYSALIN.Controls.Grid example";
            Size = new Size(800, 560);

            Grid.Columns.Add(new TreeListColumn { Name = "Task", Text = "Task", Width = 220 });
            Grid.Columns.Add(new TreeListCheckBoxColumn { Name = "Done", Text = "Done", Width = 60 });
            Grid.Columns.Add(new TreeListDateTimeColumn { Name = "Due", Text = "Due", Width = 120 });
            Grid.Columns.Add(new TreeListProgressBarColumn { Name = "Progress", Text = "Progress", Width = 140 });
            for (int p = 1; p <= 6; p++)
            {
                // Each project is due on the 1st of month p (1 to 6) and shows p * 15 percent
                // progress, so the bars run from 15 to 90.
                TreeListRow project = AddRow(Grid, Grid.Rows, "Project " + p, CheckState.Unchecked, new DateTime(2027, p, 1), p * 15);
                for (int t = 1; t <= 4; t++)
                    AddRow(Grid, project.Children, "Task " + p + "." + t, t % 2 == 0 ? CheckState.Checked : CheckState.Unchecked, new DateTime(2027, p, t * 7), t * 25);
            }
            Filter.TreeList = Grid;

            Panel bar = new Panel { Dock = DockStyle.Bottom, Height = 34 };
            FlowLayoutPanel flow = new FlowLayoutPanel { Dock = DockStyle.Fill };
            flow.Controls.AddRange(new Control[] { Button, CheckBox, ComboBox, TextBox });
            bar.Controls.Add(flow);
            // Only the top-level rows are expanded; the loop never touches child rows.
            Button.Click += (s, e) => { foreach (TreeListRow row in Grid.Rows) row.IsExpanded = true; };
            // Set before CheckedChanged is subscribed, so this initial state does not write
            // TreeMode.
            CheckBox.CheckState = CheckState.Checked;
            CheckBox.CheckedChanged += (s, e) => Grid.TreeMode = CheckBox.Checked;

            DropDownList list = new DropDownList();
            list.AddColumn(new TreeListColumn { Name = "Colour", Text = "Colour", Width = 140 });
            foreach (string colour in new[] { "Red", "Green", "Blue" })
                AddRow(list.GetTreeListView(), list.GetTreeListView().Rows, colour);
            ComboBox.SetDropDownControl(list);
            TextBox.AddButton(new TextButtonDescriptor("clear"));
            TextBox.ButtonClicked += (s, e) => TextBox.Clear();

            // The Fill control is added first so it docks last and takes only the space that
            // Filter (top) and bar (bottom) leave.
            Controls.Add(Grid);
            Controls.Add(Filter);
            Controls.Add(bar);
        }

        /// <summary>
        /// Values map to columns by position, so values.Length must not exceed the grid's column
        /// count. Fewer values leave the row with fewer cells than columns. Each cell comes from
        /// its column, so its type matches that column.
        /// </summary>
        private static TreeListRow AddRow(TreeListView grid, TreeListRowCollection rows, params object[] values)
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

        [STAThread]
        public static void Main()
        {
            Application.Run(new ExampleForm());
        }
    }
}
