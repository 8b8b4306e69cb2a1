/*
 * Multi-binding converter that evaluates its values through ExpressionMultiConverter.Default, asks
 * it for a double, and wraps the result in an absolute RangeValue.
 */
using System;
using System.Text;
using System.Windows.Data;
using System.Windows;
using DevExpress.Xpf.Gauges;
using DalroVio.Controls.Converters;

namespace DalroVio.Audio.Controls.Converters
{
    public class DevExpressDoubleToRangeMultiConverter : IMultiValueConverter
    {
        public static DevExpressDoubleToRangeMultiConverter Default => DevExpressDoubleToRangeMultiConverter.Instancer._Instance;

        public virtual object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values != null)
            {
                object val = ExpressionMultiConverter.Default.Convert(values, typeof(double), parameter, culture);
                // A DoNothing result from the expression converter is passed on as is; anything
                // else is cast to double, so the expression converter must return a boxed double.
                if(val != Binding.DoNothing)
                {
                    return new RangeValue((double)val, RangeValueType.Absolute);
                }
            }
            return Binding.DoNothing;
        }

        /// <summary>
        /// Sends the value unchanged to the first binding and leaves the next two untouched.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return new object[] { value, Binding.DoNothing, Binding.DoNothing };
        }
        private static class Instancer
        {
            internal static readonly DevExpressDoubleToRangeMultiConverter _Instance = new DevExpressDoubleToRangeMultiConverter();
        }
    }
}
