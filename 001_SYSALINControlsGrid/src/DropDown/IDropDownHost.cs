namespace SYSALIN.Controls.Grid.DropDown
{
    /// <summary>
    /// The control that shows a drop-down list and takes its selection.
    /// </summary>
    public interface IDropDownHost
    {
        void DoSelection(DropDownSelection selection);
        void HideDropDown();
    }
}
