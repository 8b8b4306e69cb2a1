/*
 * Converts in the opposite direction to PrivomexOrientationConverterEx and is attached to WPF's
 * Orientation. It accepts this library's Orientation as a source and produces it as a destination,
 * leaving strings and other types to EnumConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using DalroVio.Graphics.Enums;
using DalroVio.Graphics.Windows.Extensions;
using WpfOrientation = System.Windows.Controls.Orientation;

namespace DalroVio.Graphics.Windows.TypeConverters
{
    public class WpfOrientationConverterEx : EnumConverter
    {
        /// <summary>
        /// TypeDescriptor supplies the enum type when it builds this converter from the registered
        /// attribute.
        /// </summary>
        public WpfOrientationConverterEx(Type type)
            : base(type)
        { }

        public override bool CanConvertFrom(ITypeDescriptorContext td, Type t)
        {
            if (t == typeof(Orientation))
            {
                return true;
            }

            return base.CanConvertFrom(td, t);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(Orientation))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext td, CultureInfo ci, object value)
        {
            if (value is Orientation)
            {
                var orientationValue = (Orientation)value;

                // Goes through ToWpfOrientation, so values other than Horizontal or Vertical
                // throw.
                return orientationValue.ToWpfOrientation();
            }

            return base.ConvertFrom(td, ci, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Converting to this library's Orientation needs a WPF Orientation value; any other
            // pairing goes to EnumConverter.
            if (destinationType == typeof(Orientation) && value is WpfOrientation)
            {
                var wpfOrientation = (WpfOrientation)value;

                return wpfOrientation.ToGarsalinOrientation();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
