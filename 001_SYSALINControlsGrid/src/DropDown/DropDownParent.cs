/*
 * Subclasses an existing window handle and reports two of its messages as events. A minimize
 * system command is raised before the window handles it, and a move is raised after it.
 */
using System;
using System.Windows.Forms;

namespace SYSALIN.Controls.Grid.DropDown
{
    public class DropDownParent : NativeWindow
    {
        private const int WM_SYSCOMMAND = 0x0112;
        private const int SC_MINIMIZE = 0xF020;
        private const int WM_MOVE = 0x0003;

        public event EventHandler WindowMove;
        public event EventHandler WindowMinimize;

        public void AssignWindowHandle(IntPtr hWnd)
        {
            AssignHandle(hWnd);
        }

        protected override void WndProc(ref Message m)
        {
            // Raised before base processing, so listeners run before the window actually
            // minimizes.
            if (Handle != IntPtr.Zero)
                if (WM_SYSCOMMAND == m.Msg)
                    if (SC_MINIMIZE == m.WParam.ToInt32())
                        if (WindowMinimize != null)
                            WindowMinimize(this, EventArgs.Empty);
            base.WndProc(ref m);
            // Handle is checked again after base processing, before raising WindowMove.
            if (Handle != IntPtr.Zero)
                if (WM_MOVE == m.Msg)
                    if (WindowMove != null)
                        WindowMove(this, EventArgs.Empty);
        }
    }
}
