using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using SYSALIN.Controls.Grid.Data;
using SYSALIN.Controls.Grid.Events;

namespace SYSALIN.Controls.Grid.Cells
{
    /// <summary>
    /// A cell whose Value is a CheckState, drawn as a check box; a click or Space moves it on to the
    /// next state (Indeterminate only with TriState).
    /// </summary>
    public class CheckBoxCell : TreeListCell
    {
        private const int BoxSize = 13;

        public bool TriState { get; set; }

        /// <summary>
        /// Bound bool values are stored as Checked or Unchecked, so Value always holds a CheckState.
        /// </summary>
        public override object Value
        {
            get { return base.Value; }
            set
            {
                if (value is bool)
                    value = (bool)value ? CheckState.Checked : CheckState.Unchecked;
                base.Value = value;
            }
        }

        public CheckBoxCell()
            : base(CheckState.Unchecked)
        {
        }

        public override void OnMouseClick(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                CycleValue();
        }

        public override void OnKeyDown(Keys keys)
        {
            if (keys == Keys.Space)
                CycleValue();
        }

        /// <summary>
        /// Unchecked goes to Checked; Checked goes to Indeterminate with TriState, else back to
        /// Unchecked; Indeterminate goes to Unchecked. The change is reported like an edit, in the
        /// filter row too.
        /// </summary>
        private void CycleValue()
        {
            CheckState state = (CheckState)Value;
            if (state == CheckState.Unchecked)
                Value = CheckState.Checked;
            else if (state == CheckState.Checked && TriState)
                Value = CheckState.Indeterminate;
            else
                Value = CheckState.Unchecked;

            if (TreeListView == null)
                return;
            TreeListView.OnAfterCellValueChange(new CellCancelEventArgs(this, Value));
            TreeListView.Invalidate();
        }

        public override void Paint(Graphics g, Font font, SolidBrush textBrush, Rectangle bounds, int indention, int expansionWidth)
        {
            int x = bounds.Left + indention + expansionWidth + ImageOffSetHorizontal;
            if (ParentColumn.AlignCellHorizontal == StringAlignment.Center)
                x = bounds.Left + (bounds.Width - BoxSize) / 2;
            else if (ParentColumn.AlignCellHorizontal == StringAlignment.Far)
                x = bounds.Right - BoxSize - ImageOffSetHorizontal;
            if (x < bounds.Left || x + BoxSize >= bounds.Right)
                return;

            Rectangle box = new Rectangle(x, bounds.Top + (bounds.Height - BoxSize) / 2, BoxSize, BoxSize);
            g.FillRectangle(Brushes.White, box);
            using (Pen border = new Pen(Color.FromArgb(112, 112, 112)))
                g.DrawRectangle(border, box.X, box.Y, box.Width - 1, box.Height - 1);

            CheckState state = (CheckState)Value;
            if (state == CheckState.Indeterminate)
            {
                g.FillRectangle(Brushes.DimGray, Rectangle.Inflate(box, -3, -3));
            }
            else if (state == CheckState.Checked)
            {
                SmoothingMode mode = g.SmoothingMode;
                g.SmoothingMode = SmoothingMode.AntiAlias;
                using (Pen tick = new Pen(Color.FromArgb(33, 33, 33), 2))
                {
                    g.DrawLines(tick, new[]
                    {
                        new Point(box.X + 3, box.Y + 6),
                        new Point(box.X + 5, box.Y + 9),
                        new Point(box.X + 10, box.Y + 3)
                    });
                }
                g.SmoothingMode = mode;
            }
        }
    }
}
