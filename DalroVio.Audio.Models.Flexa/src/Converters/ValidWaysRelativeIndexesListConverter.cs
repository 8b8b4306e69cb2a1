/*
 * Builds the list of relative indexes 0 to n - 1, where n is the count returned by the shared
 * WaysToDisplayedBridgedWaysConverter.Count converter for the same input.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    public class ValidWaysRelativeIndexesListConverter : IValueConverter
    {
        #region Singleton

        public static ValidWaysRelativeIndexesListConverter Default => Instancer._Instance;

        private ValidWaysRelativeIndexesListConverter()
        {
        }

        private static class Instancer
        {
            internal static readonly ValidWaysRelativeIndexesListConverter _Instance =
                new ValidWaysRelativeIndexesListConverter();
        }

        #endregion

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object result = WaysToDisplayedBridgedWaysConverter.Count.Convert(value, targetType, parameter, culture);

            // Any result that is not an int leaves the target unchanged.
            if (!(result is int))
                return Binding.DoNothing;

            List<int> indexes = new List<int>();
            // A count of 3 gives [0, 1, 2]; zero or a negative count gives an empty list, which is
            // built anew on each call.
            for (int i = 0; i < (int)result; i++)
                indexes.Add(i);

            return indexes;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }
    }
}
