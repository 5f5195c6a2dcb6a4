namespace SYSALIN.Controls.Grid.DropDown
{
    /// <summary>
    /// Which mouse click selects an entry of the drop-down list.
    /// </summary>
    public enum EnMouseSelectionType
    {
        None,
        Click,
        DoubleClick
    }
}
