/*
 * Defines a grid column whose cells are ButtonCell instances holding string data, and holds the
 * styling options and button renderer for those cells. Setting RenderType replaces the renderer
 * with a new Office or Metro one. Every renderer assignment calls Initialize with the current
 * RenderType. MetroColorScheme is pushed into the renderer whenever a Metro renderer is in place.
 * Clicks reach subscribers only through OnCellClick, which raises CellClick.
 */
namespace SYSALIN.Controls.Grid.Columns
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Data;
    using Cells;
    using Render;
    using Events;
    using Common;

    /// <summary>
    /// A TreeListButtonColumn
    /// </summary>
    public class TreeListButtonColumn : TreeListColumn
    {
        int cornerRadius = 3;
        bool drawFocusRect = true;
        Padding paddingText = new Padding(2, 2, 2, 2);
        Padding paddingButton = new Padding(2, 2, 2, 2);
        Point imageOffset = new Point(4, 0);
        ContentAlignment textAlign = ContentAlignment.MiddleCenter;
        ContentAlignment imageAlign = ContentAlignment.MiddleLeft;
        /// <summary>
        /// Starts at the enum's default value. The renderer created by the field initializer below
        /// does not go through Initialize until Renderer or RenderType is set.
        /// </summary>
        EnRenderType renderType;
        MetroScheme metroColorScheme;
        Buttons.ButtonRendererBase renderer
            = new Buttons.OfficeButtonRenderer();

        #region [ Public Properties ]

        [Description("Gets or sets whether the focus rect is drawn")]
        public bool DrawFocusRect
        {
            get { return drawFocusRect; }
            set { drawFocusRect = value; }
        }

        [Description("Gets or sets the corner-radius of the edges")]
        public int CornerRadius
        {
            get { return cornerRadius; }
            set { cornerRadius = value; }
        }

        /// <summary>
        /// DefaultValue must match the textAlign initializer. The designer skips serializing a
        /// value equal to DefaultValue, so a mismatch would lose a setting when the form is
        /// reloaded.
        /// </summary>
        [Description("The alignment of the text")]
        [DefaultValue(typeof(ContentAlignment), "MiddleCenter")]
        public ContentAlignment TextAlign
        {
            get { return textAlign; }
            set { textAlign = value; }
        }

        [Description("The alignment of the image")]
        [DefaultValue(typeof(ContentAlignment), "MiddleLeft")]
        public ContentAlignment ImageAlign
        {
            get { return imageAlign; }
            set { imageAlign = value; }
        }

        /// <summary>
        /// Gets or sets the padding within the control
        /// </summary>
        public Padding PaddingText
        {
            get { return paddingText; }
            set { if (paddingText != value) paddingText = value; }
        }

        public Padding PaddingButton
        {
            get { return paddingButton; }
            set { if (paddingButton != value) paddingButton = value; }
        }

        public Point ImageOffset
        {
            get { return imageOffset; }
            set { if (imageOffset != value) imageOffset = value; }
        }

        public Buttons.ButtonRendererBase Renderer
        {
            get { return renderer; }
            set 
            { 
                renderer = value;
                // Uses RenderType at the moment of the call, which is why the RenderType setter
                // stores renderType before it assigns Renderer.
                renderer.Initialize(null, RenderType);
            }
        }

        public EnRenderType RenderType
        {
            get { return renderType; }
            set
            {
                // Stored first so that the Renderer setter below initializes the new renderer with
                // this value. Render types not listed in the switch keep the current renderer.
                renderType = value;

                switch (renderType)
                {
                    case EnRenderType.Office2007:
                    case EnRenderType.Office2010:
                    case EnRenderType.Office2010Light: 
                        Renderer = new Buttons.OfficeButtonRenderer(); 
                        break;

                    case EnRenderType.Metro:
                        // The scheme is applied after Renderer has run Initialize, so the stored
                        // MetroColorScheme is applied again each time Metro is selected.
                        Renderer = new Buttons.MetroButtonRenderer();
                        (renderer as Buttons.MetroButtonRenderer).ApplyColorScheme(MetroColorScheme);
                        break;
                }
            }
        }

        public MetroScheme MetroColorScheme
        {
            get 
            {
                return metroColorScheme; 
            }
            set 
            { 
                metroColorScheme = value;
                
                // Only a Metro renderer takes the scheme. With an Office renderer the value is
                // only stored, and it is applied later when RenderType switches to Metro.
                if (renderer is Buttons.MetroButtonRenderer)
                    (renderer as Buttons.MetroButtonRenderer).ApplyColorScheme(metroColorScheme);
            }
        }

        #endregion

        public override Type DataType
        {
            get { return typeof(string); }
        }

        #region [ TreeListButtonColumn Events ]

        public event EventHandler<CellEventArgs> CellClick;

        public void OnCellClick(TreeListCell cell)
        {
            // With no subscribers the click is dropped and no CellEventArgs is allocated.
            if (CellClick == null) return;
            CellClick(this, new CellEventArgs(cell));
        }

        #endregion

        public override TreeListCell CreateTreeListCell()
        {
            return new ButtonCell();
        }
    }
}
