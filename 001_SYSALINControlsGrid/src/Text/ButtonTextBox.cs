/*
 * A composite input box: a borderless text box fills a padded inner panel, and a right-docked
 * panel holds image buttons that grow it as they are added. Painting fills the client area with
 * the stored background color, then has the renderer draw a one-pixel border. Text, alignment,
 * password and multiline settings pass straight through to the inner text box. Each added button
 * keeps its descriptor in Tag, so a click raises ButtonClicked with that descriptor. Setting
 * RenderType pushes the type to every current button and, for Metro, applies a border color.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using SYSALIN.Controls.Grid.Render;
using SYSALIN.Controls.Grid.Properties;
using SYSALIN.Controls.Grid.Buttons;
using SYSALIN.Controls.Common;

namespace SYSALIN.Controls.Grid.Text
{
  [Designer(typeof(ButtonTextBoxControlDesigner))]
  public class ButtonTextBox : UserControl, IRenderSupport
  {
    /// <summary>
    /// Swapping this only triggers a repaint; button renderers are taken from it in AddButton, so
    /// buttons already added keep the ones they were given.
    /// </summary>
    private ButtonTextBoxRenderer renderer = new ButtonTextBoxRenderer();
    private Color borderColor = Color.Black;
    private Color backColor = Color.White;
    /// <summary>
    /// Counts buttons added since the last RemoveButtons and sets each new button's horizontal
    /// slot.
    /// </summary>
    private int buttonCount = 0;
    private StringAlignment buttonAlignment = StringAlignment.Center;

    private EnRenderType renderType;
    /// <summary>
    /// Gets or sets the renderer.
    /// </summary>
    /// <value>The renderer.</value>
    public ButtonTextBoxRenderer Renderer 
    {
      get { return this.renderer; }
      set 
      {
        this.renderer = value;
        this.Invalidate();
      }
    }

    /// <summary>
    /// Gets or sets the border color.
    /// </summary>
    /// <value>The border color.</value>
    public Color BorderColor
    {
      get { return this.borderColor; }
      set 
      {
        this.borderColor = value;
        this.Invalidate();
      }
    }

    /// <summary>
    /// Gets or sets the color of the background.
    /// </summary>
    /// <value>The color of the background.</value>
    public Color BackgroundColor 
    {
      get { return this.backColor; }
      set 
      { 
        this.backColor = value;
        // Also copied to the text box so the text area matches the fill painted in OnPaint.
        this.textbox.BackColor = value;
        this.Invalidate();
      }
    }

    public StringAlignment ButtonAlignment 
    {
      get { return this.buttonAlignment ; }
      set 
      {
        // Buttons are repositioned only on a real change, using the control's current Height and
        // Margin.
        if (this.buttonAlignment != value)
        {
          this.buttonAlignment = value;
          foreach (ExButton btn in this.panButtons.Controls)
          {
            SetButtonAlignment(btn);
          }
        }
      }
    }

    protected Panel panButtons;
    protected Panel panText;
    protected TextBox textbox;

    public ButtonTextBox()
    {
      InitializeComponent();

      // Full user painting with double buffering; ResizeRedraw repaints the border whenever the
      // size changes.
      this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
      this.SetStyle(ControlStyles.ResizeRedraw, true);
      this.SetStyle(ControlStyles.Selectable, true);
      this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
      this.SetStyle(ControlStyles.UserPaint, true);
      
      // These override the White back color and FixedSingle border set in InitializeComponent, so
      // only the renderer's border is visible.
      this.BackColor = Color.Transparent;
      this.BorderStyle = BorderStyle.None;
    }

    protected override void OnPaintBackground(PaintEventArgs e)
    {
      base.OnPaintBackground(e);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      // A one-pixel pen draws on the rectangle's right and bottom edge pixels, so the size is
      // reduced by one: a 213x24 control gives 0,0,212,23, keeping the last column and row inside
      // the client area.
      Rectangle r = new Rectangle(0, 0, this.ClientRectangle.Width - 1, this.ClientRectangle.Height - 1);

      using (SolidBrush brush = new SolidBrush(this.backColor))
      {
        e.Graphics.FillRectangle(brush, this.ClientRectangle);
      }
      this.renderer.DrawBorder(e.Graphics, r, this.BorderColor);
    }

    protected override void OnForeColorChanged(EventArgs e)
    {
      base.OnForeColorChanged(e);
      this.textbox.ForeColor = this.ForeColor;
    }
      

    public event EventHandler<ButtonTextBoxEventArgs> ButtonClicked;

    public bool MultiLine 
    {
      get { return this.textbox.Multiline; }
      set { this.textbox.Multiline = value; }
    }

    public char PasswordChar 
    {
      set { this.textbox.PasswordChar = value; }
      get { return this.textbox.PasswordChar; }
    }

    public bool UseSysmtemPasswordChar 
    {
      set { this.textbox.UseSystemPasswordChar = value; }
      get { return this.textbox.UseSystemPasswordChar; }
    }

    /// <summary>
    /// Reads and writes the inner text box, not the user control's own text.
    /// </summary>
    public override string Text
    {
      get { return this.GetTextBox().Text; }
      set { this.GetTextBox().Text = value; }
    }

    public HorizontalAlignment TextAlign 
    {
      get { return this.textbox.TextAlign; }
      set { this.textbox.TextAlign = value; }
    }

    /// <summary>
    /// Disposes the buttons, then resets the width to 0 and the count to 0 so the next AddButton
    /// starts at the left edge again.
    /// </summary>
    public void RemoveButtons()
    {
      // Walks from the end because disposing a child control also takes it out of its parent's
      // collection.
      for (int i = this.panButtons.Controls.Count - 1; i >= 0; i--)
        this.panButtons.Controls[i].Dispose();
      this.panButtons.Controls.Clear();
      // Zero width lets the next AddButton grow the panel from nothing.
      this.panButtons.Width = 0;
      this.buttonCount = 0;
    }

    public void Clear()
    {
      this.textbox.Clear();
    }

    public TextBox GetTextBox()
    {
      return this.textbox;
    }

    public virtual EnRenderType RenderType 
    {
      get { return this.renderType; }
      set 
      {
        this.renderType = value;
        foreach (ExButton btn in this.panButtons.Controls)
        {
          btn.RenderType = this.renderType;
        }
        if (this.renderType == EnRenderType.Metro)
          this.ApplyMetroColorScheme();
      }
    }

    private MetroScheme metroColorScheme;
    public virtual MetroScheme MetroColorScheme 
    {
      get { return this.metroColorScheme; }
      set 
      {
        // The scheme is stored only while RenderType is already Metro, so RenderType must be set
        // first or the value is dropped.
        if (this.metroColorScheme != value && this.RenderType == EnRenderType.Metro)
        {
          this.metroColorScheme = value;
          this.ApplyMetroColorScheme();
        }
      }
    }

    protected virtual void ApplyMetroColorScheme()
    {
      // Schemes not listed leave the border color as it is.
      switch (this.metroColorScheme)
      {
        case MetroScheme.Orange:
        case MetroScheme.Red:
        case MetroScheme.Blue:
          this.BorderColor = Color.Gray;
          break;
        case MetroScheme.Black:
          this.BorderColor = Color.DarkGray;
          break;
      }
    }

    public virtual ExButton AddButton(TextButtonDescriptor buttonDescriptor)
    {
      ExButton button = new ExButton();

      // Each button gets its own renderer instance from the current control renderer.
      button.Renderer = this.renderer.GetButtonRenderer();

      button.Image = buttonDescriptor.Image;
      button.ImageOffset = new Point(0, 0);
      button.CornerRadius = buttonDescriptor.CornerRadius;
      button.Text = "";
      button.DrawFocusRect = false;
      button.Click += new EventHandler(this.Button_Click);

      button.Width = buttonDescriptor.ButtonSize.Width;
      button.Height = buttonDescriptor.ButtonSize.Height;

      button.ImageSize = buttonDescriptor.ImageSize;
      button.ImageAlign = ContentAlignment.MiddleCenter;
      this.panButtons.Controls.Add(button);
      // Each button adds its width plus a 2-pixel gap. Left is the count times (width + 2); with
      // the default 23-pixel buttons the slots are 0, 25 and 50.
      this.panButtons.Width += button.Width + 2;
      button.Left = this.buttonCount * (button.Width + 2);

      // Setting the alignement..
      this.SetButtonAlignment(button);

      // Button_Click reads the descriptor back from Tag to fill the event arguments.
      button.Tag = buttonDescriptor;

      this.buttonCount++;

      return button;
    }

    /// <summary>
    /// Sets Top only; for Center, a 24-pixel control and an 18-pixel button give 12 - 9 = 3.
    /// </summary>
    private void SetButtonAlignment(ExButton button) 
    {
      switch (ButtonAlignment )
      {
        case StringAlignment.Near :
          button.Top = this.Margin.Top;
          break;
        case StringAlignment.Center :
          button.Top= (this.Height / 2) - (button.Height / 2);
          break;
        case StringAlignment.Far :
          button.Top = this.Height - this.Margin.Bottom - button.Height;
          break;
      }
    }
    
    void Button_Click(object sender, EventArgs e)
    {
      // No event arguments are built when nobody is subscribed.
      if (this.ButtonClicked != null)
      {
        ButtonTextBoxEventArgs args = new ButtonTextBoxEventArgs();
        // Yields null if the sender's Tag is not a TextButtonDescriptor.
        args.Descriptor = ((Control)sender).Tag as TextButtonDescriptor;
        this.ButtonClicked(this, args);
      }
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.panButtons = new System.Windows.Forms.Panel();
      this.panText = new System.Windows.Forms.Panel();
      this.textbox = new System.Windows.Forms.TextBox();
      this.panText.SuspendLayout();
      this.SuspendLayout();
      // 
      // panButtons
      // 
      this.panButtons.Dock = System.Windows.Forms.DockStyle.Right;
      this.panButtons.Location = new System.Drawing.Point(212, 0);
      this.panButtons.Name = "panButtons";
      this.panButtons.Padding = new System.Windows.Forms.Padding(0, 2, 2, 2);
      this.panButtons.Size = new System.Drawing.Size(1, 24);
      this.panButtons.TabIndex = 1;
      // 
      // panText
      // 
      this.panText.Controls.Add(this.textbox);
      this.panText.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panText.Location = new System.Drawing.Point(0, 0);
      this.panText.Name = "panText";
      this.panText.Padding = new System.Windows.Forms.Padding(4);
      this.panText.Size = new System.Drawing.Size(212, 24);
      this.panText.TabIndex = 2;
      // 
      // textbox
      // 
      this.textbox.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.textbox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.textbox.Location = new System.Drawing.Point(4, 4);
      this.textbox.Name = "textbox";
      this.textbox.Size = new System.Drawing.Size(204, 13);
      this.textbox.TabIndex = 1;
      // 
      // ButtonTextBox
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.White;
      this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.Controls.Add(this.panText);
      this.Controls.Add(this.panButtons);
      this.Name = "ButtonTextBox";
      this.Size = new System.Drawing.Size(213, 24);
      this.panText.ResumeLayout(false);
      this.panText.PerformLayout();
      this.ResumeLayout(false);

    }
  }
}
