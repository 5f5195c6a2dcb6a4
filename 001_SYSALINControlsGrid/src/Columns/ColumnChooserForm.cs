using System;
using System.Drawing;
using System.Windows.Forms;

namespace SYSALIN.Controls.Grid.Columns
{
    /// <summary>
    /// The dialog of "Choose Grid Columns": hosts a ColumnChooserControl filled with the grid's
    /// columns; OK applies the chosen visibility to the columns, Cancel leaves them as they are.
    /// </summary>
    public class ColumnChooserForm : Form
    {
        private ColumnChooserControl chooser;

        public ColumnChooserForm()
        {
            Button buttonOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Size = new Size(80, 25) };
            Button buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Size = new Size(80, 25) };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(4) };
            buttons.Controls.Add(buttonCancel);
            buttons.Controls.Add(buttonOk);

            ClientSize = new Size(410, 320);
            buttonOk.Click += ButtonOk_Click;
            Controls.Add(buttons);
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
        }

        /// <summary>
        /// Fills the chooser from the grid's columns and shows it above the buttons.
        /// </summary>
        public void SetColumnChooser(ColumnChooserControl chooser, TreeListView treeListView)
        {
            this.chooser = chooser;
            chooser.Create(treeListView);
            chooser.Dock = DockStyle.Fill;
            Controls.Add(chooser);
            chooser.BringToFront();
        }

        private void ButtonOk_Click(object sender, EventArgs e)
        {
            foreach (ColumnInfo info in chooser.GetColumnInfos())
                info.Column.Visible = info.Visible;
        }
    }
}
