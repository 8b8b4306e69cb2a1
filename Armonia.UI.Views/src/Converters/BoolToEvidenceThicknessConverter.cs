/*
 * Maps a bound boolean to an emphasis width. True gives 2 and anything else gives 0, including
 * null and non-boolean values. The values are returned as boxed ints, not as Thickness structs, so
 * the binding target receives an int.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Armonia.UI.Views.Converters
{
    public class BoolToEvidenceThicknessConverter : IValueConverter
    {
        public static BoolToEvidenceThicknessConverter Default => Instancer._Instance;

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool b && b == true)
                return 2;
            else
                return 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings are supported; writing back through this converter throws.
            throw new NotImplementedException();
        }

        #endregion
        #region Singleton

        static class Instancer
        {
            internal static readonly BoolToEvidenceThicknessConverter _Instance = new BoolToEvidenceThicknessConverter();
        }

        #endregion
    }
}
