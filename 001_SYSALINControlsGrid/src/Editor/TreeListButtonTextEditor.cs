/*
 * Edits a cell as text in a ButtonTextBox. Initialize stores the controller and styles the host.
 * It then works out where the text box sits in the cell, shifting past tree indentation, a group
 * offset and the cell image. ApplyEdit writes the text back as the cell's value and refreshes the
 * tree list. Data returns the Text string, so an edited cell always ends up with a string value.
 * Initialize must come before Cell, ApplyEdit or CalculateBounds, since they all read the
 * controller.
 */
using SYSALIN.Controls.Grid.Buttons;
using System.Drawing;
using SYSALIN.Controls.Grid.Text;
using SYSALIN.Controls.Grid.Data;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using SYSALIN.Controls.Common;

namespace SYSALIN.Controls.Grid.Editor
{
    public class TreeListButtonTextEditor : ButtonTextBox, ITreeListEditor
    {
        private EditorController controller;

        public object Data
        {
            get { return Text; }
            set
            {
                // Null leaves the current text untouched.
                if (value == null)
                    return;
                Text = value.ToString();
                // Puts the caret after the last character instead of selecting the text.
                GetTextBox().SelectionStart = Text.Length;
            }
        }
        
        public TreeListCell Cell
        {
            get { return controller.Cell; }
        }

        public void Initialize(EditorController controller)
        {
            this.controller = controller;
            Font = this.controller.TreeListView.Font;
            TreeListCell cell = controller.Cell;
            TreeListColumn column = cell.ParentColumn;
            EditorHost host = controller.Host;
            host.BorderStyle = BorderStyle.FixedSingle;
            // Host background and border take the text box's back color.
            host.BackColor = GetTextBox().BackColor;
            BorderColor = host.BackColor;
            // Either the cell or its column can turn on word wrap; the box then becomes multi-line
            // and as tall as the host.
            bool wordWrap = cell.WordWrap || column.WordWrap;
            if (wordWrap)
            {
                MultiLine = true;
                Height = host.Bounds.Height;
            }
            CalculateBounds(controller, cell, column, host, wordWrap);
        }

        protected virtual void CalculateBounds(EditorController controller, TreeListCell cell, TreeListColumn column, EditorHost host, bool wordWrap)
        {
            // Every alignment gets a 3-pixel inset from the left.
            this.controller.Host.Left += 3;
            this.controller.Host.Width -= 3;
            switch (column.AlignCellHorizontal)
            {
                case StringAlignment.Near:
                    GetTextBox().TextAlign = HorizontalAlignment.Left;
                    int indentation = 0;
                    // In the tree column, the row's indent plus 18 is skipped. Indent 36 with the
                    // column at 0 gives Left 54.
                    if (column == controller.TreeListView.TreeColumn && controller.TreeListView.TreeMode)
                    {
                        indentation += cell.ParentRow.Indent + 18;
                        this.controller.Host.Left = indentation + cell.ParentColumn.Bounds.Left;
                    }
                    if (cell.ParentRow.ParentGroup != null && (cell.ParentColumn.VisibleIndex == 0))
                    {
                        indentation += cell.ParentRow.ParentGroup.Bounds.Left;
                        // Starts at the group's left edge, past any tree indent.
                        this.controller.Host.Left = indentation;
                    }
                    if (cell.CellImage != null)
                    {
                        indentation += controller.Cell.CellImage.Width + 2;
                        // The image width plus 2 is skipped as well: a 16-pixel image moves Left
                        // from 54 to 72, and the total indentation becomes 72.
                        this.controller.Host.Left += (controller.Cell.CellImage.Width + 2);
                    }
                    // Width shrinks by the whole indentation, for example 72 on top of the earlier
                    // 3.
                    this.controller.Host.Width -= indentation;
                    break;
                case StringAlignment.Center:
                    GetTextBox().TextAlign = HorizontalAlignment.Center;
                    break;
                case StringAlignment.Far:
                    GetTextBox().TextAlign = HorizontalAlignment.Right;
                    break;
            }
            // Fills the host, starting one pixel before its top-left corner.
            Bounds = Rectangle.FromLTRB(-1, -1, host.Bounds.Width, host.Bounds.Height);
        }

        public void ApplyEdit()
        {
            controller.Cell.Value = Data;
            controller.TreeListView.Refresh();
        }

        public void BeginEdit() { }
        public void CancelEdit() { }

        private void InitializeComponent()
        {
            this.panText.SuspendLayout();
            this.SuspendLayout();
            // 
            // TreeListButtonTextEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "TreeListButtonTextEditor";
            this.Size = new System.Drawing.Size(213, 24);
            this.panText.ResumeLayout(false);
            this.panText.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
