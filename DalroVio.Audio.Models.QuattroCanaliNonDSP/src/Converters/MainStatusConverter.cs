/*
 * Maps a mains supply status to its localized overview text for display. One shared instance is
 * exposed through Default, and converting back throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Common.QuattroCanaliNonDSP;
using DalroVio.Audio.Models.QuattroCanaliNonDSP.Localization;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.Converters
{
    [ValueConversion(typeof(QuattroCanaliNonDSPChannel), typeof(String))]
    public class MainStatusConverter : IValueConverter
    {
        #region Singleton implementation

        public static MainStatusConverter Default { get { return Instancer._Instance; } }

        private static class Instancer
        {
            internal readonly static MainStatusConverter _Instance = new MainStatusConverter();
        }

        #endregion

        #region IValueConverter Implementation

        /// <summary>
        /// Converts a value from a MainsStatus value to a string value
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is unboxed straight to MainsStatus, so a null or an unrelated type throws
            // rather than producing a fallback text.
            MainsStatus mainsStatus = (MainsStatus)value;
            switch (mainsStatus)
            {
                case MainsStatus.FuseBlown:
                    // Each of the five handled statuses takes its text from LocalizationTable
                    // rather than from a literal here.
                    return LocalizationTable.OVERVIEW_FUSEBLOWN;
                case MainsStatus.Ok:
                    return LocalizationTable.OVERVIEW_OK;
                case MainsStatus.OverVoltage:
                    return LocalizationTable.OVERVIEW_OVERVOLTAGE;
                case MainsStatus.UnderVoltage:
                    return LocalizationTable.OVERVIEW_UNDERVOLTAGE;
                case MainsStatus.Warning:
                    return LocalizationTable.OVERVIEW_WARNING;
            }
            // A status without a case falls through to an empty string, which clears the displayed
            // text instead of leaving the target unchanged.
            return String.Empty;
        }


        /// <summary>
        /// Conversion back is not supported
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back a channel id to a channel instance");
        }

        #endregion
    }
}
