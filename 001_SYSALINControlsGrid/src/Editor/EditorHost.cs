/*
 * Panel holding one editor control at a time. Setting a new editor replaces the previous child,
 * and null is ignored.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SYSALIN.Controls.Grid.Editor
{
    [ToolboxItem(false)]
    public class EditorHost : Panel
    {
        public ITreeListEditor Editor
        {
            // Reads the first child, so an editor must be set first; a child that is not an
            // ITreeListEditor gives null.
            get { return Controls[0] as ITreeListEditor; }
            set
            {
                if (value == null)
                    return;
                Controls.Clear();
                Controls.Add(value as Control);
            }
        }

        public EditorHost()
        {
            BorderStyle = BorderStyle.None;
            BackColor = SystemColors.Control;
            // Not selectable, so focus goes to the editor inside rather than to the panel.
            SetStyle(ControlStyles.Selectable, false);
            SetStyle(ControlStyles.ResizeRedraw, true);
        }
    }
}
