/*
 * Holds the text, image and tag of one drop-down pick. The list fills these from the row's first
 * cell, and ExComboBox copies Text and Tag onto itself.
 */
using System.Drawing;

namespace SYSALIN.Controls.Grid.DropDown
{
    public class DropDownSelection
    {
        private string text;
        private Image image;
        private object tag;

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public Image Image
        {
            get { return image; }
            set { image = value; }
        }

        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        public DropDownSelection(string text, Image image, object tag)
        {
            this.text = text;
            this.image = image;
            this.tag = tag;
        }
    }
}
