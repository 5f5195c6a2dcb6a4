using System;
using System.Drawing;
using System.Windows.Forms;
using SYSALIN.Controls.Grid.Properties;


namespace SYSALIN.Controls.Grid.Filter
{
    /// <summary>
    /// Search box, with a lower button to "clear" or "search".   
    /// </summary>
    [ToolboxBitmap(typeof(FilterTextBox), "SYSALIN.Controls.Grid.Filter.FilterTextBox.bmp")]
    public class FilterTextBox : Control
    {
        //--- field(s) ---
        private TextBox textBox;
        private SearchState state;
        private bool locked;
        private bool mousePressed;
        private bool hoverButton;
        private Rectangle buttonBounds = Rectangle.Empty;
        private System.ComponentModel.IContainer components;
        private Timer timer = new Timer();
        private string emptyText = "";
        private Image imageSearch = Resources.SearchBox_Glass;
        private Image imageSearching = Resources.SearchBox_Finished;
        private Point offsetText = new Point(3, 4);
        private Point offsetIcon = new Point(1, 1);
        private Color emptyTextForeColor = Color.Gray;
        private bool applyOnTextChange = true;
        private Color borderColor = Color.FromArgb( 165, 172, 181 );
        
        /// <summary>
        /// Text for the search box, when empty.
        /// </summary>
        public string EmptyText
        {
            get
            {
                return emptyText;
            }

            set
            {
                if (emptyText == value)
                    return;

                emptyText = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Fore color of the text shown when the search box is empty.
        /// </summary>
        public Color EmptyTextForeColor
        {
            get
            {
                return emptyTextForeColor;
            }

            set
            {
                if (emptyTextForeColor == value)
                    return;

                emptyTextForeColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Offset (horizontally and vertically) of the actual search text position in the control.
        /// </summary>
        public Point OffsetText
        {
            get
            {
                return offsetText;
            }

            set
            {
                if (offsetText == value)
                    return;

                offsetText = value;
                UpdateLayout();
                Invalidate();
            }
        }

        /// <summary>
        /// Offset (horizontally and vertically) of the actual search icon.
        /// </summary>
        public Point OffsetIcon
        {
            get
            {
                return offsetIcon;
            }

            set
            {
                if (offsetIcon == value)
                    return;

                offsetIcon = value;
                UpdateLayout();
                Invalidate();
            }
        }

        /// <summary>
        /// Image to display in search mode.
        /// </summary>
        public Image ImageSearch
        {
            get
            {
                return imageSearch;
            }

            set
            {
                if (imageSearch == value)
                    return;

                imageSearch = value;
                UpdateLayout();
                Invalidate();
            }
        }

        /// <summary>
        /// Image to display in clear mode.
        /// </summary>
        public Image ImageSearching
        {
            get
            {
                return imageSearching;
            }

            set
            {
                if (imageSearching == value)
                    return;

                imageSearching = value;
                UpdateLayout();
                Invalidate();
            }
        }

        /// <summary>
        /// Get/set apply on text change. Default value is <c>true</c>.
        /// </summary>
        public bool ApplyOnTextChange
        {
            get { return applyOnTextChange; }
            set { applyOnTextChange = value; }
        }

        /// <summary>
        /// Returns true, if the search box is empty, otherwise false.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // Text equal to EmptyText also counts as empty, since the placeholder is written
                // into the inner text box itself.
                return string.IsNullOrEmpty( textBox.Text ) || (textBox.Text == EmptyText);
            }
        }

        /// <summary>
        /// Color of the control's border.
        /// </summary>
        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }

        /// <summary>
        /// Gets/Sets the state of the filter text box.
        /// </summary>
        public SearchState State
        {
            get
            {
                return state;
            }

            set
            {
                state = value;

                if (SearchStateChanged != null)
                    SearchStateChanged( this, new SearchFilterEventArgs( State ) );

                Invalidate();
            }
        }

        /// <summary>
        /// Get / sets the text.
        /// </summary>
        public override string Text
        {
            get
            {
                // It is required to return empty text when SearchBox is empty!
                if (IsEmpty)
                    return "";

                return textBox.Text;
            }

            set
            {
                // Writing Text raises TextChanged, which may start the timer or set the state.
                textBox.Text = value;
                UpdateForeColor();
            }
        }

        /// <summary>Occurs when the control gets the input focus.</summary>
        public event EventHandler SearchGotFocus;

        /// <summary>Occurs when the control loses the input focus.</summary>
        public event EventHandler SearchLostFocus;

        /// <summary>Occurs when the search state has changed.</summary>
        public event EventHandler<SearchFilterEventArgs> SearchStateChanged;
        
        /// <summary>
        /// Default Ctor.
        /// </summary>
        public FilterTextBox()
        {
            InitializeComponent();

            // UserMouse lets the control handle the mouse itself; double buffering avoids flicker
            // when the icon is redrawn.
            SetStyle(
                ControlStyles.UserMouse |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer,
                true );
            BackColor = Color.White;

            // Setup text-box
            textBox = new TextBox();
            textBox.Name = "txtFilter";
            textBox.Size = new Size( 150, 25 );
            textBox.Location = new Point( OffsetText.X, OffsetText.Y );
            textBox.BorderStyle = BorderStyle.None;

            // Setup timer
            timer.Tick += timer_Tick;
            // Typing restarts this 250 ms timer, so the state changes only once, 250 ms after the
            // last keystroke.
            timer.Interval = 250;
            timer.Enabled = false;

            textBox.GotFocus += textBox_GotFocus;
            textBox.LostFocus += textBox_LostFocus;
            textBox.TextChanged += textBox_TextChanged;
            textBox.KeyUp += textBox_KeyUp;

            // Placeholder bounds; UpdateLayout sizes them from ImageSearch.
            buttonBounds = new Rectangle( 0, 1, 18, 18 );
            this.Controls.Add( textBox );
        }

        /// <summary>
        /// Updates / initializes the empty text.
        /// </summary>
        protected override void OnHandleCreated( EventArgs e )
        {
            base.OnHandleCreated( e );
            // The placeholder can be written only once the handle exists.
            UpdateText( EmptyText );
        }

        /// <summary>
        /// Clears the default text-box control.
        /// </summary>
        public override void ResetText()
        {
            // clearing the text must not trigger a state change via TextChanged
            locked = true;
            textBox.Text = "";
            UpdateText( EmptyText );
        }

        private void UpdateText( string text )
        {
            // Called during setup, before the inner text box exists.
            if (GetTextBox() == null)
                return;

            if (IsEmpty)
            {
                // Setting locked keeps this programmatic text change from restarting the timer or
                // the state.
                locked = true;
                // A focused box is cleared so the user types over an empty field; otherwise the
                // placeholder is shown.
                GetTextBox().Text = textBox.Focused ? "" : EmptyText;
                locked = false;
            }

            UpdateForeColor();
        }

        private void UpdateForeColor()
        {
            if (IsEmpty)
            {
                GetTextBox().ForeColor = EmptyTextForeColor;
                return;
            }
            GetTextBox().ForeColor = ForeColor;
        }

        /// <summary>
        /// Returns the inner text box of the <see cref="FilterTextBox"/>.
        /// </summary>
        public TextBox GetTextBox()
        {
            return textBox;
        }

        // a timer is used to get rid of event buddies on the text-changed event


        private void timer_Tick( object sender, EventArgs e )
        {
            // timer tick changes only the state when there is any text change
            timer.Enabled = false;

            // Empty? Then only allow search mode
            if (IsEmpty)
            {
                State = SearchState.Search;
                return;
            }
            State = SearchState.Searching;
        }

        private void textBox_TextChanged( object sender, EventArgs e )
        {
            if (!locked)
            {
                if (ApplyOnTextChange)
                {
                    // triggers timer, whenever any text was changed
                    timer.Enabled = false;
                    timer.Enabled = true;
                }
                else
                    SetStateInternal( SearchState.Search );
            }
            // locked holds for one TextChanged only; it is cleared on every event.
            locked = false;
        }

        private void textBox_KeyUp( object sender, KeyEventArgs e )
        {
            UpdateForeColor();
            if (ApplyOnTextChange)
                return;

            if (e.KeyCode == Keys.Return)
            {
                State = IsEmpty ? SearchState.Search : SearchState.Searching;
                e.Handled = true;
            }
        }

        private void textBox_LostFocus( object sender, EventArgs e )
        {
            UpdateText( EmptyText );
            // The event is skipped while the mouse is over the button, so clicking the button does
            // not count as leaving the box.
            if (SearchLostFocus != null && !hoverButton)
                SearchLostFocus( this, EventArgs.Empty );
        }

        private void textBox_GotFocus( object sender, EventArgs e )
        {
            UpdateText( "" );
            if (SearchGotFocus != null)
                SearchGotFocus( this, EventArgs.Empty );
        }
        
        /// <summary>
        /// Sets the state without raising SearchStateChanged, to show a restored filter without
        /// applying it again.
        /// </summary>
        internal void SetStateInternal( SearchState state )
        {
            this.state = state;
            Invalidate();
        }

        /// <summary>
        /// Calculates position for the button, then invalidate.
        /// </summary>
        protected override void OnResize( EventArgs e )
        {
            UpdateLayout();
            base.OnResize( e );
            Invalidate();            
        }

        /// <summary>
        /// Calculates position for the button.
        /// </summary>
        private void UpdateLayout()
        {
            buttonBounds.Width = ImageSearch.Width;
            buttonBounds.Height = ImageSearch.Height;

            if (textBox != null)
            {
                // Width left for text: for a width of 200 with the default offsets and an 18 px
                // icon it is 200 - 3 - 3 - 1 - 18 = 175.
                textBox.Width = Width - offsetText.X - 3 - OffsetIcon.X - buttonBounds.Width;
                textBox.Location = OffsetText;

                // Height fits the taller of the text box or icon, with its offset on both sides;
                // this setter can resize the control again.
                Height = Math.Max( OffsetText.Y + textBox.Height + OffsetText.Y, OffsetIcon.Y + buttonBounds.Height + offsetIcon.Y );
            }

            buttonBounds.X = Width - OffsetIcon.X - buttonBounds.Width;
            buttonBounds.Y = OffsetIcon.Y;
        }

        /// <summary>
        /// Performs actual drawing of buttons and search text, if empty text is to be displayed.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            // draw rectangular outer line as a boundary of the control
            ControlPaint.DrawBorder( pe.Graphics, ClientRectangle,
                BorderColor, 1, ButtonBorderStyle.Solid,
                BorderColor, 1, ButtonBorderStyle.Solid,
                BorderColor, 1, ButtonBorderStyle.Solid,
                BorderColor, 1, ButtonBorderStyle.Solid);

            // Draw search box control
            Graphics g = pe.Graphics;
            if (State == SearchState.Search)
                DrawSearchIcon(g, ImageSearch);
            else if (State == SearchState.Searching)
                DrawSearchIcon(g, ImageSearching);

            base.OnPaint( pe );
        } //OnPaint

