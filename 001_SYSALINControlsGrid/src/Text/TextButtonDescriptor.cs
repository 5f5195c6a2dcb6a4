using System.Drawing;
using SYSALIN.Controls.Grid.Properties;

namespace SYSALIN.Controls.Grid.Text
{
  /// <summary>
  /// Describes one button for ButtonTextBox.AddButton; it is stored in the button's Tag and handed
  /// back on click.
  /// </summary>
  public class TextButtonDescriptor
  {
    private string key;
    
    /// <summary>
    /// Gets or sets the key.
    /// </summary>
    /// <value>The key.</value>
    public string Key
    {
      get { return this.key; }
      set { this.key = value; }
    }

    private Image image;

    /// <summary>
    /// Gets or sets the image.
    /// </summary>
    /// <value>The image.</value>
    public Image Image
    {
      get { return this.image; }
      set { this.image = value; }
    }

    private Size imageSize = new Size(16, 16);

    /// <summary>
    /// Gets or sets the size of the image.
    /// </summary>
    /// <value>The size of the image.</value>
    public Size ImageSize
    {
      get { return this.imageSize; }
      set { this.imageSize = value; }
    }


    /// <summary>
    /// The default size is 23 by 18 pixels, which leaves room for the default 16-by-16 image.
    /// </summary>
    private Size buttonSize = new Size(23,18);
    /// <summary>
    /// Gets or sets the size of the button.
    /// </summary>
    /// <value>The size of the button.</value>
    public Size ButtonSize 
    {
      get { return this.buttonSize; }
      set { this.buttonSize = value; }
    }

    private int cornerRadius = 3;
    public int CornerRadius
    {
      get { return this.cornerRadius; }
      set { this.cornerRadius = value; }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TextButtonDescriptor"/> class.
    /// </summary>
    /// <param name="key">The key.</param>
    public TextButtonDescriptor(string key)
    {
      this.key = key;
      // With only a key, the button gets a drop-down arrow image, converted to a new bitmap for
      // each descriptor.
      this.image = Resources.DropDownArrow_Office2007.ToBitmap();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TextButtonDescriptor"/> class.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="image">The image.</param>
    public TextButtonDescriptor (string key, Image image)
    {
      this.key = key;
      // The two-argument constructor takes the image as given and may leave it null.
      this.image = image;
    }

    public TextButtonDescriptor (string key, Image image, Size imageSize) : this(key, image)
    {
      this.imageSize = imageSize;
    }
  }
}
