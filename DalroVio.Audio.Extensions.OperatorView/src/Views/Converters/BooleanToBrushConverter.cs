/*
 * Turns a bool binding value into a brush, with true giving Brushes.Green and false giving
 * Brushes.Red, and offers one shared instance through Default.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace DalroVio.Audio.Extensions.OperatorView.Views.Converters
{
    [ValueConversion(typeof(bool), typeof(string))]
    public class BooleanToBrushConverter : IValueConverter
    {
        public static BooleanToBrushConverter Default => Instancer._Instance;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
           
            // A null or non-bool value throws on this cast instead of falling back to a color.
            if ((bool)value)
            {
                return Brushes.Green;
            }
            else
            {
                return Brushes.Red;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {

            throw new NotImplementedException();
        }

        /// <summary>
        /// Holds the single instance that Default returns, so every use of Default shares the same
        /// converter object.
        /// </summary>
        private static class Instancer
        {
            internal static readonly BooleanToBrushConverter _Instance = new BooleanToBrushConverter();
        }

    }
}
