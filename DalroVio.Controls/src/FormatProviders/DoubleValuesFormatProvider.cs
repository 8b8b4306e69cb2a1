/*
 * Formats a boxed double with the given format string, through one instance created on first
 * access of Istance; any other argument type throws on the cast.
 */
using System;

namespace DalroVio.Controls.FormatProviders
{
    public class DoubleValuesFormatProvider : BaseCustomFormatProvider
    {
        private static DoubleValuesFormatProvider m_istance;

        public static DoubleValuesFormatProvider Istance =>
            m_istance ?? (m_istance = new DoubleValuesFormatProvider());

        private DoubleValuesFormatProvider()
        {
        }

        public override string Format(string format, object arg, IFormatProvider formatProvider)
        {
            return ((double) arg).ToString(format);
        }
    }
}
