/*
 * Extends the base colour converter so this library's Media.Color also converts to and from WPF's
 * Color through the ColorExtensions helpers. Every other source and destination type falls back to
 * the base converter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using DalroVio.Graphics.Windows.Extensions;
using PrivomexColor = DalroVio.Graphics.Media.Color;
using WpfColor = System.Windows.Media.Color;

namespace DalroVio.Graphics.Windows.TypeConverters
{
    public class PrivomexColorConverterEx : Media.ColorConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext td, Type t)
        {
            // Reporting WPF Color as a source pairs with the ConvertFrom branch below; callers
            // that check CanConvertFrom first would not try without it.
            if (t == typeof(WpfColor))
            {
                return true;
            }

            return base.CanConvertFrom(td, t);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(WpfColor))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext td, CultureInfo ci, object value)
        {
            // The runtime type of the boxed value chooses the path, and a WPF colour is copied one
            // channel at a time.
            if (value is WpfColor)
            {
                var colorValue = (WpfColor)value;
                return colorValue.ToGarsalinColor();
            }

            return base.ConvertFrom(td, ci, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Both the destination and the value must match. A WPF destination with any other kind
            // of value goes to the base converter, which decides whether it can handle it.
            if (destinationType == typeof(WpfColor) && value is PrivomexColor)
            {
                var privomexColor = (PrivomexColor)value;
                return privomexColor.ToWpfColor();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
