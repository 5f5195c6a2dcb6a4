/*
 * Track bar used as an in-place cell editor. Initialize stores the EditorController and sizes the
 * bar to the whole host. Data reads and writes the bar position as an int, ApplyEdit copies it
 * into the controller's cell, and key events reach the tree list first. Initialize must run before
 * ApplyEdit, Cell or any key event, since each reads the stored controller.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using SYSALIN.Controls.Grid.Data;
using System.Drawing;

namespace SYSALIN.Controls.Grid.Editor
{
    [ToolboxItem(false)]
    public class TreeListTrackBarEditor : TrackBar, ITreeListEditor  
    {
        private EditorController controller;

        public object Data
        {
            get
            {
                return Value;
            }
            set
            {
                // Convert.ToInt32 turns null into 0; a result outside Minimum..Maximum makes the
                // TrackBar setter throw.
                Value = Convert.ToInt32(value);
            }
        }

        public TreeListCell Cell
        {
            get
            {
                return controller.Cell;
            }
        }

        public TreeListTrackBarEditor()
        {
            AutoSize = false;
            TickStyle = TickStyle.None;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // The key comes from WParam rather than keyData, so modifier bits are ignored. Arrows
            // return false so they go on to normal key handling and OnKeyDown instead of being
            // consumed as commands.
            Keys key = (Keys)msg.WParam.ToInt32();
            if (key == Keys.Left ||
                key == Keys.Up ||
                key == Keys.Right ||
                key == Keys.Down)
            {
                return false;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        public void Initialize(EditorController controller)
        {
            this.controller = controller;

            var host = controller.Host;

            Bounds = Rectangle.FromLTRB(0, 0, host.Bounds.Width, host.Bounds.Height);
        }

        public void ApplyEdit()
        {
            controller.Cell.Value = Data;
        }

        public void BeginEdit()
        {
        }

        public void CancelEdit()
        {
        }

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
    }
}
