/*
 * Converts between a filter's Q factor and the bound bandwidth value by taking the reciprocal in
 * both directions, so a round trip gives back the original number, while values that are not
 * doubles leave the binding unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    [ValueConversion(typeof(double), typeof(double))]
    public class QFactorToBandwidthConverter : IValueConverter
    {
        public static QFactorToBandwidthConverter Default => Instancer._Instance;

        #region Singleton

        /// <summary>
        /// Initializes a new instance of the <see cref="QFactorToBandwidthConverter"/> class. 
        /// This constructor is private because this class implements a Singleton pattern.
        /// </summary>
        private QFactorToBandwidthConverter()
        {
        }

        private static class Instancer
        {
            internal static readonly QFactorToBandwidthConverter _Instance = new QFactorToBandwidthConverter();
        }

        #endregion

        #region IValueConverter Members

        public Object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double qFactor;
            if (value is double)
                qFactor = (double)value;
            else
                return Binding.DoNothing;
            // A Q of 2 gives 0.5; a Q of zero gives positive infinity rather than throwing,
            // because this is floating-point division.
            return 1 / qFactor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double bandwidth;
            if (value is double)
                bandwidth = (double)value;
            else
                return Binding.DoNothing;
            // Same reciprocal as Convert, so a bandwidth of 0.5 maps back to a Q of 2.
            return 1 / bandwidth;
        }

        #endregion
    }
}
