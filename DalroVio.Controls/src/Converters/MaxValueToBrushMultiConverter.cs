/*
 * Picks a brush from the largest of several bound numbers by chaining two converters.
 * MaxDoubleConverter reduces the values to their maximum, then NumberToBrushConverter maps that
 * number through the BrushedThreshold array passed as the parameter.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;


namespace DalroVio.Controls.Converters
{
    public class MaxValueToBrushMultiConverter : IMultiValueConverter
    {
        public static MaxValueToBrushMultiConverter Default => Instancer._Instance;

        private static class Instancer
        {
            internal static readonly MaxValueToBrushMultiConverter _Instance = new MaxValueToBrushMultiConverter();
        }

        public object Convert(object[] values, Type targetType, object parameter, 
                              CultureInfo culture)
        {
            // The parameter is held back from the max step because it carries the thresholds. Any
            // non-double result, such as DoNothing when a value is unset, stops the chain here.
            if (MaxDoubleConverter.Default.Convert(values, targetType, parameter: null, culture) is not double maxValue)
            {
                return Binding.DoNothing;
            }
	        return NumberToBrushConverter.Default.Convert(maxValue, targetType, parameter, culture);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
                                      CultureInfo culture)
        {
	        throw new NotImplementedException();
        }
    }
}
