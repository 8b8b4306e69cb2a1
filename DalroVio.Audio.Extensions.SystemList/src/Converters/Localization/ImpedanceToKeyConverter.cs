using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Extensions.SystemList.Localization;

namespace DalroVio.Audio.Extensions.SystemList.Converters.Localization
{
    /// <summary>
    /// Converts a Double speaker impedance value to a key that depends on it
    /// </summary>
    [ValueConversion(typeof(double), typeof(string))]
    public class ImpedanceToKeyConverter : IValueConverter
    {
        /// <summary>
        /// Impedance threshold: at this value or below, speaker status should be OK
        /// </summary>
        private const double IMPEDANCE_THRESHOLD = 30;

        /// <summary>
        /// The speaker impedance during a phase of speaker learning
        /// </summary>
        private const double IMPEDANCE_LEARNING_THRESHOLD = 655.34;

        /// <summary>
        /// An impedance value which is not significative
        /// </summary>
        private const double IMPEDANCE_INVALID_VALUE = 655.35;

        /// <summary>
        /// Gets a default instance of this type
        /// </summary>
        public static ImpedanceToKeyConverter Default
        {
            get
            {
                // The nested holder class creates the shared instance on first use of Default.
                return Instancer._Instance;
            }
        }

        /// <summary>
        /// Converts a speaker impedance value to a key representing something
        /// </summary>
        /// <param name="value">The impedance value to convert</param>
        /// <param name="targetType">Not used</param>
        /// <param name="parameter">Not used</param>
        /// <param name="culture">Not used</param>
        /// <returns>A string key</returns>
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            if (value != null && value is double)
            {
                double impedanceValue = (double)value;
                // Exact equality is intended: the two sentinel values are compared as exact
                // doubles, so a reading that differs from them even slightly falls through to the
                // range checks below.
                if (impedanceValue == IMPEDANCE_INVALID_VALUE)
                {
                    return TextKeysSysList.N_A;
                }
                // This check and the one above must stay ahead of the threshold test; both
                // sentinels are above 30, so moving them after it would not change their result,
                // but moving them after the "High" fallback would report them as high.
                if (impedanceValue == IMPEDANCE_LEARNING_THRESHOLD)
                {
                    return TextKeysSysList.Learning;
                }
                // Zero and negative readings also land here and get the formatted-value key, e.g.
                // 8.0 and 30.0 both do, while 30.01 becomes High.
                if (impedanceValue <= IMPEDANCE_THRESHOLD)
                {
                    return TextKeysSysList.ImpedanceValueFormat;
                }
                return TextKeysSysList.High;
            }
            // Null, a boxed int or any other non-double leaves the target unchanged instead of
            // showing a key.
            return Binding.DoNothing;
        }

        /// <summary>
        /// Cannot be performed since this returns a generical status
        /// </summary>
        /// <param name="value">N/A</param>
        /// <param name="targetType">N/A</param>
        /// <param name="parameter">N/A</param>
        /// <param name="culture">N/A</param>
        /// <returns>N/A</returns>
        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back a key to an actual impedance value");
        }

        /// <summary>
        /// Contains the singleton instance
        /// </summary>
        private static class Instancer
        {
            /// <summary>
            /// The only one instance
            /// </summary>
            internal static readonly ImpedanceToKeyConverter _Instance = new ImpedanceToKeyConverter();
        }
    }
}
