/*
 * Computes a meter value from two flags and two numbers: if either flag is true it passes the
 * first number through, otherwise it returns the first minus the second, rounded.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class DynamicMinimumVoltageMeterSourceSelectionConverter: IMultiValueConverter
    {
        #region static
        private static class Instancer
        {
            internal static readonly DynamicMinimumVoltageMeterSourceSelectionConverter _Instance = new DynamicMinimumVoltageMeterSourceSelectionConverter();
        }
        public static DynamicMinimumVoltageMeterSourceSelectionConverter Default
        {
            get { return Instancer._Instance; }
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            double ratio = 0;
            double voltage = 0;

            // Indexes 2 and 3 are read from their ToString text with double.TryParse, which uses
            // the thread's current culture, not the culture argument. A wrong type, a null or
            // unparsable text gives DoNothing.
            if (!(values[0] is bool) ||
                !(values[1] is bool) ||
                    values[2] == null || !double.TryParse(values[2].ToString(), out ratio) ||
                    values[3] == null || !double.TryParse(values[3].ToString(), out voltage))
                return Binding.DoNothing;
            
            // Example: ratio 12.5 and voltage 2.0 with both flags false gives Math.Round(10.5),
            // which is 10 because Math.Round rounds midpoints to the even number.
            if ((bool)(values[0]) || (bool)(values[1]))
                return ratio;
            else 
                return Math.Round(ratio - voltage);
            
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
