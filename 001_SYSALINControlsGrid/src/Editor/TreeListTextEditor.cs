using System.ComponentModel;
using System.Windows.Forms;
using SYSALIN.Controls.Grid.Data;
using System.Drawing;

namespace SYSALIN.Controls.Grid.Editor
{
    [ToolboxItem(false)]
    public class TreeListTextEditor : TextBox, ITreeListEditor
    {
        private EditorController controller;

        public object Data
        {
            get { return Text; }
            set
            {
                if (value == null)
                {
                    return;
                }
                Text = value.ToString();
                // Puts the caret after the text instead of selecting all of it.
                SelectionStart = Text.Length;
            }
        }

        public TreeListCell Cell
        {
            get { return controller.Cell; }
        }

        public TreeListTextEditor()
        {
            BorderStyle = BorderStyle.None;
            AutoSize = false;
        }

        // this is the only way to capture arrowup and arrowdown keys
        protected override void OnKeyDown(KeyEventArgs e)
        {
            controller.TreeListView.OnEditorKeyDown(this, e);
            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            controller.TreeListView.OnEditorKeyUp(this, e);
            base.OnKeyUp(e);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            Keys key = (Keys)msg.WParam.ToInt32();
            // Only Left and Right are kept away from command handling, so the caret can still move
            // within the text. Up and Down go through the normal path.
            if (key == Keys.Left || key == Keys.Right)
            {
                return false;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        public void ApplyEdit()
        {
            // take back the data from the editor
            controller.Cell.Value = Data;
            
            // late Refresh hilft bei moving-columns to TreeColumn
            // um Veraenderungen gleich anzeigen zu lassen
            controller.TreeListView.Refresh();
        }

        public void BeginEdit()
        {
        }

        public void CancelEdit()
        {
        }

        public void Initialize(EditorController controller)
        {
            this.controller = controller;

            // we want to use the same font as the treelist
            // the textheight of that font may be
            // different than the textheight of this editor

            Font = this.controller.TreeListView.Font;

            // In a right-to-left list the editor is laid out by CalculateBoundsRightAlign instead
            // of the left-aligned calculation.
            var rightToLeft = controller.TreeListView.RightToLeft == RightToLeft.Yes;

            // we need to calculate the difference
            // between the cell ydim and the tb ydim
            // because the texteditor will be active at
            // the cell position and we need to center
            // the editor ourself

            var cell = controller.Cell;
            var column = cell.ParentColumn;
            var host = controller.Host;

            // Host ist fixed width with borderstyle fixedsingle
            host.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            // The host takes the editor's back colour, so the space around the centred text box
            // does not show through in another colour.
            host.BackColor = BackColor;
            
            int deltaH;
            // Same centring as in the other editors: half the host height minus half the text
            // height.
            deltaH = (int)(host.Bounds.Height / 2d - controller.TreeListView.TextHeight / 2d);

            bool wordWrap = cell.WordWrap || column.WordWrap;
            if (wordWrap)
            {
                // texteditor wordwrap
                // textbox is fixed, however, if text is too lange it will be scrollable
                WordWrap = true;
                Multiline = true;
                // A wrapping editor fills the whole host height, so the centring offset is
                // dropped.
                deltaH = 0;
                Height = host.Bounds.Height;
            }

            if (!rightToLeft)
            {
                // OHNE FormatRightToLeft
                CalculateBoundsLeftAlign(controller, cell, column, host, deltaH, wordWrap);
            }
            else
            {
                // MIT FormatRightToLeft
                CalculateBoundsRightAlign(controller, cell, column, host, deltaH, wordWrap);
            }
        }

        /// <summary>
        /// Right-to-left layout. Only Near alignment changes the host size: the tree indent plus 18
        /// and any cell image width plus 4 are taken off its width. The host is not moved.
        /// </summary>
        private void CalculateBoundsRightAlign(EditorController controller, TreeListCell cell, TreeListColumn column, 
            EditorHost host, int yPos, bool wordWrap)
        {
            var autoX = 0;
            switch (column.AlignCellHorizontal)
            {
                case StringAlignment.Near:
                    {
                        // startposition is allways left oben
                        TextAlign = HorizontalAlignment.Left;
                        autoX = 0;

                        // 1. korrektur aus Spaltenposition (bei <Nr> ist der X-Wert 0)
                        var x0 = 4;
                        if (controller.TreeListView.ShowRowHeaders)
                        {
                            var rowHeaderWidth = controller.TreeListView.RowHeadersWidth;
                        }

                        if (column == controller.TreeListView.TreeColumn
                            && controller.TreeListView.TreeMode)
                        {
                            // 2. es handelt sich um die TreeColumn
                            // soll der Editor in letzter Spalte nach rechts ragen 
                            // so ist die Liste nach rechts zu verschieben
                            int dx;
                            dx = x0 + (cell.ParentRow.Indent + 18);
                            controller.Host.Width = cell.ParentColumn.Bounds.Width - dx;
                        }

                        if (cell.ParentRow.ParentGroup != null)
                        {
                            var i = cell.ParentColumn.VisibleIndex;
                        }

                        // take care of imagelist
                        if (cell.CellImage != null)
                        {
                            controller.Host.Width -= (controller.Cell.CellImage.Width + 4);
                        }

                        break;
                    }
                case StringAlignment.Center:
                    TextAlign = HorizontalAlignment.Center;

                    break;
                case StringAlignment.Far:
                    TextAlign = HorizontalAlignment.Right;

                    break;
            }

            // A right margin of 3 pixels is left inside the host.
            Bounds = Rectangle.FromLTRB(autoX, yPos, host.Bounds.Width - 3, host.Bounds.Height - yPos);
        }


        /// <summary>
        /// Left-to-right layout. For Near alignment the host is moved right by the tree indent, the
        /// group offset and the image width, and its width shrinks by the same total. This keeps
        /// its right edge at the cell's right edge.
        /// </summary>
        private void CalculateBoundsLeftAlign(EditorController controller, TreeListCell cell, TreeListColumn column, 
            EditorHost host, int yPos, bool wordWrap)
        {
            var autoX = 0;
            switch (column.AlignCellHorizontal)
            {
                case StringAlignment.Near:
                    {
                        // startposition is allways left oben
                        TextAlign = HorizontalAlignment.Left;
                        // The text starts 4 pixels in; a wrapping multiline box starts only 1
                        // pixel in.
                        autoX = wordWrap ? 1 : 4;

                        // 1. korrektur aus Spaltenposition (bei <Nr> ist der X-Wert 0)
                        var x0 = 0;
                        if (controller.TreeListView.ShowRowHeaders)
                        {
                            var rowHeaderWidth = controller.TreeListView.RowHeadersWidth;
                        }

                        if (column == controller.TreeListView.TreeColumn
                            && controller.TreeListView.TreeMode)
                        {
                            // 2. es handelt sich um die TreeColumn
                            // und der Editor ist am Anfang verschoben worden
                            x0 = x0 + (cell.ParentRow.Indent + 18);
                            controller.Host.Left = x0 + cell.ParentColumn.Bounds.Left;
                        }

                        if (cell.ParentRow.ParentGroup != null
                            && cell.ParentColumn.VisibleIndex == 0)
                        {
                            x0 = x0 + cell.ParentRow.ParentGroup.Bounds.Left;
                            // In the first visible column of a grouped row, the host starts at the
                            // group's left edge, past any tree indent.
                            controller.Host.Left = x0;
                        }

                        // take care of imagelist
                        if (cell.CellImage != null)
                        {
                            x0 += controller.Cell.CellImage.Width + 2;
                            controller.Host.Left += (controller.Cell.CellImage.Width + 2);
                        }

                        // x0 holds every offset added above, so subtracting it keeps the host from
                        // reaching past the cell.
                        controller.Host.Width -= x0;

                        break;
                    }
                case StringAlignment.Center:
                    TextAlign = HorizontalAlignment.Center;

                    break;
                case StringAlignment.Far:
                    TextAlign = HorizontalAlignment.Right;

                    break;
            }

            Bounds = Rectangle.FromLTRB(autoX, yPos, host.Bounds.Width, host.Bounds.Height - yPos);
        }
    }
}
