/*
 * Turns a ways count into the list of relative indexes from 0 to count minus one, for use as an
 * items source. The count comes from the Count instance of WaysToDisplayedBridgedWaysConverter,
 * called with the same inputs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class ValidWaysRelativeIndexesListConverter : IValueConverter
    {
        #region Properties

        public static ValidWaysRelativeIndexesListConverter Default
        {
            get { return Instancer._Instance; }
        }

        #endregion

        #region Constructors

        private ValidWaysRelativeIndexesListConverter()
        {
        }
        #endregion

        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any result that is not an int leaves the target unchanged.
            object countValue = WaysToDisplayedBridgedWaysConverter.Count.Convert(value, targetType, parameter, culture);
            if(!(countValue is int))
            {
                return Binding.DoNothing;
            }
            List<int> result = new List<int>();
            // A count of 3 gives [0, 1, 2]. Zero or a negative count skips the loop and gives an
            // empty list.
            for(int i = 0; i < (int)countValue; i++)
            {
                result.Add(i);
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }
        #endregion

        #region Instancer

        private static class Instancer
        {
            internal static readonly ValidWaysRelativeIndexesListConverter _Instance = new ValidWaysRelativeIndexesListConverter();
        }
        #endregion
    }
}
