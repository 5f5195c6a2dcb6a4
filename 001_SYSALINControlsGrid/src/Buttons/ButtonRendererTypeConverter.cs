using System;
using System.ComponentModel;
using System.Globalization;

namespace SYSALIN.Controls.Grid.Buttons
{
    /// <summary>
    /// Lets the designer choose a button renderer from a fixed list; a full type name from this
    /// assembly becomes a new renderer of that type.
    /// </summary>
    internal class ButtonRendererTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                // Unknown names and types that are no button renderer fall to the base, which throws for strings.
                Type type = typeof(ButtonRendererTypeConverter).Assembly.GetType(value.ToString());
                if (type != null && typeof(ButtonRendererBase).IsAssignableFrom(type) && !type.IsAbstract)
                {
                    return Activator.CreateInstance(type);
                }
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(new ButtonRendererBase[] {
                new OfficeButtonRenderer(),
                new MetroButtonRenderer()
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
