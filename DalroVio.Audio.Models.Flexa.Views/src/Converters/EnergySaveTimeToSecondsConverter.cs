/*
 * Turns a whole number, read through its ToString text, into that number times ten.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class EnergySaveTimeToSecondsConverter:IValueConverter
    {
        #region static
        private static class Instancer
        {
            internal static readonly EnergySaveTimeToSecondsConverter _Instance = new EnergySaveTimeToSecondsConverter();
        }

        public static EnergySaveTimeToSecondsConverter Default
        {
            get { return Instancer._Instance; }
        }
        #endregion

        #region methods
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return Binding.DoNothing;

            int busInput;

            // Text that isn't an integer, such as "2.5", gives DoNothing. The product uses integer
            // arithmetic from left to right: 3 becomes 3 * 60 = 180, then 180 / 6 = 30.
            if (!int.TryParse(value.ToString(), out busInput))
                return Binding.DoNothing;
            return busInput * 60/6;
        }

        /// <summary>
        /// A write-back is ignored rather than refused: DoNothing leaves the source unchanged.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
        #endregion
    }
}
