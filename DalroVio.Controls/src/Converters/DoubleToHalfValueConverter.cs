/*
 * Halves a bound double for the target and doubles it on the way back, so a round trip restores
 * the source. For example, 30 shows as 15. Both directions unbox directly: a null value throws
 * NullReferenceException and any type other than double throws InvalidCastException.
 */
using DalroVio.Extensions;
using DalroVio.Globalization;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    public class DoubleToHalfValueConverter
        : IValueConverter
    {
        public static DoubleToHalfValueConverter Default { get => Instancer._Instance; }

        static class Instancer
        {
            internal static readonly DoubleToHalfValueConverter _Instance = new DoubleToHalfValueConverter();
        }

        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return 0.5 * (double)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return 2.0 * (double)value;
        }

        #endregion
    }
}
