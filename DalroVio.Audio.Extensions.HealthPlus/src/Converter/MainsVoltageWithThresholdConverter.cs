/*
 * Formats a mains voltage reading as text. When a power configuration is passed as the parameter,
 * a reading outside the thresholds is replaced by the threshold it crossed, and -1 is replaced by
 * a standby label.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Entities;

namespace DalroVio.Audio.Extensions.HealthPlus.Converter
{
    public class MainsVoltageWithThresholdConverter : IValueConverter
    {
        public static MainsVoltageWithThresholdConverter Default => Instancer._Instance;

        #region IValueConverter implementation

        #region Public methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that does not parse as a double leaves the target unchanged.
            if (value == null || !double.TryParse(value.ToString(), out var outValue))
                return Binding.DoNothing;

            // Without a configuration the value is only formatted, so -1 shows as "-1 V".
            if (parameter is not ISupportBasePowerConfig instance)
                return outValue.ToString("0.##") + " V";

            if (outValue.Equals(-1d))
                return "Stdby";

            // Example: with a maximum of 253, a reading of 260 shows "> 253 V". A reading of
            // 230.456 that lies inside both thresholds shows "230.46 V".
            if (outValue > instance.MainsVoltageMaxThreshold)
                return "> " + instance.MainsVoltageMaxThreshold + " V";

            if (outValue < instance.MainsVoltageMinThreshold)
                return "< " + instance.MainsVoltageMinThreshold + " V";

            return outValue.ToString("0.##") + " V";
        }

        #endregion

        #region Unsupported methods

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion

        #endregion

        #region Nested classes

        private static class Instancer
        {
            internal static readonly MainsVoltageWithThresholdConverter _Instance = new MainsVoltageWithThresholdConverter();
        }

        #endregion
    }
}
