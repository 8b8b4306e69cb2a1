/*
 * Converts enum values to the text of their Description attribute, falling back to the member
 * name. Conversions to types other than string are left to EnumConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Armonia.Workspace.Views.Converters
{
    /// <summary>
    /// EnumDescriptionTypeConverter
    /// </summary>
    public class EnumDescriptionTypeConverter : EnumConverter
    {
        public EnumDescriptionTypeConverter(Type type) : 
            base(type) { }

        /// <summary>
        /// Convert To
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                if (value != null)
                {
                    // The field is looked up by the value's name, so a value with no single
                    // matching member, such as a flag combination or an undefined number, finds no
                    // field and ends as an empty string.
                    FieldInfo fi = value.GetType().GetField(value.ToString());
                    if (fi != null)
                    {
                        var attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
                        // A missing or empty description falls back to the member name.
                        return ((attributes.Length > 0) && (!string.IsNullOrEmpty(attributes[0].Description))) ? attributes[0].Description : value.ToString();
                    }
                }

                // Also reached when value is null.
                return string.Empty;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
