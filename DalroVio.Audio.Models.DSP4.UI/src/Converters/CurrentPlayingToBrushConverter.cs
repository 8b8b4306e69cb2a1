/*
 * Colours the current-input indicator. The two backup states, BackupMute and BackupAnalog, give
 * red, and any other non-null value gives white, so a fallback input stands out. Null leaves the
 * target unchanged, and only forward conversion is supported.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using DalroVio.Audio.Common.DSP4;

namespace DalroVio.Audio.Models.DSP4.UI.Converters
{
    internal class CurrentPlayingToBrushConverter : IValueConverter
    {
        public static CurrentPlayingToBrushConverter Default
        {
            get { return Instancer._Instance; }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // Any non-null value that is not one of the two backup states falls to white, even
                // a value of another type.
                if (value.Equals(CurrentInputPlayingEnum.BackupMute) || value.Equals(CurrentInputPlayingEnum.BackupAnalog))
                {
                    return Brushes.Red;
                }
                else
                {
                    return Brushes.White;
                }
            }

            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Unable to perform backward convention");
        }

        #region INSTANCER

        private static class Instancer
        {
            internal static readonly CurrentPlayingToBrushConverter _Instance;

            static Instancer()
            {
                _Instance = new CurrentPlayingToBrushConverter();
            }
        }

        #endregion
    }
}
