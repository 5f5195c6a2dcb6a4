/*
 * Holds the child groups of one parent group, or of the top level, keyed by their group value. Add
 * returns the existing group when a value is already present, so rows can be distributed by
 * calling Add for each value without checking first. A dictionary mirrors the list for lookup by
 * value, and the clear and remove hooks keep it in step with the list. ApplySort orders the groups
 * by value in the direction of the view's sort column.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

namespace SYSALIN.Controls.Grid.Data
{
    public class TreeListGroupCollection : CollectionBase, IComparer
    {
        TreeListView treeListView = null;
        TreeListGroup parentGroup = null;
        
        /// <summary>
        /// Maps each group's Value to its group; Dictionary keys cannot be null, so every added
        /// group needs a non-null Value.
        /// </summary>
        Dictionary<object, TreeListGroup> groupKeys
            = new Dictionary<object, TreeListGroup>(); 

        public TreeListGroupCollection(TreeListView treeListView)
        {
            this.treeListView = treeListView;
        }

        public TreeListGroupCollection(TreeListGroup parentGroup,
            TreeListView treeListView)
            : this(treeListView)
        {
            this.parentGroup = parentGroup;
            // The parent group takes this collection's view.
            this.parentGroup.TreeListView = this.treeListView;
        }

        public TreeListGroup ParentGroup
        {
            get
            {
                return parentGroup;
            }
            internal set
            {
                parentGroup = value;
            }
        }

        public TreeListGroup this[int index]
        {
            get
            {
                if (index < 0 || index >= List.Count)
                {
                    return null;
                }
                return (TreeListGroup)List[index];
            }
        }

        public TreeListGroup this[object text]
        {
            get
            {
                // Lookup by group value; null when no group has that value.
                if (groupKeys.ContainsKey(text))
                {
                    return groupKeys[text];
                }
                return null;
            }            
        }

        public bool ContainsGroup(object groupKey)
        {
            return this.groupKeys.ContainsKey(groupKey);
        }
              
        public TreeListGroup Add(TreeListGroup group)
        {
            // For a duplicate value the argument is discarded and the stored group is returned, so
            // two Add calls with value "A" both give back the first group; callers must use the
            // return value.
            if (groupKeys.ContainsKey(group.Value))
            {                
                group = groupKeys[group.Value];
            }
            else
            {
                // The key is registered before insertion, and the group is attached to this
                // collection's view.
                this.groupKeys.Add(group.Value, group);
                int index = Count;
                group.TreeListView = treeListView;
                this.Insert(index, group);
            }
            return group;
        }
        
        internal void Insert(int index, TreeListGroup group)
        {
            this.List.Insert(index, group);            
        }

        protected override void OnInsert(int index, object value)
        {
            // Runs before the group is stored, giving each group this collection's parent group,
            // which is null at the top level.
            base.OnInsert(index, value);
            (value as TreeListGroup).ParentGroup = ParentGroup;
        }

        // Groups taken out through the inherited Clear and RemoveAt leave the key map too, so a
        // group with the same value can be added again.
        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            this.groupKeys.Clear();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            this.groupKeys.Remove((value as TreeListGroup).Value);
        }

        internal void ApplySort()
        {
            // Sorts InnerList directly, so no insert or remove hooks run and the key map stays
            // valid.
            this.InnerList.Sort(this);                                
        }

        #region IComparer Members

        public int Compare(object x, object y)
        {
            TreeListGroup tx = x as TreeListGroup;
            TreeListGroup ty = y as TreeListGroup;                        

            TreeListColumn column = this.treeListView.SortColumn;
            // With no sort column or no direction, all groups compare equal.
            if (column == null || column.SortDirection == SortOrder.None)
            {
                return 0;
            }
            // Values must implement IComparable and be comparable with each other; descending
            // order negates the result, so values 1, 3, 2 sort as 3, 2, 1.
            int result = (tx.Value as IComparable).CompareTo(ty.Value);
            if (column.SortDirection == SortOrder.Ascending)
            {
                return result;
            }
            else
            {
                return -result;
            }
        }

        #endregion
    }
}
