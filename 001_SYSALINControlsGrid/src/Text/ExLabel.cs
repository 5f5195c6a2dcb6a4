/*
 * A label that paints with a selectable text rendering hint, anti-aliased by default. The hint is
 * set on the Graphics only around the base paint and then restored.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;


namespace SYSALIN.Controls.Grid.Text
{
  public class ExLabel : Label
  {
    TextRenderingHint renderingHint = TextRenderingHint.AntiAlias;
    public TextRenderingHint RenderingHint 
    {
      get { return this.renderingHint; }
      set 
      {
        if (this.renderingHint != value)
        {
          this.renderingHint = value;
          this.Invalidate();
        }
      }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      TextRenderingHint old = e.Graphics.TextRenderingHint;
      e.Graphics.TextRenderingHint = this.RenderingHint;

      base.OnPaint (e);

      // The original hint is put back so later drawing on the same Graphics is unaffected.
      e.Graphics.TextRenderingHint = old;
    }
  }
}
