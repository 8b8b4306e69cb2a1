/*
 * Supplies a WPF brush that highlights a bound boolean. True gives a new red SolidColorBrush, and
 * any other value (false, null or a non-boolean) gives a new transparent one. The shared instance
 * is exposed through Default and held by the nested Instancer class.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Armonia.UI.Views.Converters
{
    public class BoolToEvidenceForegroundConverter: IValueConverter
    {
        public static BoolToEvidenceForegroundConverter Default => Instancer._Instance;

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A fresh brush is allocated on every call, so targets never share one brush instance.
            if (value is bool b && b == true)
                return new SolidColorBrush(Colors.Red);
            else
                return new SolidColorBrush(Colors.Transparent);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings are supported; a two-way binding would throw when writing
            // back.
            throw new NotImplementedException();
        }

        #endregion
        #region Singleton

        static class Instancer
        {
            internal static readonly BoolToEvidenceForegroundConverter _Instance = new BoolToEvidenceForegroundConverter();
        }

        #endregion
    }
}
