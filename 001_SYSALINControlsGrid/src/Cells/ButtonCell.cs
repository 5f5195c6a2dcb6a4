using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using SYSALIN.Controls.Grid.Buttons;
using SYSALIN.Controls.Grid.Columns;
using SYSALIN.Controls.Grid.Data;

namespace SYSALIN.Controls.Grid.Cells
{
    /// <summary>
    /// Shows its text (and CellImage) as a button drawn by the renderer of its TreeListButtonColumn,
    /// the way ExButton draws itself; a left click on the button raises the column's CellClick.
    /// </summary>
    public class ButtonCell : TreeListCell
    {
        private bool pressed;
        private Rectangle buttonBounds = Rectangle.Empty;

        public override void Paint(Graphics g, Font font, SolidBrush textBrush, Rectangle bounds, int indention, int expansionWidth)
        {
            // The cast fails unless the cell belongs to a TreeListButtonColumn.
            TreeListButtonColumn column = (TreeListButtonColumn)ParentColumn;
            Padding padding = column.PaddingButton;
            // The button starts after the tree indent and the expander, then the padding. For
            // example, bounds.Left 0, indention 16, expansionWidth 0 and padding.Left 2 give a
            // left edge of 18.
            buttonBounds = Rectangle.FromLTRB(bounds.Left + indention + expansionWidth + padding.Left, bounds.Top + padding.Top, bounds.Right - padding.Right, bounds.Bottom - padding.Bottom);
            // buttonBounds is already stored at this point, so mouse hit tests use this tiny
            // rectangle even though nothing is drawn.
            if (buttonBounds.Width <= 2 || buttonBounds.Height <= 2)
                return;

            bool hover = TreeListView.HoveredCell == this;
            ExButton.State state = pressed ? ExButton.State.Pressed : hover ? ExButton.State.Hover : ExButton.State.None;
            // The hover alpha is only ever 0 or 1, so the renderer never gets an intermediate fade
            // value here.
            double alphaHover = state == ExButton.State.None ? 0 : 1;
            ButtonRendererBase renderer = column.Renderer;

            // The renderer draws in button coordinates, as for an ExButton of the button's size.
            GraphicsState saved = g.Save();
            g.TranslateTransform(buttonBounds.X, buttonBounds.Y);
            Rectangle client = new Rectangle(0, 0, buttonBounds.Width, buttonBounds.Height);

            renderer.DrawBackground(g, client, state, alphaHover, column.CornerRadius);
            renderer.DrawBorder(g, client, state, alphaHover, column.CornerRadius);
            if (CellImage != null)
                renderer.DrawImage(g, CellImage, CellImage.Size, client.Width, client.Height, column.ImageAlign, column.ImageOffset, alphaHover);

            // Left-aligned text moves right of the image, as on ExButton.
            Padding paddingText = column.PaddingText;
            Rectangle textBounds = Rectangle.FromLTRB(paddingText.Left, paddingText.Top, client.Width - paddingText.Right, client.Height - paddingText.Bottom);
            ContentAlignment textAlign = column.TextAlign;
            if (CellImage != null && (textAlign == ContentAlignment.TopLeft || textAlign == ContentAlignment.MiddleLeft || textAlign == ContentAlignment.BottomLeft))
                textBounds = Rectangle.FromLTRB(textBounds.Left + CellImage.Width + paddingText.Left, textBounds.Top, textBounds.Right, textBounds.Bottom);
            renderer.DrawText(g, Text, CellFont ?? font, ForeColor, textAlign, textBounds, alphaHover, true, state);

            // The focus rectangle marks the button of the active cell or row while the grid has focus.
            if (column.DrawFocusRect && TreeListView.Focused && (TreeListView.ActiveElement == this || TreeListView.ActiveElement == ParentRow))
                ControlPaint.DrawFocusRectangle(g, Rectangle.Inflate(client, -2, -2));

            // This restores the transform so the cells drawn after this one paint in grid
            // coordinates again.
            g.Restore(saved);
        }

        public override void OnMouseHover(MouseEventArgs e)
        {
            // The grid is repainted only when this cell is not yet the hovered one, so plain moves
            // over it cost no repaint.
            if (TreeListView.HoveredCell != this)
                TreeListView.Invalidate();
        }

        public override void OnMouseLeave(MouseEventArgs e)
        {
            // Leaving clears pressed, so a drag out of the cell does not leave the button drawn
            // pressed.
            pressed = false;
            TreeListView.Invalidate();
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            // Presses in the padding around the button, or with another mouse button, are ignored.
            if (e.Button != MouseButtons.Left || !buttonBounds.Contains(e.Location))
                return;
            pressed = true;
            TreeListView.Invalidate();
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            // Any button release clears pressed, wherever it happens.
            pressed = false;
            TreeListView.Invalidate();
        }

        public override void OnMouseClick(MouseEventArgs e)
        {
            // The test uses the rectangle from the last Paint. Before the first paint it is empty,
            // so no click registers.
            if (e.Button == MouseButtons.Left && buttonBounds.Contains(e.Location))
                ((TreeListButtonColumn)ParentColumn).OnCellClick(this);
        }
    }
}
