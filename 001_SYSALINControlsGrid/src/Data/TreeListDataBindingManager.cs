/*
 * Connects a TreeListView to a data source through the Windows Forms binding context.
 * ApplyDataBinding resolves a CurrencyManager for the source and member, subscribes to its list
 * and position events, asks the view to create its bound columns, and builds one row per list
 * item. Later list changes either append a single row for an item added at the end or rebuild all
 * rows and reapply the sort. GetRowAtIndex turns one list item into a row by reading, for each
 * column of the view, the item property named by that column.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

namespace SYSALIN.Controls.Grid.Data
{
    internal class TreeListDataBindingManager
    {
        /// <summary>
        /// Null until a binding context and a non-null source yield a manager; Count reports 0 in
        /// that state.
        /// </summary>
        CurrencyManager currencyManager = null;
        string dataMember;
        object dataSource = null;
        TreeListView treeList;

        public CurrencyManager CurrencyManager
        {
            get { return currencyManager; }
        }

        public string DataMember
        {
            get { return dataMember; }
        }

        public object DataSource
        {
            get { return dataSource; }
        }

        public int Count
        {
            get
            {
                if (this.currencyManager != null)
                {
                    return this.currencyManager.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// Item properties cached by the last successful binding and used by CreateBoundColumns;
        /// GetRowAtIndex asks the manager for fresh ones instead.
        /// </summary>
        PropertyDescriptorCollection properties = null;

        public TreeListDataBindingManager(TreeListView treeList)
        {
            this.treeList = treeList;
            this.dataMember = string.Empty;
        }


        /// <summary>
        /// Called only after the new manager is stored, so events from the source reach this view.
        /// </summary>
        private void AddEventHandlers()
        {
            if (this.currencyManager == null)
            {
                return;
            }
            this.currencyManager.PositionChanged += new EventHandler(currencyManager_PositionChanged);
            this.currencyManager.ListChanged += new ListChangedEventHandler(currencyManager_ListChanged);
        }

        private void RemoveEventHandlers()
        {
            if (this.currencyManager == null)
            {
                return;
            }
            // Removing through new delegate instances works because delegates compare equal when
            // they have the same target and method.
            this.currencyManager.PositionChanged -= new EventHandler(currencyManager_PositionChanged);
            this.currencyManager.ListChanged -= new ListChangedEventHandler(currencyManager_ListChanged);
        }
        
        private void currencyManager_ListChanged(object sender, ListChangedEventArgs e)
        {
            // An item added at the end appends only that row. The sort is not reapplied for a
            // single addition.
            if (e.ListChangedType == ListChangedType.ItemAdded && e.NewIndex == this.Count - 1)
            {
                // if we're adding rows, we need to add only one row
                AddDataBoundRow();
                // Both paths notify the view with the kind of change that happened.
                treeList.OnDataBindingComplete(e.ListChangedType);
                return;
            }
            // Any other change, including an insertion before the end, rebuilds every row so the
            // bound indices stay in list order, and then reapplies the sort when a sort column is
            // set.
            CreateDataBoundRows();
            if (treeList.SortColumn != null)
            {
                treeList.Rows.ApplySort();
            }
            treeList.OnDataBindingComplete(e.ListChangedType);
        }

        /// <summary>
        /// Position changes have no effect on the view.
        /// </summary>
        private void currencyManager_PositionChanged(object sender, EventArgs e)
        {
        }


        private void CreateDataBoundRows()
        {
            // The item count is read before the rows are cleared, and each row is appended in list
            // order, so row i has BoundIndex i.
            int rowCount = this.Count;
            treeList.Rows.Clear();
            for (int i = 0; i < rowCount; i++)
            {
                treeList.Rows.InsertInternal(
                    treeList.Rows.Count, GetRowAtIndex(i));
            }
            // Grouping is rebuilt only once, after every row exists.
            if (treeList.IsGrouped)
            {
                treeList.RefreshGrouping();
            }
        }

        private void AddDataBoundRow()
        {
            // Uses the last item, matching the added-at-end case that triggers this method.
            treeList.Rows.InsertInternal(
                treeList.Rows.Count, GetRowAtIndex(this.Count - 1));            
            if (treeList.IsGrouped)
            {
                // The grouped path returns without the Invalidate call below.
                treeList.RefreshGrouping();
                return;
            }
            treeList.Invalidate();
        }


        internal void ApplyDataBinding(
            object dataSource, string dataMember)
        {
            // Source and member are recorded before the binding-context check, so they are kept
            // even when no binding can be made yet.
            this.dataSource = dataSource;
            this.dataMember = dataMember;
            if (treeList.BindingContext == null)
            {
                return;
            }
            CurrencyManager newCurrencyManager = null;

            if (this.DataSource != null)
            {
                // The source must be a list so that the binding context returns a CurrencyManager;
                // the cast throws InvalidCastException otherwise.
                newCurrencyManager = (CurrencyManager)(treeList.
                    BindingContext[this.DataSource,
                    this.DataMember]);
            }
            else
            {
                // A null source clears the rows and leaves newCurrencyManager null, so a previous
                // manager is unhooked below.
                treeList.Rows.Clear();
            }

            // The same source and member give back the same manager from the binding context, so
            // nothing is rebuilt.
            if (this.currencyManager == newCurrencyManager)
            {
                // same datasource, and datamember

                return;
            }
            this.RemoveEventHandlers();

            this.currencyManager = newCurrencyManager;
            
            this.AddEventHandlers();
            if (this.currencyManager == null)
            {
                return;
            }
            // Columns are created before rows because GetRowAtIndex makes one cell per existing
            // column.
            properties = this.currencyManager.GetItemProperties();
            treeList.CreateDataBoundColumns();
            this.CreateDataBoundRows();
        }

        internal TreeListColumn[] CreateBoundColumns()
        {
            if (properties == null)
            {
                return null;
            }
            List<TreeListColumn> columns = new List<TreeListColumn>();
            for (int i = 0; i < properties.Count; i++)
            {
                TreeListColumn column = null;
                // Bool properties get a BoolImageColumn and every other type a plain column; Index
                // is the property's position in the collection.
                if (properties[i].PropertyType == typeof(bool))
                {
                    column = new SYSALIN.Controls.Grid.Columns.BoolImageColumn();                    
                }
                else
                {
                    column = new TreeListColumn();
                }
                column.Index = i;

                column.DataPropertyName = properties[i].Name;
                // The header shows DisplayName and falls back to the property name when
                // DisplayName is null or empty.
                column.Text = !string.IsNullOrEmpty(properties[i].DisplayName) ?
                    properties[i].DisplayName : properties[i].Name;
                column.Name = properties[i].Name;
                column.AllowEdit = !properties[i].IsReadOnly;
                columns.Add(column);
            }
            return columns.ToArray();
        }
      
        // creates a treelistrow from the bound list item
        public TreeListRow GetRowAtIndex(int index)
        {
            TreeListRow row = new TreeListRow(treeList);
            // Requires a bound manager and an index within its list.
            object dataItem = currencyManager.List[index];
            PropertyDescriptorCollection properties =
               currencyManager.GetItemProperties();
            TreeListCell cell;
            foreach (TreeListColumn column in treeList.Columns)
            {
                cell = column.CreateTreeListCell();
                cell.ParentColumn = column;
                if (column.DataPropertyName == null)
                {
                    // A column with no property name shows the whole list item.
                    cell.Value = dataItem;
                }
                else
                {
                    PropertyDescriptor descriptor = 
                        properties.Find(column.DataPropertyName, false);
                    // A property name that the item does not have leaves the cell value unset.
                    if (descriptor != null)
                    {
                        cell.Value = descriptor.GetValue(dataItem);
                    }
                }
                row.Cells.Add(cell);
            }
            // BoundIndex links the row back to its list position; OnRowDataBound runs after the
            // cells are filled, so handlers see the values.
            row.BoundIndex = index;
            treeList.OnRowDataBound(dataItem, row);
            return row;
        }
    }
}
