/*
 * Produces the text that identifies a channel. Anything implementing ISupportGlobalIndex shows its
 * user-facing global index, an Equalizer gets a fixed label, and anything else gets an empty
 * string. The single shared instance is reached through Default, and conversion is one-way.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Models.Equalizers;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Windows.Converters
{
    [ValueConversion(typeof(Channel), typeof(String))]
    public class ChannelToIdConverter : IValueConverter
    {
        private static class Instancer
        {
            internal static readonly ChannelToIdConverter _Instance = new ChannelToIdConverter();
        }

        public static ChannelToIdConverter Default
        {
            get { return Instancer._Instance; }
        }

        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string result = string.Empty;
            var channel = value as ISupportGlobalIndex;

            if (channel != null)
            {
                // The index test comes first, so an Equalizer that also implements
                // ISupportGlobalIndex shows its index, not the label.
                result = channel.GlobalIndexForUser.ToString();
            }
            else if (value is Equalizer)
            {
                result = "PreOutput Equalizer";
            }

            // Null or unrecognised values give an empty string rather than Binding.DoNothing, so
            // the target is cleared.
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A channel cannot be rebuilt from its id text, so this always throws.
            throw new NotSupportedException("Cannot convert back a channel id to a channel instance");
        }

        #endregion Implementation of IValueConverter
    }
}
