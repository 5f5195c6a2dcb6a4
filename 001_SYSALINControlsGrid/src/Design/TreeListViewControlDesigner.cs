namespace SYSALIN.Controls.Grid.Design
{
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using Data;
    using SYSALIN.Controls.Grid.Columns;

    public class TreeListViewControlDesigner : ControlDesigner
    {
        private TreeListView treeList;
        private bool dirty = false;
        private TreeListColumn lastSelectedColumn;

        /// <summary>
        /// Listing the columns as associated components lets the designer copy and delete them
        /// together with the grid.
        /// </summary>
        public override ICollection AssociatedComponents
        {
            get
            {
                ArrayList list = new ArrayList(base.AssociatedComponents);

                foreach (TreeListColumn col in TreeListViewControl.Columns)
                {
                    list.Add(col);
                }
       
                return list;
            }
        }

        /// <summary>
        /// Gets the collection of design time action lists. 
        /// </summary>
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                return new DesignerActionListCollection()
                {
                    new TreeListViewDesignerActionList(this.Component)
                };
            }
        }

        /// <summary>
        /// Property to fastly get the Grid control 
        /// </summary>
        private TreeListView TreeListViewControl
        {
            get
            {
                return this.Control as TreeListView;
            }
        }
        
        /// <summary>
        /// Initialize method
        /// </summary>
        /// <param name="component">Associated control</param> 
        public override void Initialize(IComponent component)
        {
            // Let base class do standard processing
            base.Initialize(component);
            treeList = component as TreeListView;

            IComponentChangeService ccs = (IComponentChangeService)GetService(typeof(IComponentChangeService));
            // With this subscription, a column deleted in the designer is also removed from the
            // grid.
            ccs.ComponentRemoving += new ComponentEventHandler(ccs_ComponentRemoving);
        }

        /// <summary>
        /// Unsubscribes from the component change service, which outlives the designer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                IComponentChangeService ccs = (IComponentChangeService)GetService(typeof(IComponentChangeService));
                if (ccs != null)
                    ccs.ComponentRemoving -= new ComponentEventHandler(ccs_ComponentRemoving);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Occurs when a control is removed from collection
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">ComponentEventArgs</param>
        private void ccs_ComponentRemoving(object sender, ComponentEventArgs e)
        {
            // Check if the component removed is a grid column
            if (!(e.Component is TreeListColumn))
                return;

            // Runs before the component leaves the container, so the grid's Columns does not keep
            // a reference to a deleted column.
            treeList.Columns.Remove(e.Component as TreeListColumn);
        }

        /// <summary>
        /// Checks if the point is over a column header or header cell
        /// </summary>
        /// <param name="point">Mouse position</param>
        /// <returns>true, if contained in control</returns>
        protected override bool GetHitTest(Point point)
        {
            // The designer passes screen coordinates, while header and column bounds are in client
            // coordinates.
            point = Control.PointToClient(point);

            // if it is over a column header, we'll manage it here, otherwise let base continue to deal with it.
            if (TreeListViewControl.ShowColumnHeaders
                && TreeListViewControl.Columns.Count > 0
                && point.Y <= TreeListViewControl.GetRenderContext().ColumnHeaders.Bottom
                && point.Y >= TreeListViewControl.GetRenderContext().ColumnHeaders.Top)
            {
                // A hit spans from the first column's left edge up to the total visible width; for
                // example, visible widths of 100 and 80 accept X up to 180, and clicks further
                // right fall through to the base.
                if (point.X >= TreeListViewControl.Columns[0].Bounds.X &&
                    point.X <= TreeListViewControl.Columns.GetVisibleColumnsWidth())
                {
                    // Marks the click as handled here so OnMouseDragEnd selects the column instead
                    // of running the base drag logic.
                    dirty = true;
                    // May be null; OnMouseDragEnd then skips the selection.
                    lastSelectedColumn = TreeListViewControl.Columns.GetColumnByXCoord(point.X);
                    return true;
                }
            }

            // Reset so that a later drag end outside the header goes to the base handler.
            dirty = false;
            return base.GetHitTest(point);
        }

        protected override void OnMouseDragEnd(bool cancel)
        {
            if (dirty)
            {
                IComponentChangeService ccs = (IComponentChangeService)GetService(typeof(IComponentChangeService));

                try
                {
                    // Announces a Columns change so the designer re-serializes after a header
                    // click or drag; any exception is swallowed so that selection still happens.
                    ccs.OnComponentChanged(TreeListViewControl, TypeDescriptor.GetProperties(TreeListViewControl)["Columns"], null, null);
                }
                catch { }

                if (lastSelectedColumn == null)
                    return;

                // select the last clicked column
                ISelectionService selectionService = GetService(typeof(ISelectionService)) as ISelectionService;

                // Selecting the column shows its properties in the property grid instead of the
                // grid's.
                selectionService.SetSelectedComponents(new[] { lastSelectedColumn }, SelectionTypes.Click);
            }
            else
            {
                base.OnMouseDragEnd(cancel);
            }
        }
    }
}
