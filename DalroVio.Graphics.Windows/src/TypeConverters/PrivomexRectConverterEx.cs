/*
 * Extends the base rectangle converter so this library's Rect also converts to and from WPF's Rect
 * through the RectExtensions helpers. Every other type goes to the base converter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using DalroVio.Graphics.Windows.Extensions;
using WpfRect = System.Windows.Rect; using PrivomexRect = DalroVio.Graphics.Rect;

namespace DalroVio.Graphics.Windows.TypeConverters
{
    public class PrivomexRectConverterEx : RectConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext td, Type t)
        {
            // Declaring WPF Rect as a source and destination pairs with the two conversion
            // branches below.
            if (t == typeof(WpfRect))
            {
                return true;
            }

            return base.CanConvertFrom(td, t);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(WpfRect))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext td, CultureInfo ci, object value)
        {
            if (value is WpfRect)
            {
                // An empty WPF rectangle becomes this library's Empty; its infinite fields are not
                // copied.
                var rectValue = (WpfRect)value;
                return rectValue.ToGarsalinRect();
            }

            return base.ConvertFrom(td, ci, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Both the WPF destination and a value of this library's Rect are needed. An empty
            // rectangle maps to WPF's Empty.
            if (destinationType == typeof(WpfRect) && value is PrivomexRect)
            {
                var privomexRect = (PrivomexRect)value;
                return privomexRect.ToWpfRect();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
