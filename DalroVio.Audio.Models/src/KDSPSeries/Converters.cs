/*
 * Two formatters that turn a boxed double into text with a unit suffix appended, one for decibels
 * and one for degrees. Each one returns itself from GetFormat when asked for a custom formatter,
 * so it can be passed straight to String.Format as the provider.
 */
using System;

namespace DalroVio.Audio.Models.KDSPSeries
{
    public class DecibelValuesFormatProvider : IFormatProvider, ICustomFormatter
    {
        #region IFormatProvider

        public String Format(String format, Object arg, IFormatProvider formatProvider)
        {
            // The unboxing cast needs a boxed double. Any other argument type, including a boxed
            // int or float, throws InvalidCastException.
            double value = (double)arg;
            // The concatenation formats the number with the current culture's default ToString, so
            // the format string is ignored. For example, -3.5 gives "-3.5dB".
            return value + "dB";
        }

        public Object GetFormat(Type formatType)
        {
            // For any other requested type this returns null, so the runtime uses its default
            // formatting.
            if (formatType == typeof(ICustomFormatter))
                return this;

            return null;
        }

        #endregion
    }

    public class DegreesValuesFormatProvider : IFormatProvider, ICustomFormatter
    {
        #region IFormatProvider

        public String Format(String format, Object arg, IFormatProvider formatProvider)
        {
            double value = (double)arg;
            return value + "°";
        }

        public Object GetFormat(Type formatType)
        {
            if (formatType == typeof(ICustomFormatter))
                return this;

            return null;
        }

        #endregion
    }
}
