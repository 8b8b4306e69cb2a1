using System;
using System.Globalization;

namespace DalroVio.Audio.Models.Flexa.Views.FormatProviders
{
    /// <summary>
    /// Custom decibel format provider for displaying values below -60 decibel as infinity.
    /// </summary>
    /// <remarks>
    /// The class works as a singleton and is based on a static instance.
    /// </remarks>
    public class DecibelInfinityFormatProvider : IFormatProvider, ICustomFormatter
    {
        private static DecibelInfinityFormatProvider m_istance = null;

        /// <summary>
        /// Gets the static instance.
        /// </summary>
        public static DecibelInfinityFormatProvider Istance
        {
            get { return m_istance ?? (m_istance = new DecibelInfinityFormatProvider()); }
        }

        /// <summary>
        /// Private constructor
        /// </summary>
        private DecibelInfinityFormatProvider()
        { }

        private const string INFINITY = "-∞";

        /// <inheritdoc/>
        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            // arg must be a boxed double; null or any other boxed type, such as an int or float,
            // makes this cast throw.
            double val = (double)arg;
            // Only values strictly below -60 become infinity, so -60.5 shows "-∞" while -60 shows
            // "-60".
            if (val < -60.0)
                return INFINITY;
            // The format string is ignored and the invariant culture always gives a '.' separator,
            // so -12.5 shows "-12.5".
            return val.ToString(CultureInfo.InvariantCulture);
        }

        /// <inheritdoc/>
        public object GetFormat(Type formatType)
        {
            if (formatType == typeof(ICustomFormatter))
            {
                return this;
            }

            return null!;
        }
    }
}
