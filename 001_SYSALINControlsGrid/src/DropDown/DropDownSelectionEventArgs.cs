/*
 * Carries one DropDownSelection to ItemSelected handlers, read-only.
 */
using System;

namespace SYSALIN.Controls.Grid.DropDown
{
    public class DropDownSelectionEventArgs : EventArgs
    {
        private DropDownSelection selection;

        public DropDownSelection Selection
        {
            get { return selection; }
        }

        public DropDownSelectionEventArgs(DropDownSelection selection)
        {
            this.selection = selection;
        }
    }
}
