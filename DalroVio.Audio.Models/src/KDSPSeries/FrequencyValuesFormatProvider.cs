/*
 * Formats frequency values for display. GetFormat returns this object as the custom formatter, and
 * Format adds a Hz unit, switching to kHz from 1000 upward.
 */
#region #description

#endregion

#region #using Directives

using System;

#endregion

namespace DalroVio.Audio.Models.KDSPSeries
{
    public class FrequencyValuesFormatProvider : IFormatProvider, ICustomFormatter
    {
        #region IFormatProvider Members

        /// <summary>
        /// The format and formatProvider arguments are ignored, and arg must be a boxed double or
        /// the cast throws. Example: 2500 gives 2.5kHz and 999 gives 999Hz, written in the current
        /// culture.
        /// </summary>
        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            double d = (double)arg;
            if (d >= 1000)
                return (d / 1000.0).ToString() + "kHz";

            return d.ToString() + "Hz";
        }

        public object GetFormat(Type formatType)
        {
            if (formatType == typeof(ICustomFormatter))
                return this;

            return null;
        }

        #endregion
    }
}
