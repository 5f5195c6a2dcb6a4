using System;
using SYSALIN.Controls.Grid.Data;

namespace SYSALIN.Controls.Grid.Cells
{
    /// <summary>
    /// A cell that shows a DateTime value with its own format string, the short date ("d") unless
    /// the column gives one.
    /// </summary>
    public class DateTimeCell : TreeListCell
    {
        private string formatString = "d";

        public string FormatString
        {
            get { return formatString; }
            set { formatString = value; }
        }

        /// <summary>
        /// Values that are not a DateTime, e.g. an empty cell, keep the plain text.
        /// </summary>
        public override string Text
        {
            get
            {
                if (Value is DateTime)
                    return ((DateTime)Value).ToString(formatString);
                return base.Text;
            }
        }
    }
}
