/*
 * Lets a designer property choose an editor type by name or from a fixed list of five editors.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace SYSALIN.Controls.Grid.Editor
{
    internal class EditorTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                // The string must be a full type name, and only this assembly is searched. An
                // unknown name falls back to the base conversion.
                Type type = typeof(EditorTypeConverter).Assembly.GetType(value.ToString());
                if (type != null)
                {
                    return type;
                }
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(new Type[] { 
                typeof(TreeListTextEditor), 
                typeof(TreeListButtonTextEditor), 
                typeof(TreeListDropDownEditor), 
                typeof(TreeListDateTimeEditor), 
                typeof(TreeListTrackBarEditor)
            });
        }

        /// <summary>
        /// True here limits the property to the five listed types; no other type can be typed in.
        /// </summary>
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
