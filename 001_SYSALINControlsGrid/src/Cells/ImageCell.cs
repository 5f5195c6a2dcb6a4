/*
 * A grid cell whose content is an image, drawn either stretched to the row height or at its own
 * size and placed by the column's horizontal alignment. Assigning a byte array to Value decodes it
 * into a new CellImage, disposes the previous one and stores the image's string form as the value
 * instead of the bytes. Any other value is stored as given. Each assignment then reports the
 * change to the view, when there is one.
 */
using System.ComponentModel.Design;
using System.Drawing;
using SYSALIN.Controls.Grid.Events;
using System.IO;

namespace SYSALIN.Controls.Grid.Cells
{
    public class ImageCell : SYSALIN.Controls.Grid.Data.TreeListCell
    {
        #region Fields

        /// <summary>
        /// True by default; when false, Paint draws the image unscaled and skips it when the cell
        /// is not wider than the image.
        /// </summary>
        private bool scaleToRowHeight = true;

        #endregion

        #region Properties

        public bool ScaleToRowHeight
        {
            get { return scaleToRowHeight; }
            set { scaleToRowHeight = value; }
        }

        public override object Value
        {
            get
            {   
                return base.Value;
            }
            set
            {
                
                if (value is byte[])
                {
                    using (MemoryStream stream = new MemoryStream((byte[])value))
                    using (Image decoded = Image.FromStream(stream))
                    {
                        // A copy, since an image read from a stream needs that stream as long as
                        // it lives.
                        Image img = new Bitmap(decoded);

                        if (img != null)
                        {                            
                            // Object.ToString on a Bitmap gives its type name, so the stored value
                            // is that text, not the bytes.
                            value = img.ToString();
                        }

                        if (CellImage != null)
                        {
                            CellImage.Dispose();
                        }

                        CellImage = img;
                    }
                }

                base.Value = value;

                if (this.TreeListView != null)
                {
                    this.TreeListView.OnAfterCellValueChange(new CellCancelEventArgs(this, value));
                }
            }
        }    

        #endregion

        #region Constructor

        public ImageCell()
        {
        }

        public ImageCell(object value)
            : base(value)
        {

        }

        public ImageCell(object value, Image image)
            : base(value, image)
        {
            
        }

        #endregion

        #region Methods

        /// <summary>
        /// Nothing is drawn without a CellImage. When scaling, a 32x16 image in a 24-pixel-high
        /// cell gives a ratio of 1.5 and a size of 48x24. The width is capped at the cell width, so
        /// a narrow cell squeezes the image rather than cropping it.
        /// </summary>
        public override void Paint(Graphics g, Font font, System.Drawing.SolidBrush textBrush, Rectangle bounds, int indention, int expansionWidth)
        {
            if (CellImage == null)
                return;

            int imageHorOffset = bounds.Left + this.ImageOffSetHorizontal;
            int orgImWidth = CellImage.Width;
            int orgImHeight = CellImage.Height;

            if (scaleToRowHeight)
            {
                double ratio = (double)bounds.Height / orgImHeight;
                int newImWidth = (int)(orgImWidth * ratio);
                int newImHeight = bounds.Height;

                if (newImWidth > bounds.Width)
                    newImWidth = bounds.Width;
               

                if (ParentColumn.AlignCellHorizontal == StringAlignment.Center)
                {                    
                    imageHorOffset = imageHorOffset + (int)(bounds.Width / 2.0 - newImWidth / 2.0);
                }
                else if (ParentColumn.AlignCellHorizontal == StringAlignment.Far)
                {
                    // Far alignment ignores ImageOffSetHorizontal here and puts the image flush
                    // with the right edge, unlike the unscaled branch, which keeps the offset from
                    // the right.
                    imageHorOffset = bounds.Right - newImWidth;
                }

                g.DrawImage(CellImage, imageHorOffset, bounds.Top, newImWidth, newImHeight);
            }
            else
            {
                // Only paint unscaled images when there is enough width available
                if (bounds.Width <= CellImage.Width)
                    return;

                // Centres vertically: a 16-pixel image in a 22-pixel row at Y 100 lands at 100 +
                // 11 - 8 = 103.
                int imageOffSetVertical = bounds.Y + bounds.Height / 2 - CellImage.Height / 2;

                if (ParentColumn.AlignCellHorizontal == StringAlignment.Center)
                {
                    // Center adds half the free width to the left offset: a 100-wide cell and a
                    // 16-wide image add 50 - 8 = 42.
                    imageHorOffset = imageHorOffset + (int)(bounds.Width / 2.0 - orgImWidth / 2.0);
                }
                else if (ParentColumn.AlignCellHorizontal == StringAlignment.Far)
                {
                    imageHorOffset = bounds.Right - orgImWidth - this.ImageOffSetHorizontal;
                }

                g.DrawImageUnscaled(CellImage, imageHorOffset, imageOffSetVertical);
            }
        }

        #endregion
    }
}
