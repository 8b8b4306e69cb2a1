/*
 * Mirrors a gain value within its range so a progress bar can fill from the opposite end.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class ReverseProgressBarMultiConverter : IMultiValueConverter
    {
        public static ReverseProgressBarMultiConverter Default => Instancer._Instance;

        private ReverseProgressBarMultiConverter()
        {
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Exactly three values are required, in the order minimum, value, maximum.
            if (values == null || values.Length != 3)
            {
                return Binding.DoNothing;
            }

            // These conversions succeed only for boxed doubles; an int or a string leaves the
            // value null, and the method returns Binding.DoNothing.
            double? gainMinimum = values[0] as double?;
            double? gainValue = values[1] as double?;
            double? gainMaximum = values[2] as double?;

            // No clamping follows this check: with min -60 and max 0, a value of -70 yields 10.
            if (!gainMinimum.HasValue || !gainValue.HasValue || !gainMaximum.HasValue)
            {
                return Binding.DoNothing;
            }

            // The result is minimum plus the distance below maximum. For example, with min -60,
            // value -10 and max 0, the result is -50.
            return gainMinimum.Value + (gainMaximum.Value - gainValue.Value);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
        }

        private static class Instancer
        {
            internal static readonly ReverseProgressBarMultiConverter _Instance = new ReverseProgressBarMultiConverter();
        }
    }
}
