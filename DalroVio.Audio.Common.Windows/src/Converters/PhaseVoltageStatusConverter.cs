/*
 * Picks a status brush from a Brush array passed as the parameter, using the bound value's integer
 * status as a direct index.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Audio.Common.Windows.Converters
{
    [ValueConversion(typeof(int), typeof(System.Windows.Media.Brush), ParameterType = typeof(System.Windows.Media.Brush[]))]
    public class PhaseVoltageStatusConverter : IValueConverter
    {
        #region Static properties
        public static PhaseVoltageStatusConverter Default { get => Instancer._Instance; }
        #endregion

        #region Public methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int status = 0;

            System.Windows.Media.Brush[] buffer = parameter as System.Windows.Media.Brush[];

            // The status is parsed from the value's text, so an int and a numeric string both
            // work. A non-numeric value, a missing palette, or one with fewer than three brushes
            // leaves the target unchanged.
            if (!int.TryParse(value.ToString(), out status) || buffer == null || buffer.Length < 3)
            {
                return Binding.DoNothing;
            }

            // No range check follows, so the status must lie between 0 and buffer.Length - 1;
            // status 2 with three brushes picks the third.
            return buffer[status];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back from Brush to Channel");
        }
        #endregion

        #region Nestec Classes

        private static class Instancer
        {
            #region Static fields and constants

            public static readonly PhaseVoltageStatusConverter _Instance = new PhaseVoltageStatusConverter();

            #endregion
        }

        #endregion
    }
}
