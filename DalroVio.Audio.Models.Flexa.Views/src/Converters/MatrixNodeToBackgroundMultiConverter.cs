/*
 * Picks a background brush for a matrix node from its input ID, output ID and bypass state, using
 * three brushes supplied as the converter parameter. Bypass wins over everything else; otherwise
 * the node is active only when the input ID is greater than the output ID.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class MatrixNodeToBackgroundMultiConverter : IMultiValueConverter
    {
        public static MatrixNodeToBackgroundMultiConverter Default => Instancer._Instance;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length < 3)
            {
                return Binding.DoNothing;
            }

            // Each value is read through its string form, so numbers, numeric strings and
            // "True"/"False" text all parse. A null or unparsable value returns Binding.DoNothing.
            if (!double.TryParse(values[0]?.ToString(), NumberStyles.Any, culture, out var inputId)
                || !double.TryParse(values[1]?.ToString(), NumberStyles.Any, culture, out var outputId)
                || !bool.TryParse(values[2]?.ToString(), out var isBypassed))
            {
                return Binding.DoNothing;
            }

            // The parameter must be a list in the order active, passive, bypass; entries that are
            // not brushes come out null.
            if (!(parameter is IList configuration) || configuration.Count < 3)
            {
                return Binding.DoNothing;
            }
            var activeBrush = configuration[0] as Brush;
            var pasiveBrush = configuration[1] as Brush;
            var bypassBrush = configuration[2] as Brush;

            if (isBypassed)
            {
                return bypassBrush;
            }

            // Example: input 3 and output 2 give the active brush, while equal IDs such as 2 and 2
            // give the passive one.
            if (inputId > outputId)
            {
                return activeBrush;
            }
            return pasiveBrush;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private static class Instancer
        {
            internal static readonly MatrixNodeToBackgroundMultiConverter _Instance = new MatrixNodeToBackgroundMultiConverter();
        }
    }
}
