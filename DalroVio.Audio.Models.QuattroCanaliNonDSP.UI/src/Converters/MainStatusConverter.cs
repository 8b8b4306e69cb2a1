using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Common.QuattroCanaliNonDSP;
using DalroVio.Audio.Models.QuattroCanaliNonDSP.Localization;
using DalroVio.Globalization.Extensions;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.UI.Converters
{
    /// <summary>
    /// A converter that takes in a <see cref="MainsStatus"/> value and returns its localized text.
    /// </summary>
    [ValueConversion(typeof(QuattroCanaliNonDSPChannel), typeof(string))]
    public class MainStatusConverter : IValueConverter
    {
        /// <summary>  Gets the default.</summary>
        ///
        /// <value> The default.</value>
        public static MainStatusConverter Default => Instancer._Instance;

        /// <summary>  Converts.</summary>
        ///
        /// <param name="value">     The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter"> The parameter.</param>
        /// <param name="culture">   The culture.</param>
        ///
        /// <returns>  An object.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This unboxes the value as MainsStatus. A null value throws NullReferenceException,
            // and a value of another type throws InvalidCastException.
            switch ((MainsStatus)value)
            {
                // Fuse and voltage texts come from this model's TextKeysQuattroNdsp, while OK and
                // Warning come from the shared AudioCommonTextKeys.
                case MainsStatus.FuseBlown:
                    return TextKeysQuattroNdsp.FuseBlown.GetString();

                case MainsStatus.Ok:
                    return AudioCommonTextKeys.OK.GetString();

                case MainsStatus.OverVoltage:
                    return TextKeysQuattroNdsp.OverVoltage.GetString();

                case MainsStatus.UnderVoltage:
                    return TextKeysQuattroNdsp.UnderVoltage.GetString();

                case MainsStatus.Warning:
                    return AudioCommonTextKeys.Warning.GetString();
                // A status with no case here clears the displayed text instead of keeping the
                // previous one.
                default:
                    return string.Empty;
            }
        }

        /// <summary>  Convert back.</summary>
        ///
        /// <exception cref="NotSupportedException"> Thrown when a Not Supported error condition occurs.</exception>
        ///
        /// <param name="value">       The value.</param>
        /// <param name="targetType">  Type of the target.</param>
        /// <param name="parameter">   The parameter.</param>
        /// <param name="culture">     The culture.</param>
        ///
        /// <returns>  An object.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException("Cannot convert back a channel id to a channel instance");

        /// <summary>  An Instancer.</summary>
        ///
        /// <remarks>
        /// This class is required so the converter can be instanciated thread-safely through
        /// reference directly from XAML.
        /// </remarks>
        private static class Instancer
        {
            /// <summary>
            /// The CLR runs the type initializer once, so every XAML reference shares this single
            /// instance.
            /// </summary>
            internal static readonly MainStatusConverter _Instance = new MainStatusConverter();
        }
    }
}
