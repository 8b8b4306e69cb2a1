using System;

namespace DalroVio.Audio.Common.Equalizers
{
    /// <summary>
    /// Represent a decibel values format provider
    /// </summary>
    public class DecibelValuesFormatProvider : IFormatProvider, ICustomFormatter
    {
        /// <summary>
        /// Lazily created and not synchronized, so concurrent first access can create more than one
        /// instance.
        /// </summary>
        private static DecibelValuesFormatProvider m_istance;

        /// <summary>
        /// Gets instance of DecibelValuesFormatProvider class
        /// </summary>
        public static DecibelValuesFormatProvider Istance { get { return m_istance ?? (m_istance = new DecibelValuesFormatProvider()); } }


        /// <summary>
        /// Initializes a new instance of the <see cref="DecibelValuesFormatProvider"/> class.
        /// </summary>
        private DecibelValuesFormatProvider()
        {
        }


        /// <summary>
        /// Formats the specified format.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="arg">The argument.</param>
        /// <param name="formatProvider">The format provider.</param>
        /// <returns>formatted string</returns>
        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            // Assumes arg is a boxed double; other types throw on the cast. Up to two decimals are
            // kept and trailing zeros dropped, e.g. -3.5 gives "-3.5dB" and 6 gives "6dB". The
            // format argument is ignored.
            return ((double)arg).ToString("0.##") + "dB";
        }

        /// <summary>
        /// Gets the format for the specified format type.
        /// </summary>
        /// <param name="formatType">The format type.</param>
        /// <returns></returns>
        public object GetFormat(Type formatType)
        {
            // Returning this only for ICustomFormatter makes string.Format route every placeholder
            // through Format above.
            if (formatType == typeof(ICustomFormatter))
            {
                return this;
            }
            return null;
        }
    }
}
