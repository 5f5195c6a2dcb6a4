using SYSALIN.Controls.Grid.Data;

namespace SYSALIN.Controls.Grid.Editor
{
    /// <summary>
    /// An editor control that edits the value of one cell.
    /// </summary>
    public interface ITreeListEditor
    {
        object Data { get; set; }
        TreeListCell Cell { get; }
        void Initialize(EditorController controller);
        void BeginEdit();
        void ApplyEdit();
        void CancelEdit();
    }
}
