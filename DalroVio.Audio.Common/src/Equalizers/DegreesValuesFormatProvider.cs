using System;

namespace DalroVio.Audio.Common.Equalizers
{
    /// <summary>
    /// Represent a Degrees values format provider
    /// </summary>
    public class DegreesValuesFormatProvider : IFormatProvider, ICustomFormatter
    {
        /// <summary>
        /// Lazily created and not synchronized, so concurrent first access can create more than one
        /// instance.
        /// </summary>
        private static DegreesValuesFormatProvider m_istance;

        /// <summary>
        /// Gets instance of DegreesValuesFormatProvider class
        /// </summary>
        public static DegreesValuesFormatProvider Istance { get { return m_istance ?? (m_istance = new DegreesValuesFormatProvider()); } }


        /// <summary>
        /// Initializes a new instance of the <see cref="DegreesValuesFormatProvider"/> class.
        /// </summary>
        private DegreesValuesFormatProvider()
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
            // Assumes arg is a boxed double. For example, 90.125 gives "90.13°". The format
            // argument is ignored.
            return ((double)arg).ToString("0.##") + "°";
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
