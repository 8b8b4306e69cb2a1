namespace DalroVio.Audio.Models.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    using Common;

    using DalroVio.Audio.Common.Extensions;
    using DalroVio.Audio.Models.KDSPSeries;
    using DalroVio.Audio.Models.Equalizers;
    using DalroVio.Entities;

    /// <summary>
    /// This class represents a <see cref="IValueConverter"/> that extracts an user readeable id from a channel.
    /// </summary>
    [ValueConversion(typeof(Channel), typeof(string))]
    public class ChannelToIdConverter : IValueConverter
    {
        #region Public properties

        /// <summary>
        /// Gets the default instance of the converter class.
        /// </summary>
        public static ChannelToIdConverter Default
        {
            get
            {
                return Instancer._Instance;
            }
        }

        #endregion

        #region IValueConverter implementation

        /// <summary>
        /// Converts a <see cref="Channel"/> into an user readable id.
        /// </summary>
        /// <param name="value">The source value to convert.</param>
        /// <param name="targetType">The target type (unused).</param>
        /// <param name="parameter">A optional parameter of the converter (unused).</param>
        /// <param name="culture">Thee culture for the parameter converter (unused).</param>
        /// <returns>The converted <see cref="Channel"/> - user readable.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Other inputs give an empty string, not Binding.DoNothing, so the target is cleared.
            string idtoReturn = string.Empty;

            // Anything exposing a global index is accepted, not only Channel, and this test takes
            // precedence over the Equalizer check.
            if (value is ISupportGlobalIndex channel)
            {
                idtoReturn = channel.GlobalIndexForUser.ToString();
            }
            else if (value is Equalizer)
            {
                // This label is fixed, so it is not localized.
                idtoReturn = "PreOutput Equalizer";
            }

            return idtoReturn;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back a channel id to a channel instance");
        }

        #endregion

        #region Private members

        private static class Instancer
        {
            internal static readonly ChannelToIdConverter _Instance = new ChannelToIdConverter();
        }

        #endregion
    }
}
