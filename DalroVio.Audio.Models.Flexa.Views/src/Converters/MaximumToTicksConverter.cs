/*
 * Turns a maximum value into tick positions that halve from the maximum downwards, or, through the
 * ToMinValue instance, into only the smallest of those ticks. The two shared instances are built
 * identically and are told apart by reference.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class MaximumToTicksConverter : IValueConverter
    {
        public static MaximumToTicksConverter Default => Instancer._Instance;

        public static MaximumToTicksConverter ToMinValue => Instancer._ToMinValue;

        private MaximumToTicksConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double maximum;
            if (value is double d)
            {
                maximum = d;
            }
            else
            {
                return Binding.DoNothing;
            }
            // The parameter gives the tick count; a missing, non-integer or below-one value falls
            // back to five.
            if (parameter == null || !int.TryParse(parameter.ToString(), out int numberTicks) || numberTicks < 1)
            {
                numberTicks = 5;
            }
            var collection = new DoubleCollection();
            int pow = 1;
            for (int i = 0; i < numberTicks; i++)
            {
                // Inserting at the front keeps the collection ascending: a maximum of 100 with
                // five ticks yields 6.25, 12.5, 25, 50, 100.
                collection.Insert(0, maximum / pow);
                pow *= 2;
            }
            // Reference comparison with the shared instance selects the minimum-only result, so
            // with the example above this returns 6.25.
            if (this == ToMinValue)
            {
                return collection[0];
            }
            return collection;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }

        private static class Instancer
        {
            internal static readonly MaximumToTicksConverter _Instance = new MaximumToTicksConverter();
            internal static readonly MaximumToTicksConverter _ToMinValue = new MaximumToTicksConverter();
        }
    }
}
