/*
 * Draws the border as a one-pixel rectangle in the given color and returns a new Office-style
 * button renderer on each call; both methods can be overridden.
 */
using System.Drawing;

using SYSALIN.Controls.Grid.Buttons;


namespace SYSALIN.Controls.Grid.Text
{
  public class ButtonTextBoxRenderer
  {
    public virtual void DrawBorder(Graphics g, Rectangle bounds, Color borderColor)
    {
      using (Pen pen = new Pen(borderColor))
      {
        g.DrawRectangle(pen, bounds);
      }
    }

    public virtual ButtonRendererBase GetButtonRenderer()
    {
      return new OfficeButtonRenderer();
    }
  }
}
