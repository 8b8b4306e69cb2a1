/*
 * One-way converter that wraps a double in a DevExpress gauge RangeValue, which is absolute unless
 * the parameter picks another RangeValueType.
 */
using System;
using System.Windows.Data;
using DevExpress.Xpf.Gauges;

namespace DalroVio.Audio.Controls.Converters
{
    [ValueConversion(typeof(double), typeof(RangeValue))]
    public class DevExpressDoubleToRangeConverter : IValueConverter
    {
        public static DevExpressDoubleToRangeConverter Default => DevExpressDoubleToRangeConverter.Instancer._Instance;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is double)
            {
                // The parameter is cast, not parsed, so it must be a boxed RangeValueType, for
                // example through x:Static; a plain string would make the cast throw.
                if (parameter != null)
                {
                    return new RangeValue((double)value, (RangeValueType)(parameter));
                }
                return new RangeValue((double)value, RangeValueType.Absolute);
            }

                // Input that is not a double leaves the target unchanged.
                return Binding.DoNothing;
        }

        /// <summary>
        /// Conversion back is not supported, so bindings using this converter must be one-way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back a key to a proper layer mode");
        }
        private static class Instancer
        {
            internal static readonly DevExpressDoubleToRangeConverter _Instance = new DevExpressDoubleToRangeConverter();
        }
    }
}
