using System;

namespace DalroVio.Audio.Common.Equalizers
{
    /// <summary>
    /// Represent a frequency values format provider
    /// </summary>
    public class FrequencyValuesFormatProvider : IFormatProvider, ICustomFormatter
    {
        /// <summary>
        /// Lazily created and not synchronized, so concurrent first access can create more than one
        /// instance.
        /// </summary>
        private static FrequencyValuesFormatProvider m_istance;

        /// <summary>
        /// Gets instance of FrequencyValuesFormatProvider class.
        /// </summary>
        public static FrequencyValuesFormatProvider Istance { get { return m_istance ?? (m_istance = new FrequencyValuesFormatProvider()); } }


        /// <summary>
        /// Initializes a new instance of the <see cref="FrequencyValuesFormatProvider"/> class.
        /// </summary>
        private FrequencyValuesFormatProvider()
        {
        }


        /// <summary>
        /// Formats the specified format.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="arg">The argument.</param>
        /// <param name="formatProvider">The format provider.</param>
        /// <returns></returns>
        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            double val = (double)arg;

            // At 1000 Hz and above, the value switches to kHz, e.g. 1250 gives "1.25kHz" and 999.5
            // gives "999.5Hz". Values with more than two decimals in kHz are rounded, e.g. 12345
            // gives "12.35kHz".
            if (val >= 1000)
            {
                return (val / 1000).ToString("0.##") + "kHz";
            }
            else
            {
                return val.ToString("0.##") + "Hz";
            }
        }

        /// <summary>
        /// Gets the format for the specified format type.
        /// </summary>
        /// <param name="formatType">The format type.</param>
        /// <returns></returns>
        public object GetFormat(Type formatType)
        {
            if (formatType == typeof(ICustomFormatter))
            {
                return this;
            }
            return null;
        }
    }
}
