/*
 * Provides one shared formatter that renders each argument as a double using the given format
 * string. GetFormat returns the instance only for ICustomFormatter requests, so composite
 * formatting passes arguments through Format.
 */
using System;

namespace DalroVio.Controls
{
    public class DoubleValuesFormatProvider : IFormatProvider, ICustomFormatter
    {
        static DoubleValuesFormatProvider m_istance;

        public static DoubleValuesFormatProvider Istance
        {
            // Created on the first read of Istance and reused on later reads.
            get { return m_istance = m_istance ?? new DoubleValuesFormatProvider(); }
        }

        DoubleValuesFormatProvider ()
        {
        }

        public string Format (string format, object arg, IFormatProvider formatProvider)
        {
            // Unboxing to double makes arguments of any other type throw InvalidCastException.
            return ((double)arg).ToString (format);
        }

        public object GetFormat (Type formatType)
        {
            if (formatType == typeof (ICustomFormatter)) return this;
            return null;
        }
     }
 }
