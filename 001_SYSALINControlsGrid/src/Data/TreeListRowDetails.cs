/*
 * Holds the settings of a row's detail area: a height of 50 pixels, an expansion indicator height
 * of 8, expanded by default, and a string-keyed bag of arbitrary data, with no validation or
 * change notification.
 */
using System.Collections.Generic;

namespace SYSALIN.Controls.Grid.Data
{
    public class TreeListRowDetails
    {
        int height = 50;
        int expansionIndicatorHeight = 8;
        bool isExpanded = true;
        Dictionary<string, object> data = new Dictionary<string, object>();
        
        public int Height
        { get { return height; } set { height = value; } }
        public int ExpansionIndicatorHeight
        { get { return expansionIndicatorHeight; } set { expansionIndicatorHeight = value; } }
        public bool IsExpanded { get { return isExpanded; } set { isExpanded = value; } }
        public Dictionary<string, object> Data
        {
            get { return data; }
            set
            {
                // Replaces the whole dictionary; entries of the previous one are not carried over.
                data = value;
            }
        }
    }
}
