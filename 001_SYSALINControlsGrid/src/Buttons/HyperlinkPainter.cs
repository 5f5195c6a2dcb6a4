/*
 * Draws hyperlink text with GDI+ in two ways: from a HyperlinkDescription, which also draws its
 * image, or from loose arguments. Both overloads apply the same rules. Text is underlined when the
 * mode is Always, or when it is OnHover and hover is true. The colour is the hover colour if
 * hovered, else the visited colour if visited, else the normal colour. Text is trimmed with an
 * ellipsis, centred vertically, and kept to one line when word wrap is off.
 */
using System.Drawing;

namespace SYSALIN.Controls.Grid.Buttons
{
	public class HyperLinkPainter
	{
		public static void Paint( Graphics g, HyperlinkDescription linkDescription, bool hover, StringAlignment stringAlignment )
		{
			// The image is drawn before the text and even when the text is later skipped, so Image
			// must be set whenever BoundsImage is non-empty.
			if ( !linkDescription.BoundsImage.IsEmpty )
			{
				g.DrawImage( linkDescription.Image, linkDescription.BoundsImage );
			}

			// Copying GenericTypographic keeps the changes below off the shared instance.
			StringFormat format = new StringFormat( StringFormat.GenericTypographic );
			format.Trimming = StringTrimming.EllipsisCharacter;
			format.LineAlignment = StringAlignment.Center;
			format.Alignment = stringAlignment;

			if ( !linkDescription.WordWrap )
			{
				format.FormatFlags |= StringFormatFlags.NoWrap;
			}

			FontStyle fs = FontStyle.Regular;

			if ( linkDescription.LinkUnderline == EnLinkUnderline.Always )
			{
				fs = FontStyle.Underline;
			}
			else if ( linkDescription.LinkUnderline == EnLinkUnderline.OnHover )
			{
				if ( hover )
				{
					fs = FontStyle.Underline;
				}
			}

			Font font = new Font( linkDescription.LinkFont, fs );

			Color textColor = linkDescription.LinkColor;

			if ( linkDescription.LinkVisited )
			{
				textColor = linkDescription.LinkColorVisited;
			}

			// Hover is checked last, so a visited link under the mouse gets the hover colour.
			if ( hover )
			{
				textColor = linkDescription.LinkColorHover;
			}

			using ( format )
			using ( font )
			using ( SolidBrush sb = new SolidBrush( textColor ) )
			{
				// This check sits inside the using block, so the format, font and brush are still
				// disposed when nothing is drawn.
				if ( linkDescription.Bounds.Width <= 1 )
				{
					return;
				}
				g.DrawString( linkDescription.Text, font, sb, linkDescription.Bounds, format );
			}
		}

		/// <summary>
		/// Same rules as the first overload, but with no image and with every value passed in by
		/// the caller.
		/// </summary>
		public static void Paint( Graphics g, Rectangle bounds, Font font, EnLinkUnderline linkUnderline, bool hover, bool visited, Color linkColor, Color linkColorHover, Color linkColorVisited, StringAlignment stringAlignment, string text, bool wordWrap )
		{
			StringFormat format = new StringFormat( StringFormat.GenericTypographic );
			format.Trimming = StringTrimming.EllipsisCharacter;
			format.LineAlignment = StringAlignment.Center;
			format.Alignment = stringAlignment;

			if ( !wordWrap )
			{
				format.FormatFlags |= StringFormatFlags.NoWrap;
			}

			FontStyle fs = FontStyle.Regular;

			if ( linkUnderline == EnLinkUnderline.Always )
			{
				fs = FontStyle.Underline;
			}
			else if ( linkUnderline == EnLinkUnderline.OnHover )
			{
				if ( hover )
				{
					fs = FontStyle.Underline;
				}
			}

			Font linkFont = new Font( font, fs );

			Color textColor = linkColor;

			if ( visited )
			{
				textColor = linkColorVisited;
			}

			if ( hover )
			{
				textColor = linkColorHover;
			}

			using ( format )
			using ( linkFont )
			using ( SolidBrush sb = new SolidBrush( textColor ) )
			{
				if ( bounds.Width <= 1 )
				{
					return;
				}
				g.DrawString( text, linkFont, sb, bounds, format );
			}
		}

	}

}
