/*
 * Formats a boxed double for display, capping it at 10. For example, 12.5 prints as "> 10" with
 * the given format, while 7 prints as 7 with that format.
 */
using System;

namespace DalroVio.Audio.Models.FormatProviders;

public class GainReductionFormatProvider : IFormatProvider, ICustomFormatter
{
    public string Format(string format, object arg, IFormatProvider formatProvider)
    {
        // The unboxing cast throws InvalidCastException unless arg is a boxed double.
        double d = (double)arg;

        if (d > 10)
        {
            d = 10;
            return "> " + d.ToString(format);
        }
        return d.ToString(format);
    }
    public object GetFormat(Type formatType)
    {
        if (formatType == typeof(ICustomFormatter)) return this;

        return null;
    }
}
