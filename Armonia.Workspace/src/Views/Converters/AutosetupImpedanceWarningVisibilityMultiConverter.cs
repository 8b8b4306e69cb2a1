/*
 * Shows an impedance warning when the load impedance in the second bound value falls outside a
 * window around the impedance in the first. The window reaches 30% below and 20% above. Missing,
 * non-double or zero values hide the warning. One shared instance is exposed through Default.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Armonia.Workspace.Views.Converters
{
    public class AutosetupImpedanceWarningVisibilityMultiConverter : IMultiValueConverter
    {
        #region Instancer

        private static class Instancer
        {
            #region Fields

            internal static readonly AutosetupImpedanceWarningVisibilityMultiConverter _Instance = new AutosetupImpedanceWarningVisibilityMultiConverter();

            #endregion
        }

        #endregion

        public static AutosetupImpedanceWarningVisibilityMultiConverter Default => Instancer._Instance;

        private AutosetupImpedanceWarningVisibilityMultiConverter() { }

        #region IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // With fewer than two values there is nothing to compare, so the warning stays hidden.
            if (values.Length < 2)
                return Visibility.Collapsed;

            // Null or non-double input becomes 0 here and hides the warning.
            var impedanceValue = (values[0] as double?).GetValueOrDefault();

            if (impedanceValue == 0)
                return Visibility.Collapsed;

            double loadImpedanceValue = (values[1] as double?).GetValueOrDefault();

            if (loadImpedanceValue == 0)
                return Visibility.Collapsed;

            // The window is asymmetric. For an impedance of 8, a load of 5 or 10 shows the
            // warning, while loads from 6 through 9 keep it hidden.
            if (loadImpedanceValue < impedanceValue - (impedanceValue / 100 * 30)
                || loadImpedanceValue > impedanceValue + (impedanceValue / 100 * 20))
                return Visibility.Visible;

            return Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");

        #endregion
    }
}
