/*
 * Holds one grid cell's value, image, colors and offsets, and paints the cell. The cell finds its
 * view through its parent row. It takes formatting, alignment, wrapping and the column filter from
 * its parent column. Paint lays out the image and text from the indention and expansion width and
 * records where the text starts in xPosText. GetFullWidth later reuses that position to report the
 * cell's full width. The mouse, key and edit handlers are empty virtual hooks for derived cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using SYSALIN.Controls.Grid.Filter;

namespace SYSALIN.Controls.Grid.Data
{
	/// <summary>
	/// Represents a single cell in any row.
	/// </summary>
	public class TreeListCell : TreeListElement, IDataElement
	{
		#region private members

		/// <summary>
		/// Set through ParentRow. The cell's view and selection index both come from this row, so a
		/// cell without a row has no view.
		/// </summary>
		private TreeListRow parentRow;
		private TreeListColumn parentColumn;
		protected int height = 0;

		private object value;
		private Image cellImage;
		private Color backColor = Color.Empty;
		private Color foreColor = Color.Empty;
		/// <summary>
		/// Null means the cell has no font of its own. The first Paint call stores the font passed
		/// in, and later calls keep using that stored font.
		/// </summary>
		private Font cellFont = null;
		private bool wordWrap = false;
		private int imageOffSetVertical = 3;
		private int textOffSetVertical = 3;
		private int textOffSetHorizontal = 6;
		private int imageOffSetHorizontal = 3;

		/// <summary>
		/// Left edge of the text in view coordinates. Paint rewrites it on each call and
		/// GetFullWidth reads it, so it stays zero until the cell has been painted once.
		/// </summary>
		private int xPosText = 0;

		#endregion

		#region properties
		public int Height
		{
			get
			{
				return height;
			}
			set
			{
				height = value;
			}
		}

		public bool WordWrap
		{
			get
			{
				return wordWrap;
			}
			set
			{
				if (wordWrap == value)
					return;
				wordWrap = value;
				// Before the cell belongs to a row with a view, the flag is only stored. With a
				// view, the control repaints.
				if (TreeListView == null)
					return;
				TreeListView.Invalidate();
			}
		}

		public Image CellImage
		{
			get { return cellImage;}
			set { cellImage = value; }
		}

		public Font CellFont
		{
			get { return cellFont; }
			set { cellFont = value; }
		}

		/// <summary>
		/// Is replaced by ImageOffsetHorizontal, wrong naming here
		/// </summary>
		[Obsolete("Is replaced by ImageOffsetHorizontal, wrong naming here")]
		public int ImageOffSetVertical
		{
			get { return imageOffSetVertical; }
			set { imageOffSetVertical = value; }
		}

		/// <summary>
		/// Is replaced by TextOffsetHorizontal, wrong naming here
		/// </summary>
		[Obsolete("Is replaced by TextOffsetHorizontal, wrong naming here")]
		public int TextOffSetVertical
		{
			get { return textOffSetVertical; }
			set { textOffSetVertical = value; }
		}

		public int ImageOffSetHorizontal
		{
			get { return imageOffSetHorizontal; }
			set { imageOffSetHorizontal = value; }
		}

		public int TextOffSetHorizontal
		{
			get { return textOffSetHorizontal; }
			set { textOffSetHorizontal = value; }
		}

		public override int SelectionIndex
		{
			get
			{
				// Returns the row's index, so a value assigned here is stored in the base field
				// but not returned by this getter.
				return ParentRow.SelectionIndex;
			}
			internal set
			{
				base.SelectionIndex = value;
			}
		}

		/// <summary>
		/// Gets the TreeListView.
		/// </summary>
		public override TreeListView TreeListView
		{
			// The view is taken from the parent row and assignments are ignored.
			get
			{
				if (parentRow == null)
					return null;
				return parentRow.TreeListView; 
			}
			set { }
		}

		public virtual object Value
		{
			get 
			{
				// Null is replaced by an empty string and stored, so this getter does not return
				// null.
				if (value == null)
					value = "";
				return value;
			}
			set { this.value = value; }
		}

		public virtual string Text
		{
			get
			{
				
				string standardText = Value.ToString();
				string formattedText;
				// With a column format string, Value becomes argument 0 of string.Format. For
				// example, "{0:N2}" with 1234.5 gives "1,234.50" under an English culture. A
				// malformed format string is rethrown as an ArgumentException.
				if (ParentColumn != null && !string.IsNullOrEmpty(ParentColumn.FormatString))
				{
					try
					{
						formattedText = string.Format(ParentColumn.FormatString, Value);
					}
					catch (Exception ex)
					{

						throw new ArgumentException("Invalid Format-String defined", ex);
					}
				
					
				}
				else
				{
					return standardText;
				}
				return formattedText;
			}
		}

		public TreeListRow ParentRow
		{
			get 
			{ 
				return parentRow; 
			}
			internal set
			{
				parentRow = value;
			}
		}

		public TreeListColumn ParentColumn
		{
			get
			{
				return parentColumn;
			}

			internal set
			{
				parentColumn = value;
			}
		}

		public Color BackColor
		{
			get { return backColor; }
			set { backColor = value; }
		}

		public Color ForeColor
		{
			get { return foreColor; }
			set { foreColor = value; }
		}

		#endregion

		#region constructors
		public TreeListCell()
		{
			value = "";
			backColor = Color.Empty;
			foreColor = Color.Empty;			
		}

		public TreeListCell(object value)
			: this()
		{
			this.value = value;
		}

		public TreeListCell(object value, Image image)
			: this(value)
		{
			cellImage = image;
		}
		#endregion

		#region public methods

		public virtual void PaintBackground(Graphics g, Rectangle bounds)
		{
			// Does nothing unless the bounds are visible and the view uses single-cell selection.
			if (!g.IsVisible(bounds) || TreeListView.SelectionType != SelectionType.Cell)
				return;

			// Inset by one pixel at the top and right, so the fill stays inside the vertical line
			// that PaintGridLines draws at Right - 1.
			Rectangle innerBounds = Rectangle.FromLTRB(bounds.Left, bounds.Top + 1, bounds.Right - 1, bounds.Bottom);
			// Selection takes precedence over BackColor. A selected cell in a column with
			// ShowCellSelection off falls through to its own back color.
			if (IsSelected && ParentColumn.ShowCellSelection)
			{
				if (TreeListView.ShowSelection)
					TreeListView.Renderer.PaintSelectedElement(g, this, innerBounds, TreeListView.SelectionBackColor);
			}
			else if (backColor != Color.Empty)
			{
				using (SolidBrush brush = new SolidBrush(BackColor))
				{
					g.FillRectangle(brush, innerBounds);
				}
			}

			// Drawn on the full bounds, and only for the view's active element while the view
			// shows focus rectangles.
			if (!(TreeListView.ActiveElement == this && TreeListView.ShowFocusRectangle))
				return;

			TreeListView.Renderer.PaintFocusRectangle(g, bounds);
		}

		public virtual void PaintGridLines(Graphics g, Rectangle bounds)
		{
			// Draws only the right edge, one pixel inside the bounds.
			using (var p = new Pen(TreeListView.GridLineColorVertical))
			{
				g.DrawLine(p,
					bounds.Right - 1,
					bounds.Top,
					bounds.Right - 1,
					bounds.Bottom);
			}
		}

		public virtual void Paint(Graphics g, Font font, SolidBrush textBrush, Rectangle bounds, int indention, int expansionWidth)
		{

			#region initialize

			// Example: indention 10, ImageOffSetHorizontal 3 and expansionWidth 16 give xOffset 29
			// and xPosText = bounds.Left + 29.
			int xOffset = indention + imageOffSetHorizontal + expansionWidth;
			xPosText = bounds.Left + xOffset;

			// The extra 6 pixels change only xOffset, which the right-to-left image and text
			// layout use; xPosText is already fixed.
			if (expansionWidth > 0)
				xOffset += 6;

			bool textRightToLeft = TreeListView.RightToLeft == RightToLeft.Yes;

			#endregion

			#region draw image

			if (CellImage != null)
			{
				// Images are drawn and given space only in near-aligned columns. With center or
				// far alignment, the image is skipped entirely.
				if (ParentColumn.AlignCellHorizontal == StringAlignment.Near)
				{
					int yPos = bounds.Y + (bounds.Height) / 2 - CellImage.Height / 2;

					if (!textRightToLeft)
					{
						// The image is drawn only if it fits fully before the right edge, so a
						// narrow column shows no clipped image.
						if (bounds.Right > xPosText + CellImage.Width)
						{
							g.DrawImage(CellImage, new Rectangle(xPosText, yPos, CellImage.Width, CellImage.Height));
						}
					}
					else
					{
						int xRight = bounds.Right - xOffset - cellImage.Width;

						if (bounds.Left < xRight)
							g.DrawImageUnscaled(CellImage, xRight, yPos);
					}

					// Both positions move past the image and the gap. For example, a 16-pixel
					// image with TextOffSetHorizontal 6 moves the text 22 pixels right.
					xOffset += cellImage.Width + textOffSetHorizontal;
					xPosText += CellImage.Width + textOffSetHorizontal;
				}
			}
			else
			{
				// Without an image, the text starts TextOffSetHorizontal past the indention
				// instead of ImageOffSetHorizontal. With the defaults 6 and 3, that is 3 pixels
				// further right.
				xPosText += textOffSetHorizontal;
				xPosText -= imageOffSetHorizontal;
			}

			#endregion

			#region initialize

			StringFormat stringFormat = new StringFormat(StringFormat.GenericTypographic);
			stringFormat.Trimming = StringTrimming.EllipsisCharacter;
			// Wrapping stays off unless the column or the cell enables it.
			if (!ParentColumn.WordWrap && !wordWrap)
			{
				stringFormat.FormatFlags = StringFormatFlags.NoWrap;
			}

			stringFormat.LineAlignment = StringAlignment.Center;
			stringFormat.Alignment = ParentColumn.AlignCellHorizontal;
			if (textRightToLeft)
			{
				stringFormat.FormatFlags = StringFormatFlags.DirectionRightToLeft;
			}

			if (cellFont == null)
			{
				cellFont = font;
			}
			#endregion
			
			if (!textRightToLeft)
			{
				#region draw text

				// Far-aligned text keeps TextOffSetHorizontal pixels free at the right edge,
				// matching the left padding.
				int trailingSpace = stringFormat.Alignment == StringAlignment.Far ? textOffSetHorizontal : 0;

				RectangleF textBounds = RectangleF.FromLTRB(xPosText,
						bounds.Top + 1,
						bounds.Right - trailingSpace,
						bounds.Bottom);

				// Filter rows get no highlight. For other rows, each trace-mode filter with a
				// non-empty value renders its highlight first, so the text is drawn on top of it.
				if (!(ParentRow is TreeListFilterRow))
				{
					IEnumerable<FilterBase> toTraceFilters = GetFilters();

					foreach (var filter in toTraceFilters)
					{
						var filterValue = filter.Value == null ? "" : filter.Value.ToString();
						if(!string.IsNullOrEmpty(filterValue))
							filter.TraceSettings.Render(g, this.Text, cellFont, stringFormat, textBounds, filterValue);

					}
					
				}


				// A text area one pixel wide or less is skipped. The format is disposed here
				// because this path returns before the disposal at the end.
				if (textBounds.Width <= 1)
				{
					stringFormat.Dispose();
					return;
				}
					
				g.DrawString(
					this.Text,
					cellFont,
					textBrush,
					textBounds,
					stringFormat);

				#endregion
			}
			else
			{
				#region draw text for right to left

				//right to left text, display text from right to left				
				TextFormatFlags flags = TextFormatFlags.EndEllipsis
					| TextFormatFlags.NoPrefix
					| TextFormatFlags.Right
					| TextFormatFlags.RightToLeft
					| TextFormatFlags.VerticalCenter
					| TextFormatFlags.PreserveGraphicsClipping
					| TextFormatFlags.PreserveGraphicsTranslateTransform
					| TextFormatFlags.NoPadding;

				// This path uses TextRenderer with the view's font and the brush color rather than
				// CellFont, and its box ends xOffset pixels before the right edge.
				Rectangle rectangle = Rectangle.FromLTRB(xPosText - xOffset + 13,
					bounds.Top + 1,
					bounds.Right - xOffset,
					bounds.Bottom);

				TextRenderer.DrawText(g, this.Text, TreeListView.Font, rectangle, textBrush.Color, flags);
				#endregion
			}
			stringFormat.Dispose();

			
		}

		/// <summary>
		/// Collects the filters whose matches are highlighted: the view's global filter first, then
		/// the column's filter, each only if it is applied and in trace mode. Without a view, the
		/// list is empty.
		/// </summary>
		private List<FilterBase> GetFilters()
		{
			var result = new List<FilterBase>();
			var treeListView = this.TreeListView;
			if(treeListView != null)
			{
				if(treeListView.GlobalFilter != null && treeListView.GlobalFilter.IsApplied && treeListView.GlobalFilter.IsTraceMode)
				{
					result.Add(treeListView.GlobalFilter);
				}

				if(ParentColumn != null && ParentColumn.Filter != null && ParentColumn.Filter.IsApplied && ParentColumn.Filter.IsTraceMode)
				{
					result.Add(ParentColumn.Filter);
				}
			}

			return result;
		}

		public virtual void OnEdit()
		{

		}

		public virtual void OnKeyDown(Keys keys)
		{

		}

		public virtual void OnMouseDown(MouseEventArgs e)
		{

		}


		/// <summary>
		/// returns the parent row of the cell.
		/// </summary>
		/// <returns>TreeListRow</returns>
		public TreeListRow GetRow()
		{
			return ParentRow;
		}

		public virtual void OnKeyPress(KeyPressEventArgs e)
		{

		}

		/// <summary>
		/// Copy the cell to another cell.
		/// </summary>
		public TreeListCell Copy()
		{
			// Only the value and the image carry over. Colors, font, offsets, wrapping and parent
			// links stay at their defaults.
			return new TreeListCell(Value, CellImage);
		}

		/// <summary>
		/// Fullwidth meens that it returns the width of text, icon and expansionNode no matter if its wider than the appliedWidth of the ParentColumn
		/// </summary>
		internal int GetFullWidth()
		{
			// Text start relative to the column's left edge, plus the measured text width. For
			// example, column left 100, xPosText 132 and text width 50 give 82. The result depends
			// on the last Paint having run.
			return xPosText - ParentColumn.Bounds.Left + TextRenderer.MeasureText(this.Text, CellFont).Width;
		}
		#endregion
		#region Events

		public virtual void OnMouseHover(MouseEventArgs e)
		{

		}

		public virtual void OnMouseUp(MouseEventArgs e)
		{

		}

		public virtual void OnMouseClick(MouseEventArgs e)
		{

		}

		public virtual void OnMouseLeave(MouseEventArgs e)
		{

		}

		#endregion
	}
}
