/*
 * Multi-value converter that returns value[0] divided by value[1], multiplied by value[2]. It is
 * shared through a single instance held in a nested static class.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Animation;
using System.Windows;
using System.Windows.Media.Effects;

namespace DalroVio.Controls.Converters
{
    public class WayToHeightConverter : IMultiValueConverter
    {
        public static WayToHeightConverter Default
        {
            get
            {
                return Instancer._Instance;
            }
        }

        public object Convert(object[] value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Example: 50, 200 and 400 give 50 / 200 * 400 = 100. A zero divisor gives
                // infinity or NaN, because this is double division.
                return (System.Convert.ToDouble(value[0]) / System.Convert.ToDouble(value[1])) * System.Convert.ToDouble(value[2]);
            }
            catch (Exception)
            {
                // Too few values or values that cannot convert to double yield a boxed int 0
                // instead of an error.
                return 0;
            }
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #region Nested types

        private static class Instancer
        {
            #region Fields

            /// <summary>
            /// Created when Default is first read, since it lives in its own static class.
            /// </summary>
            internal static readonly WayToHeightConverter _Instance = new WayToHeightConverter();

            #endregion Fields
        }

        #endregion Nested types
    }
}
