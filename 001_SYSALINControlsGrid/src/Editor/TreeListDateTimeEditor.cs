/*
 * Edits a cell's date with a DateTimePicker in short format. Data only accepts DateTime values.
 * Initialize centers the picker vertically on the tree list's text height. Key down and key up go
 * to the tree list before the picker's own handling. Arrow keys bypass command processing so the
 * editor keeps focus.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SYSALIN.Controls.Grid.Editor
{
    [ToolboxItem(false)]
    public class TreeListDateTimeEditor : DateTimePicker, ITreeListEditor
    {
        private EditorController controller;

        public object Data
        {
            get { return Value; }
            set
            {
                // Any value that is not a DateTime is ignored, and the picker keeps its current
                // date.
                if (!(value is System.DateTime))
                    return;
                Value = (System.DateTime)value;
            }
        }

        public SYSALIN.Controls.Grid.Data.TreeListCell Cell
        {
            get { return controller.Cell; }
        }

        public TreeListDateTimeEditor()
        {
            Format = DateTimePickerFormat.Short;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // The key is read from WParam rather than from keyData.
            Keys keyPressed = ((Keys)((int)msg.WParam));
            switch (keyPressed)
            {
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                    // this is a hack to avoid the edit losing focus
                    // because base(msg) fires the command, with these arrow keys
                    return false;
                default:
                    return base.ProcessCmdKey(ref msg, keyData);
            }
        }
        
        public void Initialize(EditorController controller)
        {
            this.controller = controller;
            Font = this.controller.TreeListView.Font;
            EditorHost host = controller.Host;
            // Centers the text vertically. With a host 22 high and TextHeight 14, divert is 11 - 7
            // = 4, so the picker spans 0 to 18.
            int divert = (int)(host.Bounds.Height / 2.0 - controller.TreeListView.TextHeight / 2.0);
            Bounds = Rectangle.FromLTRB(2, divert - 4, host.Bounds.Width, host.Bounds.Height - divert);
        }

        public void ApplyEdit()
        {
            // The cell receives a DateTime, unlike the text editors.
            controller.Cell.Value = Data;
        }

        public void BeginEdit() { }
        public void CancelEdit() { }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // The tree list sees each key before the picker handles it.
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
