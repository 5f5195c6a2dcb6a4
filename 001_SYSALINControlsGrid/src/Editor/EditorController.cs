/*
 * Bundles the tree list, the edited cell and the host panel that an editor receives in Initialize.
 * Only code in this assembly can create one.
 */
using System.Windows.Forms;
using System.ComponentModel;
using SYSALIN.Controls.Grid.Data;

namespace SYSALIN.Controls.Grid.Editor
{
    public class EditorController
    {
        private TreeListView treeListView;
        private TreeListCell cell;
        private EditorHost host;

        public TreeListCell Cell
        {
            get { return cell; }
        }

        public TreeListView TreeListView
        {
            get { return treeListView; }
        }


        public EditorHost Host
        {
            get { return host; }
        }

        internal EditorController(TreeListView treeListView, TreeListCell cell, EditorHost host)
        {
            this.treeListView = treeListView;
            this.cell = cell;
            this.host = host;
        }
    }
}
