/*
 * Turns an averaging setting into a display label for bindings. The value's string form "0", "1"
 * or "2" maps to Low, Medium or Fast, any other string also gives Low, and a null value gives an
 * empty string.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DalroVio.Audio.Models.KDSPSeries
{
    public class AveragingSpeedConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // ToString lets an int, byte or string value match the same cases; for example,
                // integer 1 becomes "1" and yields Medium.
                string averaging = value.ToString();

                switch (averaging)
                {
                    case "0":
                        return "Low";
                    case "1":
                        return "Medium";
                    case "2":
                        return "Fast";
                    default:
                        return "Low";
                }

            }
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
