/*
 * Turns a ProtectionType into a boolean that is true for any non-zero value, and passes booleans
 * through unchanged. A single shared instance is exposed as Default, and conversion back is
 * refused.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio;

namespace DalroVio.Audio.Common.Windows.Converters
{
    [ValueConversion(typeof(ProtectionType), typeof(bool))]
    public class ChannelProtectionToBooleanConverter : IValueConverter
    {
        private static class Instancer {
            internal static readonly ChannelProtectionToBooleanConverter _Instance = new ChannelProtectionToBooleanConverter();
        }

        public static ChannelProtectionToBooleanConverter Default => Instancer._Instance;

        private ChannelProtectionToBooleanConverter() { }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null, and any value that is neither a ProtectionType nor a bool, returns
            // Binding.DoNothing, so the target keeps its value.
            if (value != default)
            {
                // The enum is read as a uint, so a zero value gives false and every other value
                // gives true.
                if (value is ProtectionType type)
                    return ((uint)type) != 0;
                else if (value is bool b)
                    return b;
            }
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back from bool to ProtectionType");
        }
    }
}
