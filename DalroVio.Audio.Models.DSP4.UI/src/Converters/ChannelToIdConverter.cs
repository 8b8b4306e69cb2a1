/*
 * Shows a channel as its one-based id text, for example Index 0 as "1". Null or a non-channel
 * value shows as an empty string, and only forward conversion is supported.
 */
using DalroVio.Audio.Common.DSP4;
using System;
using System.Windows.Data;

namespace DalroVio.Audio.Models.DSP4.UI.Converters
{
    [ValueConversion(typeof(DSP4Channel), typeof(String))]
    public class ChannelToIdConverter : IValueConverter
    {
        public static ChannelToIdConverter Default
        {
            get { return Instancer._Instance; }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || !(value is DSP4Channel))
            {
                return String.Empty;
            }
            else
            {
                // Index is zero-based, so one is added before formatting: Index 3 becomes "4".
                return (((DSP4Channel)value).Index + 1).ToString();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back a channel id to a channel instance");
        }
        #region INSTANCER
        private static class Instancer
        {
            internal static readonly ChannelToIdConverter _Instance;

            static Instancer()
            {
                _Instance = new ChannelToIdConverter();
            }
        }
        #endregion
    }
}
