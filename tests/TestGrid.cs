using System;
using System.Drawing;
using System.Windows.Forms;
using SYSALIN.Controls.Grid;

namespace Tests
{
    /// <summary>
    /// A TreeListView whose tests raise its mouse and key input straight through the protected
    /// handlers, one method an event (left button, one click unless said otherwise); a test
    /// composes them into the sequence it needs, e.g. Down then MouseClickAt.
    /// </summary>
    public class TestGrid : TreeListView
    {
        public void Down(Point p) { OnMouseDown(Args(p, 1)); }
        public void Hover(Point p) { OnMouseMove(Args(p, 1)); }
        public void Up(Point p) { OnMouseUp(Args(p, 1)); }
        /// <summary>OnMouseClick alone (named so as not to hide the MouseClick event).</summary>
        public void MouseClickAt(Point p) { OnMouseClick(Args(p, 1)); }
        /// <summary>OnMouseDoubleClick alone, with two clicks (named so as not to hide the DoubleClick event).</summary>
        public void DoubleClickAt(Point p) { OnMouseDoubleClick(Args(p, 2)); }
        public void Wheel(int delta) { OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, 50, 50, delta)); }
        public void MouseOut() { OnMouseLeave(EventArgs.Empty); }
        public bool Key(Keys key) { Message m = new Message(); return HandleProcessCmdKey(ref m, key); }

        /// <summary>Paints the grid now and lets the message loop run.</summary>
        public void Repaint() { Refresh(); Application.DoEvents(); }

        /// <summary>Adds the grid to the form, shows the form and paints the grid.</summary>
        public void ShowOn(Form form)
        {
            form.Controls.Add(this);
            form.Show();
            Repaint();
        }

        /// <summary>What the control paints, drawn into a new bitmap of its size.</summary>
        public static Bitmap Shot(Control c)
        {
            Bitmap bitmap = new Bitmap(c.Width, c.Height);
            c.DrawToBitmap(bitmap, new Rectangle(Point.Empty, c.Size));
            return bitmap;
        }

        private static MouseEventArgs Args(Point p, int clicks) { return new MouseEventArgs(MouseButtons.Left, clicks, p.X, p.Y, 0); }
    }
}
