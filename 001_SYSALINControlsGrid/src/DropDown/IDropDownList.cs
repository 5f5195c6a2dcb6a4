namespace SYSALIN.Controls.Grid.DropDown
{
    /// <summary>
    /// The list shown in a drop-down.
    /// </summary>
    public interface IDropDownList
    {
        void SetHost(IDropDownHost host);
    }
}