        private void DrawSearchIcon(Graphics g, Image image)
        {
            int left = buttonBounds.X;
            int top = OffsetIcon.Y;
            g.DrawImage(image, left, top);
        }

        protected override void OnMouseLeave( EventArgs e )
        {
            hoverButton = false;
            base.OnMouseLeave( e );
        }

        protected override void OnMouseDown( MouseEventArgs e )
        {
            mousePressed = true;
            base.OnMouseDown( e );
        }

        protected override void OnMouseUp( MouseEventArgs e )
        {
            mousePressed = false;
            SetButtonHover( e );
            if (hoverButton)
            {
                // In Search state a click applies the typed text, unless the box is empty; in
                // Searching state a click clears the text.
                if (State == SearchState.Search)
                    State = IsEmpty ? SearchState.Search : SearchState.Searching;
                else
                {
                    ResetText();
                    State = SearchState.Search;
                }
            }
            base.OnMouseUp( e );
        }

        protected override void OnMouseMove( MouseEventArgs e )
        {
            if (!mousePressed)
                SetButtonHover( e );
            base.OnMouseMove( e );
        }


        private void SetButtonHover( MouseEventArgs e )
        {
            if (buttonBounds.Contains( e.Location ))
            {
                hoverButton = true;
                Cursor = Cursors.Hand;
            }
            else
            {
                hoverButton = false;
                Cursor = Cursors.Default;
            }
        }

        protected override void Dispose( bool disposing )
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
                timer.Dispose();
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
