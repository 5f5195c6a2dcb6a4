using System.ComponentModel;

namespace SYSALIN.Controls.Grid.Buttons
{
    // SKELETON: to be written (issue 7).
    internal class ButtonRendererTypeConverter : TypeConverter
    {
    }
}
