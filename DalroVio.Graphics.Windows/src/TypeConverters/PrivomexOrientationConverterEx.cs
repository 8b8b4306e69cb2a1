/*
 * Extends enum conversion for this library's Orientation so that values also map to and from WPF's
 * Orientation through the OrientationExtensions helpers. Strings and all other types stay with
 * EnumConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using DalroVio.Graphics.Enums;
using DalroVio.Graphics.Windows.Extensions;
using WpfOrientation = System.Windows.Controls.Orientation;

namespace DalroVio.Graphics.Windows.TypeConverters
{
    public class PrivomexOrientationConverterEx : EnumConverter
    {
        /// <summary>
        /// EnumConverter needs the enum type. TypeDescriptor passes it in when it builds this
        /// converter from the attribute that GraphicsSDKHelper registers.
        /// </summary>
        public PrivomexOrientationConverterEx(Type type)
            : base(type)
        { }

        public override bool CanConvertFrom(ITypeDescriptorContext td, Type t)
        {
            if (t == typeof(WpfOrientation))
            {
                return true;
            }

            return base.CanConvertFrom(td, t);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(WpfOrientation))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext td, CultureInfo ci, object value)
        {
            if (value is WpfOrientation)
            {
                var orientationValue = (WpfOrientation)value;

                // A value other than Horizontal or Vertical throws ArgumentOutOfRangeException
                // from the helper and does not reach the base converter.
                return orientationValue.ToGarsalinOrientation();
            }

            return base.ConvertFrom(td, ci, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Converting to WPF needs both the WPF destination and a value of this library's
            // Orientation; any other pairing is left to EnumConverter.
            if (destinationType == typeof(WpfOrientation) && value is Orientation)
            {
                var privomexOrientation = (Orientation)value;

                return privomexOrientation.ToWpfOrientation();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
