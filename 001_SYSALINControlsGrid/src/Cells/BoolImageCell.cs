/*
 * A cell that shows one of two images for a bool Value and flips that value on Space, F2, Return
 * or a left mouse click when its column allows editing. It builds on ImageCell: Paint only chooses
 * which image becomes CellImage and lets the base class draw it. When the renderer flag is on, the
 * two images are taken from resources on every paint, matched to whether the view uses the XP
 * renderer, so images set through the properties are overwritten. The constructor that takes
 * images turns that flag off.
 */
using System.Drawing.Design;
using SYSALIN.Controls.Grid.Editor;
using System.Drawing;
using System.Windows.Forms;
using SYSALIN.Controls.Grid.Render;
using SYSALIN.Controls.Grid.Properties;
using System.ComponentModel.Design;

namespace SYSALIN.Controls.Grid.Cells
{
    public class BoolImageCell : ImageCell
    {
        #region Fields

        private Image trueImage = null;
        private Image falseImage = null;
        /// <summary>
        /// Set by every constructor: true for the parameterless and one-argument ones, false when
        /// the caller passes it or supplies images.
        /// </summary>
        private bool useRenderer = false;

        #endregion

        #region Properties

        public Image TrueImage
        {
            get { return trueImage; }
            set { trueImage = value; }
        }
        
        public Image FalseImage
        {
            get { return falseImage; }
            set { falseImage = value; }
        }

        #endregion

        #region Constructors

        public BoolImageCell()
            : this(false)
        {
        }


        public BoolImageCell(bool value)
            : base(value)
        {
            // Unscaled drawing keeps the glyph at its own size, centred vertically; see
            // ImageCell.Paint.
            ScaleToRowHeight = false;
            useRenderer = true;
            
        }

        public BoolImageCell(bool value, bool useRenderer)
            : base(value)
        {
            ScaleToRowHeight = false;
            this.useRenderer = useRenderer;
        }

        public BoolImageCell(bool value, Image trueImage, Image falseImage)
            : this(value, false)
        {
            this.trueImage = trueImage;
            this.falseImage = falseImage;
        }

        #endregion

        #region Methods

        public override void OnKeyDown(Keys keys)
        {
            switch (keys)
            {
                case Keys.Space:
                case Keys.F2:
                case Keys.Return:
                    if (ParentColumn.AllowEdit)
                        ToggleValue();                
                    break;
                default:
                    break;
            }
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            if (ParentColumn.AllowEdit)
                ToggleValue();
        }

        /// <summary>
        /// Value must hold a bool, since it is cast before being negated; the view is then
        /// invalidated so the new image shows.
        /// </summary>
        private void ToggleValue()
        {
            this.Value = !(bool)this.Value;
            this.TreeListView.Invalidate();
        }

        // Paint the image based on the set state
        public override void Paint(Graphics g, Font font, SolidBrush textBrush, Rectangle bounds, int indention, int expansionWidth)
        {
            if (useRenderer)
            {
                if (this.TreeListView.Renderer is XPTreeListRenderer)
                {
                    trueImage = Resources.Checked_XP;
                    falseImage = Resources.Unchecked_XP;               
                }
                else
                {
                    trueImage = Resources.True_Vista;
                    falseImage = Resources.False_Vista;     
                }
            }

            if ((bool)this.Value)
                this.CellImage = TrueImage;
            else
                this.CellImage = FalseImage;


            base.Paint(g, font, textBrush, bounds, indention, expansionWidth);
        }

        #endregion
    }
}
