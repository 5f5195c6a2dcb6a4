using System.Drawing;

namespace SYSALIN.Controls.Grid.Util
{
    /// <summary>
    /// Drawing helpers.
    /// </summary>
    public static class GraphicUtil
    {
        /// <summary>
        /// The rectangle with the given margins taken off each side; negative margins enlarge it.
        /// </summary>
        public static Rectangle GetRectangle(Rectangle rect, int left, int right, int top, int bottom)
        {
            return new Rectangle(rect.X + left, rect.Y + top, rect.Width - left - right, rect.Height - top - bottom);
        }
    }
}
