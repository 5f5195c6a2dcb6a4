/*
 * Marks a grid cell as standing for a file and stores that file's path beside the cell's display
 * text.
 */
using SYSALIN.Controls.Grid.Data;

namespace SYSALIN.Controls.Grid.Cells
{
    public class FileCell : TreeListCell
    {
        public string FilePath { get; set; }

        public FileCell() : base()
        {
        }

        public FileCell(string text, string path)
            : base(text)
        {
            FilePath = path;
        }
    }
}
