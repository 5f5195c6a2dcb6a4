using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using SYSALIN.Controls.Grid.Util;


namespace SYSALIN.Controls.Grid.Filter
{
    /// <summary>
    /// Contains settings that are used when searching for a text that is supposed to be traced in the cell's text (used when searching for any string-criteria)
    /// </summary>
    public class TextTraceSettings
    {
        //--- field(s) ---
        Color backColor1 = Color.FromArgb( 255, 255, 188 );
        Color backColor2 = Color.FromArgb( 255, 255, 188 );
        Padding padding = new Padding( 2 );
        StringComparison comparisonMethod = StringComparison.OrdinalIgnoreCase;

        /// <summary>
        /// Specifies the color to be used when rendering the text (and its left element).
        /// </summary>
        public Color BackColor1
        {
            get{return backColor1;}
            set { backColor1 = value; }
        }

        /// <summary>
        /// Specifies the color to be used when rendering the text (and its right element).
        /// </summary>
        public Color BackColor2
        {
            get{return backColor2;}
            set { backColor2 = value; }
        }

        /// <summary>
        /// Specifies the padding values to be used when rendering the text.
        /// </summary>
        public Padding Padding
        {
            get{return padding;}
            set { padding = value; }
        }

        /// <summary>
        /// Specifies the concept that is supposed to be applied when comparing 'this.filterValue' and 'value' (e.g. 'String.OrdinalIgnoreCase').
        /// </summary>
        public StringComparison ComparisonMethod
        {
            get {return comparisonMethod;}
            set { comparisonMethod = value; }
        }

        /// <summary>
        /// Renders the trace marker for the 'filterValue''s occurance within 'text' in the spcified rectangle.
        /// </summary>
        /// <param name="g">The graphics object into which the texts are supposed to be drawn.</param>
        /// <param name="text">The text to evaluate.</param>
        /// <param name="cellFont">The cell's font.</param>
        /// <param name="sf">The <see cref="StringFormat"/> object required for text rendering.</param>
        /// <param name="cellRect">The bounds of the cell.</param>
        /// <param name="filterValue">The value that is supposed to be traced within 'text'</param>
        public virtual void Render( Graphics g, string text, Font cellFont, StringFormat sf, RectangleF cellRect, string filterValue )
        {
            // Only the first occurrence is highlighted, compared using ComparisonMethod.
            int matchIndex = text.IndexOf( filterValue, ComparisonMethod );

            // draw overlays
            if (matchIndex > -1)
            {
                // The range is measured in the same font, bounds and format as the cell text so
                // the marker lines up with the drawn glyphs.
                var ranges = new CharacterRange[] { new CharacterRange( matchIndex, filterValue.Length ) };

                sf.SetMeasurableCharacterRanges( ranges );

                // The padding values are passed negated.
                Rectangle rec = GraphicUtil.GetRectangle(
                    Rectangle.Round(g.MeasureCharacterRanges( text, cellFont, cellRect, sf )[ 0 ].GetBounds( g )),
                    -Padding.Left, -Padding.Right, -Padding.Top, -Padding.Bottom);

                // With equal colors, as by default, the gradient is a solid fill.
                using (var b = new LinearGradientBrush( rec, BackColor1, BackColor2, LinearGradientMode.Horizontal ))
                    g.FillRectangle( b, rec );
            }
        }
    }
}
