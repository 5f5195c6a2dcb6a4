namespace SYSALIN.Controls.Grid.DropDown
{
    using System.Windows.Forms;

    /// <summary>
    /// Dropdown Window that will contain an own control of type Control.
    /// </summary>
    public partial class DropDownForm : Form
    {
        /// <summary>
        /// Sent when activation moves between this application and another one.
        /// </summary>
        const int WM_ACTIVATEAPP = 0x1C;
        int initialHeight;

        /// <summary>
        /// Gets or sets the initial height of the draw-down window.
        /// </summary>
        public int InitialHeight
        {
            get { return initialHeight; }
            set { initialHeight = value; }
        }

        #region [ Constructor ]

        /// <summary>
        /// Initializes a new instance of the DropDownForm.
        /// </summary>
        public DropDownForm()
        {
            InitializeComponent();
        }

        #endregion

        #region [ Methods ]

        /// <summary>
        /// Raises the behavior for the form (for example: hides it the form when
        /// the user alt-tabs away from it).
        /// </summary>
        /// <param name="msg"></param>
        protected override void WndProc(ref Message msg)
        {
            // If the user alt-tabs away from the window, hide it
            if (msg.Msg == WM_ACTIVATEAPP)
            {
                // A zero WParam means this application is being deactivated; activation is
                // ignored. The base handler still receives the message after the form hides.
                if (msg.WParam.ToInt32() == 0)
                {
                    // Hide ourselves
                    Hide();
                }
            }

            // Let the base class process the message as the last step
            base.WndProc(ref msg);
        }

        #endregion
    }
}
