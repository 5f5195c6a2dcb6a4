using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SYSALIN.Controls.Grid.Filter
{
    /// <summary>
    /// The control will behave as UserControl, but it will have an outer rectangular line.
    /// </summary>
    [ToolboxItem(false)]
    public class BorderControlBase : UserControl
    {
        //--- constant(s) ---
        private static readonly Color DEFAULT_COLOR = Color.FromArgb(  161, 172, 181 );
        //--- field(s) ---
        private Color borderColorLeft = DEFAULT_COLOR;
        /// <summary>
        /// All four sides start with the same color; each can be changed separately.
        /// </summary>
        private Color borderColorTop = DEFAULT_COLOR;
        private Color borderColorRight = DEFAULT_COLOR;
        private Color borderColorBottom = DEFAULT_COLOR;

        /// <summary>
        /// The border color of the left side of the control.
        /// </summary>
        public Color BorderColorLeft
        {
            get { return borderColorLeft; }
            set { borderColorLeft = value; Invalidate(); }
        }

        /// <summary>
        /// The border color of the top side of the control.
        /// </summary>
        public Color BorderColorTop
        {
            get { return borderColorTop; }
            set { borderColorTop = value; Invalidate(); }
        }

        /// <summary>
        /// The border color of the right side of the control.
        /// </summary>
        public Color BorderColorRight
        {
            get { return borderColorRight; }
            set { borderColorRight = value; Invalidate(); }
        }

        /// <summary>
        /// The border color of the bottom side of the control.
        /// </summary>
        public Color BorderColorBottom
        {
            get { return borderColorBottom; }
            set { borderColorBottom = value; Invalidate(); }
        }
        
        /// <summary>
        /// Default Ctor
        /// </summary>
        public BorderControlBase()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Additionally draws the border.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            // The border follows the control's outline, also on a partial repaint; OnResize
            // invalidates the whole control so the full outline is redrawn after a size change.
            ControlPaint.DrawBorder(pe.Graphics, ClientRectangle, 
                borderColorLeft, 1, ButtonBorderStyle.Solid,
                borderColorTop, 1, ButtonBorderStyle.Solid,
                borderColorRight, 1, ButtonBorderStyle.Solid,
                borderColorBottom, 1, ButtonBorderStyle.Solid);

            // Base painting runs after the border, so Paint event handlers draw on top of it.
            base.OnPaint(pe);
        }

        /// <summary>
        /// invalidates the drawing
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Without this full invalidate, growing the control would leave the old border lines
            // inside the new area.
            Invalidate();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BorderControlBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "BorderControlBase";
            this.Size = new System.Drawing.Size(312, 110);
            this.ResumeLayout(false);

        }
    }
}
