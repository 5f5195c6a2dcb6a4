/*
 * An ordered list of tree list elements belonging to one view: Add attaches each element to that
 * view before storing it, and ClearAndRemoveSelection deselects every element before emptying the
 * list.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace SYSALIN.Controls.Grid.Data
{
    public class TreeListElementCollection : CollectionBase
    {
        TreeListView treeListView;

        public TreeListElement this[int index]
        {
            get
            {
                // There is no range check, so a bad index throws ArgumentOutOfRangeException from
                // the underlying list.
                return (TreeListElement)this.List[index];
            }
        }

        public TreeListElementCollection(TreeListView treeListView)
        {
            this.treeListView = treeListView;
        }

        public int Add(TreeListElement element)
        {
            int index = Count;
            element.TreeListView = treeListView;
            this.Insert(index, element);
            return index;
        }

        void Insert(int index, TreeListElement element)
        {
            if (element == null)
            {
                // Null elements are rejected before anything is stored.
                throw new ArgumentNullException("insert element in TreeListElementCollection");
            }
            this.List.Insert(index, element);
        }

        public void Remove(TreeListElement element)
        {
            // Remove and Reverse act on InnerList directly, so the CollectionBase hooks do not
            // run; removing an element that is not present does nothing.
            this.InnerList.Remove(element);
        }

        public void Reverse()
        {
            this.InnerList.Reverse();
        }

        public void ClearAndRemoveSelection()
        {
            foreach (TreeListElement element in List)
            {
                // Selection is cleared first, because after Clear the elements can no longer be
                // reached from here.
                element.SetSelection(false);
            }
            this.Clear();
        }
    }
}
