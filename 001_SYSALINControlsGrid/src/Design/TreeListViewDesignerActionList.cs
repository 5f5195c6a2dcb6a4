namespace SYSALIN.Controls.Grid.Design
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Windows.Forms.Design;
    using SYSALIN.Controls.Grid.Data;
    using SYSALIN.Controls.Grid.Columns;

    /// <summary>
    /// Smart-tag list for TreeListView: each entry adds one column of a given type through the
    /// designer host.
    /// </summary>
    public class TreeListViewDesignerActionList : DesignerActionList
    {
        /// <summary>
        /// Property  to get/set associated Grid instance.
        /// </summary>
        private TreeListView Grid
        {
            get
            {
                return (TreeListView)Component;
            }
            set
            {
                SetProperty("Grid", value);
            }
        }

        /// <summary>
        /// Property to get the Control Designer
        /// </summary>
        private TreeListViewControlDesigner Designer
        {
            get
            {
                // Assumes the grid is sited in a container that is also an IDesignerHost;
                // otherwise the cast throws.
                return (TreeListViewControlDesigner)((IDesignerHost)(Grid.Site.Container)).GetDesigner(Grid);
            }
        }

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="component"></param>
        public TreeListViewDesignerActionList(IComponent component)
            : base(component)
        {
        }

        /// <summary>
        /// Internal method to set a property value
        /// </summary>
        /// <param name="propertyName">property to set</param>
        /// <param name="value">property value</param>
        private void SetProperty(string propertyName, object value)
        {
            // Setting through the property descriptor lets the designer record the change for undo
            // and serialization, which a direct assignment would not.
            TypeDescriptor.GetProperties(Grid)[propertyName].SetValue(Grid, value);
        }

        /// <summary>
        /// Adds a new colum to the GridControl
        /// </summary>
        /// <param name="type">column type</param>
        private void AddNewColumn(Type type)
        {
            IDesignerHost dh = GetService(typeof(IDesignerHost)) as IDesignerHost;
            IComponentChangeService cc = (IComponentChangeService)GetService(typeof(IComponentChangeService));

            // The transaction groups creating the column and changing the collection into a single
            // undo step.
            DesignerTransaction dt = dh.CreateTransaction("Add new column");
            // Changing must be announced before the add and Changed after it, so the designer can
            // snapshot Columns for undo and re-serialize the collection.
            cc.OnComponentChanging(Grid, TypeDescriptor.GetProperties(Grid)["Columns"]);
            // CreateComponent sites the new column in the design container, so it gets a name and
            // appears in the generated code.
            Grid.Columns.Add(dh.CreateComponent(type) as TreeListColumn);
            cc.OnComponentChanged(Grid, TypeDescriptor.GetProperties(Grid)["Columns"], null, null);
            dt.Commit();
            // Repaints the grid so the new column header shows at once.
            Grid.Refresh();
        }

        /// <summary>
        /// Addds a default column, example for how one can add own columns via code at design-time
        /// the best way would be to extend this list via own methods etc
        /// </summary>
        private void AddDefaultColumn()
        {
            AddNewColumn(typeof(TreeListColumn));
        }
        private void AddBoolImageColumn()
        {
            AddNewColumn(typeof(BoolImageColumn));
        }
        private void AddDateTimeColumn()
        {
            AddNewColumn(typeof(TreeListDateTimeColumn));
        }
        private void AddProgressColumn()
        {
            AddNewColumn(typeof(TreeListProgressBarColumn));
        }
        private void AddHyperlinkContainerColumn()
        {
            AddNewColumn(typeof(TreeListHyperlinkContainerColumn));
        }
        private void AddButtonColumn()
        {
            AddNewColumn(typeof(TreeListButtonColumn));
        }
        private void AddHyperlinkColumn()
        {
            AddNewColumn(typeof(TreeListHyperlinkColumn));
        }
        private void AddImageColumn()
        {
            AddNewColumn(typeof(TreeListImageColumn));
        }
        private void AddHeaderDetailColumn()
        {
            AddNewColumn(typeof(TreeListHeaderDetailColumn));
        }

        /// <summary>
        /// Gets the action list items to be displayed in the Actions list
        /// </summary>
        /// <returns></returns>
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            // Entries appear in this order, and method names are found by reflection, so renaming
            // an Add method without changing its string breaks that entry.
            return new DesignerActionItemCollection()
            {
                new DesignerActionHeaderItem("Add Columns"),
                new DesignerActionMethodItem(this, "AddDefaultColumn", "Default-Column"),
                new DesignerActionMethodItem(this, "AddBoolImageColumn", "BoolImage-Column"),
                new DesignerActionMethodItem(this, "AddButtonColumn", "Button-Column"),
                new DesignerActionMethodItem(this, "AddDateTimeColumn", "DateTime-Column"),
                new DesignerActionMethodItem(this, "AddHeaderDetailColumn", "HeaderDetail-Column"),
                new DesignerActionMethodItem(this, "AddHyperlinkColumn", "Hyperlink-Column"),
                new DesignerActionMethodItem(this, "AddHyperlinkContainerColumn", "HyperlinkContainer-Column"),
                new DesignerActionMethodItem(this, "AddImageColumn", "Image-Column"),
                new DesignerActionMethodItem(this, "AddProgressColumn", "ProgressBar-Column")
            };
        }
    }
}
