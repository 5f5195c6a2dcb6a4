/*
 * Holds everything needed to draw one hyperlink: text and Url, link colours for normal, hover,
 * visited and disabled use, font, underline mode, optional image with size and offset, and text
 * padding. The class does no drawing or layout itself. The internal Bounds and BoundsImage
 * rectangles are filled in from outside, and HyperLinkPainter.Paint reads them together with Text,
 * Image, LinkFont, LinkUnderline, WordWrap, LinkVisited and the link colours to draw the link.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SYSALIN.Controls.Grid.Buttons
{
	public class HyperlinkDescription
	{
		#region Field

		public Font LinkFont
		{
			get { return linkFont; }
			set { linkFont = value; }
		}
		/// <summary>
		/// Uses the family of the system default font at a size of 9 points, not the default font's
		/// own size.
		/// </summary>
		private Font linkFont = new Font( SystemFonts.DefaultFont.FontFamily, 9 );

		private Color linkColor = Color.FromArgb( 0, 102, 204 );
		private Color linkColorHover = Color.FromArgb( 88, 153, 255 );
		private Color linkColorVisited = Color.FromArgb( 88, 102, 128 );
		private Color linkColorDisabled = Color.DarkGray;

		private Point imageOffset = new Point( 4, 0 );
		private Size imageSize = new Size( 16, 16 );

		private Padding paddingText = new Padding( 4, 1, 4, 1 );

		/// <summary>
		/// With OnHover the painter underlines only while its hover argument is true.
		/// </summary>
		private EnLinkUnderline linkUnderline = EnLinkUnderline.OnHover;

		public bool Enabled
		{
			get { return enabled; }
			set { enabled = value; }
		}

		public bool LinkVisited
		{
			get
			{
				return linkVisited;
			}
			set
			{
				linkVisited = value;
			}
		}

		private bool linkVisited;

		public bool WordWrap
		{
			get { return wordWrap; }
			set { wordWrap = value; }
		}

		private bool wordWrap = true;

		private Image linkImage;
		private bool enabled = true;
		private bool navigateToUrl;

		/// <summary>
		/// The painter takes hover as its own argument and does not read this field.
		/// </summary>
		internal bool Hover;

		public Size ImageSize
		{
			get
			{
				return imageSize;
			}
			set
			{
				imageSize = value;
			}
		}

		public string Url
		{
			get
			{
				return url;
			}
			set
			{
				url = value;
			}
		}

		public string Text
		{
			get
			{
				return text;
			}
			set
			{
				text = value;
			}
		}

		public EnLinkUnderline LinkUnderline
		{
			get { return linkUnderline; }
			set { linkUnderline = value; }
		}

		public Color LinkColor
		{
			get
			{
				return linkColor;
			}
			set
			{
				linkColor = value;
			}
		}

		public Color LinkColorHover
		{
			get
			{
				return linkColorHover;
			}
			set
			{
				linkColorHover = value;
			}
		}


		public Color LinkColorDisabled
		{
			get
			{
				return linkColorDisabled;
			}
			set
			{
				linkColorDisabled = value;
			}
		}

		public Color LinkColorVisited
		{
			get
			{
				return linkColorVisited;
			}
			set
			{
				linkColorVisited = value;
			}
		}



		private string text;
		private string url;

		public bool NavigateToUrl
		{
			get
			{
				return navigateToUrl;
			}
			set
			{
				navigateToUrl = value;
			}
		}

		public Padding PaddingText
		{
			get { return paddingText; }
			set { paddingText = value; }
		}

		public Point ImageOffset
		{
			get { return imageOffset; }
			set { imageOffset = value; }
		}
		#endregion

		public Image Image
		{
			get { return linkImage; }
			set { linkImage = value; }
		}

		#region Rec

		/// <summary>
		/// An empty BoundsImage makes the painter skip the image, and a Bounds width of 1 or less
		/// makes it skip the text.
		/// </summary>
		internal Rectangle Bounds = Rectangle.Empty;
		internal Rectangle BoundsImage = Rectangle.Empty;
		#endregion
		#region ctor

		/// <summary>
		/// Both shorter constructors chain here with empty strings, so Text and Url start as ""
		/// rather than null.
		/// </summary>
		public HyperlinkDescription()
			: this( "", "" )
		{

		}

		public HyperlinkDescription( string text )
			: this( text, "" )
		{
		}

		public HyperlinkDescription( string text, string url )
		{
			this.text = text;
			this.url = url;
		}

		#endregion
	}
}
