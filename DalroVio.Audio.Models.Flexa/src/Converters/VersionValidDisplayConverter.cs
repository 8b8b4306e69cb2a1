using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Entities.Firmware;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    /// <summary>
    /// Displays version correctly. If version is invalid, displays N/A
    /// </summary>
    public class VersionValidDisplayConverter : IValueConverter
    {
        #region Singleton

        public static VersionValidDisplayConverter Default => Instancer._Instance;

        private VersionValidDisplayConverter()
        {
        }

        private static class Instancer
        {
            internal static readonly VersionValidDisplayConverter _Instance = new VersionValidDisplayConverter();
        }

        #endregion

        #region IValueConverter Members

        /// <summary>
        /// Converts the specified value to a string containing
        /// the version or a string informing the user that the
        /// value is unavailable
        /// </summary>
        /// <param name="value">Value to convert</param>
        /// <param name="targetType">Exported type</param>
        /// <param name="parameter">Parameter</param>
        /// <param name="culture">Culture</param>
        /// <returns>Result string</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both Version and FirmwareVersion are accepted; anything else, including null, shows
            // "N/A".
            Version version = value as Version;
            if (version == null)
            {
                FirmwareVersion firmware = value as FirmwareVersion;
                if (firmware == null) return "N/A";
                // A FirmwareVersion whose Version is null throws at the check below.
                version = firmware.Version;
            }

            if (version.Major <= 0 && version.Minor <= 0 && version.Build <= 0 && version.Revision <= 0)
                return "N/A";

            // Only the components that were present are printed, e.g. "1.2" stays "1.2" and is not
            // padded to four parts.
            return version.ToString();
        }

        /// <summary>
        /// Converts back a string into a version.
        /// This method is not supported, because can't convert from
        /// N/A to version
        /// </summary>
        /// <param name="value">DO not use</param>
        /// <param name="targetType">DO not use</param>
        /// <param name="parameter">DO not use</param>
        /// <param name="culture">DO not use</param>
        /// <returns>DO not use</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }

        #endregion
    }
}
