using System.ComponentModel;

namespace SYSALIN.Controls.Grid.Render
{
    // SKELETON: to be written (issue 4).
    internal class RendererTypeConverter : TypeConverter
    {
    }
}
