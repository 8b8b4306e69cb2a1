/*
 * Combines enable flags for an input EQ display. When the first two values are both set the result
 * is their AND; otherwise the third value is used on its own if it is set.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Audio.Features.GroupOverview.Converters
{
    public class InputEqEnableMultiConverter : IMultiValueConverter
    {
        private static class Instancer
        {
            public static readonly InputEqEnableMultiConverter _Instance = new InputEqEnableMultiConverter();
        }

        public static InputEqEnableMultiConverter Default { get { return Instancer._Instance; } }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Both flags must be set. A single set flag does not count, so in that case the third
            // value is used instead.
            if (values[0] != DependencyProperty.UnsetValue &&
                values[1] != DependencyProperty.UnsetValue)
                return (bool)values[0] & (bool)values[1];

            else if (values[2] != DependencyProperty.UnsetValue)
                return (bool)values[2];

            // With no usable value, DoNothing leaves the target unchanged.
            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back");
        }
    }
}
