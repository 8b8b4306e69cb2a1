/*
 * Extends the base point converter so this library's Point also converts to and from WPF's Point
 * by copying X and Y. Other types fall through to the base converter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using DalroVio.Graphics.Windows.Extensions;
using WpfPoint = System.Windows.Point; using PrivomexPoint = DalroVio.Graphics.Point;

namespace DalroVio.Graphics.Windows.TypeConverters
{
    public class PrivomexPointConverterEx : PointConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext td, Type t)
        {
            // Declaring WPF Point as a source pairs with the ConvertFrom branch; callers that
            // check CanConvertFrom first would not try without it.
            if (t == typeof(WpfPoint))
            {
                return true;
            }

            return base.CanConvertFrom(td, t);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(WpfPoint))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext td, CultureInfo ci, object value)
        {
            // The runtime type of the boxed value chooses the path, and only a WPF Point is
            // handled here.
            if (value is WpfPoint)
            {
                var pointValue = (WpfPoint)value;
                return pointValue.ToGarsalinPoint();
            }

            return base.ConvertFrom(td, ci, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Only a WPF destination together with a value of this library's Point is handled
            // here; a mismatch on either side goes to the base converter.
            if (destinationType == typeof(WpfPoint) && value is PrivomexPoint)
            {
                var privomexPoint = (PrivomexPoint)value;
                return privomexPoint.ToWpfPoint();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
