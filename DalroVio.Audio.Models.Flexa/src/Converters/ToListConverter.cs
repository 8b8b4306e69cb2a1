/*
 * Copies any bound IEnumerable into a new List<object>, so each conversion hands the target a
 * fresh list; non-enumerable values leave the target unchanged.
 */
using System;
using System.Collections;
using System.Linq;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    public class ToListConverter : IValueConverter
    {
        #region Singleton

        public static ToListConverter Default => Instancer._Instance;

        private ToListConverter()
        {
        }

        private static class Instancer
        {
            internal static readonly ToListConverter _Instance = new ToListConverter();
        }

        #endregion

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            IEnumerable enumerable = value as IEnumerable;
            if (enumerable == null)
                return Binding.DoNothing;

            // OfType<object>() skips null items, so the list can be shorter than the source; a
            // string also counts as IEnumerable and becomes a list of its characters.
            return enumerable.OfType<object>().ToList();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }

        #endregion
    }
}
