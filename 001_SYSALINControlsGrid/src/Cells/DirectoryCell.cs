/*
 * Marks a grid cell as standing for a directory and stores that directory's path beside the cell's
 * display text.
 */
using SYSALIN.Controls.Grid.Data;

namespace SYSALIN.Controls.Grid.Cells
{
    public class DirectoryCell : TreeListCell
    {
        public string DirectoryPath { get; set; }

        
        public DirectoryCell() : base()
        {
        }
        public DirectoryCell(string text, string path)
            : base(text)
        {
            DirectoryPath = path;
        }
    }
}
