/*
 * Formats a delay held as a double through one instance created on first access. Values under 100
 * keep their number with "ms" added to the format; larger ones are divided by 1000 and shown with
 * "s".
 */
using System;

namespace DalroVio.Controls.FormatProviders
{
    public class DelayFormatProvider : BaseCustomFormatProvider
    {
        private static DelayFormatProvider m_instance;

        public static DelayFormatProvider Instance =>
            m_instance ?? (m_instance = new DelayFormatProvider());

        private DelayFormatProvider()
        {
        }

        public override string Format(string format, object arg, IFormatProvider formatProvider)
        {
            var value = (double)arg;

            var hasMsSymbol = format.Contains("ms");

            // For example, 50 with format "0.0" is formatted as 50 with "0.0ms", and 1500 with
            // "0.0ms" is formatted as 1.5 with "0.0s".
            if (value < 100)
            {
                if (!hasMsSymbol)
                    format += "ms";
            }
            else
            {
                value /= 1000.0;
                if (hasMsSymbol)
                {
                    format = format.Replace("ms", "s");
                }
                else
                    format += "s";
            }

            return value.ToString(format);
        }
    }
}
