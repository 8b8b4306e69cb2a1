/*
 * Multi-value binding converter that turns three bound numbers into a double: the span between the
 * first two, rounded up, divided by the third.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace DalroVio.Audio.Controls.Converters
{
    public class DevExpressMeterScaleMultiConverter : IMultiValueConverter
    {
        public static DevExpressMeterScaleMultiConverter Default => DevExpressMeterScaleMultiConverter.Instancer._Instance;

        public virtual object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any unset source value makes the binding keep its current target value, and a zero
            // third value gives an infinite or NaN double rather than an exception.
            if (values != null && Array.IndexOf(values, DependencyProperty.UnsetValue) < 0)
            {
                // Divides the span between values[0] and values[1], rounded up to a whole number,
                // by values[2]. For example 10.5 and 0 with 2 give 11 / 2 = 5.5.
                return (int)Math.Ceiling(System.Convert.ToDouble(values[0]) - System.Convert.ToDouble(values[1])) / System.Convert.ToDouble(values[2]);
            }
            return Binding.DoNothing;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Writes the edited value back to the first source only; the other two sources stay
            // unchanged.
            return new object[] { value, Binding.DoNothing, Binding.DoNothing };
        }
        private static class Instancer
        {
            internal static readonly DevExpressMeterScaleMultiConverter _Instance = new DevExpressMeterScaleMultiConverter();
        }
    }
}
