using System;
using System.ComponentModel;

namespace SYSALIN.Controls.Grid.Render
{
    /// <summary>
    /// Lets the designer choose the grid's renderer from the fixed list of styles. A renderer
    /// shows as its full type name; a full type name of a renderer in this assembly converts to a
    /// new renderer of that type.
    /// </summary>
    internal class RendererTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                // Unknown names fall to the base, which throws for strings.
                Type type = typeof(RendererTypeConverter).Assembly.GetType(value.ToString());
                if (type != null && typeof(ITreeListRenderer).IsAssignableFrom(type))
                {
                    return Activator.CreateInstance(type);
                }
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(new ITreeListRenderer[] {
                new Office2007TreeListRenderer(),
                new Office2010TreeListRenderer(),
                new MetroTreeListRenderer(),
                new XPTreeListRenderer()
            });
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
