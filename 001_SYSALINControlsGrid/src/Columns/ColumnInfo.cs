/*
 * Pairs a TreeListColumn reference with a separate visibility flag, held as plain fields with no
 * validation or change notification.
 */
namespace SYSALIN.Controls.Grid.Columns
{
    using Data;

    public class ColumnInfo
    {
        private TreeListColumn column;
        private bool visible;

        public TreeListColumn Column
        {
            get { return column; }
            set { column = value; }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }
    }
}
