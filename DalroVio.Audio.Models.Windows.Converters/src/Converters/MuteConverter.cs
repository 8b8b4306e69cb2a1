/*
 * Merges several bound mute flags into one that is true when any boolean in the array is true.
 * Entries that aren't booleans, including unset binding values, are skipped. An empty array, or
 * one without booleans, gives false.
 */
namespace DalroVio.Audio.Models.Windows.Converters
{
    using global::System;
    using global::System.Globalization;
    using global::System.Windows.Data;
    using System.Linq;

    internal class MuteConverter : IMultiValueConverter
    {
        #region Instancer

        private static class Instancer
        {
            internal static readonly MuteConverter _Instance = new MuteConverter();
        }

        public static MuteConverter Default
        {
            get { return Instancer._Instance; }
        }

        #endregion

        #region Implementation of IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values != null)
            {
                // Aggregate with a false seed acts as a logical OR over all booleans. Unlike Any,
                // it visits every element, but the result is the same.
                var val = values.OfType<bool>().Aggregate(false, (current, value) => current || value);

                return val;
            }

            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back from bool to Mute information");
        }

        #endregion
    }
}
