/*
 * Formats a Version, or the Version inside a FirmwareVersion, for display. Other values, and
 * versions with no positive component, show "N/A".
 */
using System;
using System.Windows.Data;
using DalroVio.Entities.Firmware;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class VersionValidDisplayConverter : IValueConverter
    {
        #region Properties

        public static VersionValidDisplayConverter Default
        {
            get { return Instancer._Instance; }
        }

        #endregion

        #region Constructors

        private VersionValidDisplayConverter()
        {
        }
        #endregion

        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Version v = value as Version;
            if(v == null)
            {
                FirmwareVersion fv = value as FirmwareVersion;
                if(fv == null)
                {
                    return "N/A";
                }
                v = fv.Version;
            }
            // System.Version stores undefined Build and Revision as -1. So new Version(0, 0) shows
            // "N/A", while new Version(1, 0) shows "1.0", since ToString omits the undefined
            // parts.
            return (v.Major <= 0 && v.Minor <= 0 && v.Build <= 0 && v.Revision <= 0) ? "N/A" : v.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }
        #endregion

        #region Instancer

        private static class Instancer
        {
            internal static readonly VersionValidDisplayConverter _Instance = new VersionValidDisplayConverter();
        }
        #endregion
    }
}
