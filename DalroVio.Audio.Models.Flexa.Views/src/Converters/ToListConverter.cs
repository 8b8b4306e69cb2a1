/*
 * Copies any bound sequence into a new List<object>. This gives the target a snapshot with indexed
 * access instead of the live source. A value that is not a sequence leaves the target unchanged.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class ToListConverter : IValueConverter
    {
        #region Properties

        public static ToListConverter Default
        {
            get { return Instancer._Instance; }
        }

        #endregion

        #region Constructors

        private ToListConverter()
        {
        }
        #endregion

        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            IEnumerable enumerable = value as IEnumerable;
            if(enumerable == null)
            {
                return Binding.DoNothing;
            }
            // OfType<object> drops null elements, so a source with nulls yields a shorter list. A
            // string, being IEnumerable, becomes a list of its characters.
            return enumerable.OfType<object>().ToList();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }
        #endregion

        #region Instancer

        private static class Instancer
        {
            internal static readonly ToListConverter _Instance = new ToListConverter();
        }
        #endregion
    }
}
