using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using SYSALIN.Controls.Grid.Data;
using System.Drawing;

namespace SYSALIN.Controls.Grid.Editor
{
    [ToolboxItem(false)]
    public class TreeListDropDownEditor : ComboBox, ITreeListEditor
    {
        private List<KeyValuePair<string, object>> data = new List<KeyValuePair<string, object>>();
        private EditorController controller;

        public object Data
        {
            get
            {
                if (SelectedIndex == -1 || data == null)
                {
                    return Text;
                }
                return data[SelectedIndex].Value;
            }
            set
            {
                // A value with no matching pair sets an empty text.
                Text = FindTextByValue(value);
            }
        }

        public TreeListCell Cell
        {
            get { return controller.Cell; }
        }

        public TreeListDropDownEditor()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            Keys key = (Keys)msg.WParam.ToInt32();
            // Arrow keys return false here so they are not handled as command keys. They then
            // reach OnKeyDown, where the tree list can use them to move between cells.
            if (key == Keys.Left ||
                key == Keys.Up ||
                key == Keys.Right ||
                key == Keys.Down)
            {
                return false;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private string FindTextByValue(object value)
        {
            if (data == null || data.Count == 0)
            {
                return string.Empty;
            }
            foreach (KeyValuePair<string, object> kvp in data)
            {
                if (Equals(kvp.Value, value))
                {
                    return kvp.Key;
                }
            }
            return string.Empty;
        }

        public void Initialize(EditorController controller)
        {
            this.controller = controller;

            // we want to use the same font as the treelist
            // the textheight of that font may be
            // different than the textheight of this editor

            Font = this.controller.TreeListView.Font;

            // we need to calculate the difference
            // between the cell ydim and the tb ydim
            // because the texteditor will be active at
            // the cell position and we need to center
            // the editor ourself

            var host = controller.Host;

            int deltaH;
            // Vertical offset that centres one line of text in the host. For example, a host
            // height of 20 and a text height of 13 gives 10 - 6.5, truncated to 3.
            deltaH = (int)(host.Bounds.Height / 2d - controller.TreeListView.TextHeight / 2d);
            Bounds = Rectangle.FromLTRB(0, deltaH - 4, host.Bounds.Width, host.Bounds.Height - deltaH);
        }

        public void InitDropDownList(List<KeyValuePair<string, object>> listData)
        {
            Items.Clear();
            // The list is kept by reference, so the caller must not reorder it while the editor is
            // open, or index and value fall out of step.
            data = listData;
            foreach (KeyValuePair<string, object> kvp in listData)
            {
                Items.Add(kvp.Key);
            }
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
