/*
 * Formats a double with the given format string but caps it at 10 with a "> " prefix, so 12.3 with
 * "F1" gives "> 10.0". GetFormat hands out this object only when asked for an ICustomFormatter.
 */
using System;

namespace DalroVio.Audio.Models.KDSPSeries
{
    public class GainReductionFormatProvider : IFormatProvider, ICustomFormatter
    {
        #region ICustomFormatter Members

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            double value = (double) arg;
            if (value > 10)
            {
                value = 10;
                return "> " + value.ToString(format);
            }

            return value.ToString(format);
        }

        #endregion

        #region IFormatProvider Members

        public object GetFormat(Type formatType)
        {
            return formatType == typeof (ICustomFormatter) ? this : null;
        }

        #endregion
    }
}
