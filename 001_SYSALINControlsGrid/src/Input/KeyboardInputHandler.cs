using System;
using System.Windows.Forms;
using SYSALIN.Controls.Grid.Data;

namespace SYSALIN.Controls.Grid.Input
{
    // SKELETON: to be written (issue 5).
    internal class KeyboardInputHandler
    {
        public KeyboardInputHandler(TreeListView treeListView) { }
        public void OnKeyPress(KeyPressEventArgs e) { throw new NotImplementedException(); }
        public bool ProcessCmdKey(ref Message msg, Keys keyData) { throw new NotImplementedException(); }
        public bool ScrollAlignLeft(TreeListCell cell) { throw new NotImplementedException(); }
        public bool ScrollAlignTop(TreeListCell cell) { throw new NotImplementedException(); }
    }
}
