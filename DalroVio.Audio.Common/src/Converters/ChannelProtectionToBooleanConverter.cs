/*
 * Maps a channel protection setting to a boolean for binding. One shared instance is exposed
 * through Default.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Common.Converters
{
    [ValueConversion(typeof(ProtectionType), typeof(bool))]
    public class ChannelProtectionToBooleanConverter : IValueConverter
    {
        public static ChannelProtectionToBooleanConverter Default
        {
            // The nested holder class is initialised on first use of Default, and the private
            // constructor keeps that the only instance.
            get { return Instancer._Instance; }
        }

        private ChannelProtectionToBooleanConverter()
        {
        }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A ProtectionType gives true for any value except NoProtection, and a bool passes
            // through unchanged. Null or any other type leaves the target as it is.
            if (value != null)
            {
                if (value is ProtectionType)
                {
                    var needleValue = (ProtectionType) value;
                    return needleValue != ProtectionType.NoProtection;
                }
                if (value is bool)
                {
                    return (bool) value;
                }
            }
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back from bool to ProtectionType");
        }

        #endregion

        private static class Instancer
        {
            internal static readonly ChannelProtectionToBooleanConverter _Instance = new ChannelProtectionToBooleanConverter();
        }
    }
}
