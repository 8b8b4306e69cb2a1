/*
 * Formats a boxed double with an SI prefix letter after a space. Zero, and magnitudes strictly
 * between 0.1 and 1000, keep the given format and get a bare trailing space. Scaled values use the
 * default ToString and ignore the format.
 */
using System;

namespace DalroVio.Audio.Models.FormatProviders;

public class UnitMeasuredValuesFormatProvider : IFormatProvider, ICustomFormatter
{
    /// <summary>
    /// Each prefix has a multiplier and a threshold; Format tests the large prefixes from the top
    /// down, then the small ones from the bottom up.
    /// </summary>
    private double GIGA_MODIFIER = 1e-9;
    private double GIGA_THRESHOLD = 1e9;
    private double KILO_MODIFIER = 1e-3;
    private double KILO_THRESHOLD = 1e3;
    private double MEGA_MODIFIER = 1e-6;
    private double MEGA_THRESHOLD = 1e6;
    private double MICRO_MODIFIER = 1e6;
    /// <summary>
    /// Micro stops at 1e-4, so 0.0005 falls through to milli and prints "0.5 m".
    /// </summary>
    private double MICRO_THRESHOLD = 0.0001;
    private double MILLI_MODIFIER = 1000;
    private double MILLI_THRESHOLD = 0.1;
    private double NANO_MODIFIER = 1e9;
    private double NANO_THRESHOLD = 1e-7;

    public string Format(string format, object arg, IFormatProvider formatProvider)
    {

        double check = (double)arg;

        double abs = Math.Abs(check);
        // Example: 2500 fails this test, passes the kilo test and prints "2.5 k". Exactly 1000
        // prints "1 k", and exactly 0.1 prints "100 m".
        if (abs == 0 || (abs > MILLI_THRESHOLD && abs < KILO_THRESHOLD)) 
        {
            return check.ToString(format) + " ";
        }
        else if (abs >= GIGA_THRESHOLD)
        {
            return (check * GIGA_MODIFIER).ToString() + " G";
        }
        else if (abs >= MEGA_THRESHOLD)
        {
            return (check * MEGA_MODIFIER).ToString() + " M";
        }
        else if (abs >= KILO_THRESHOLD)
        {
            return (check * KILO_MODIFIER).ToString() + " k";
        }
        else if (abs <= NANO_THRESHOLD)
        {
            return (check * NANO_MODIFIER).ToString() + " n";
        }
        else if (abs <= MICRO_THRESHOLD)
        {
            return (check * MICRO_MODIFIER).ToString() + " u";
        }
        else if (abs <= MILLI_THRESHOLD)
        {
            return (check * MILLI_MODIFIER).ToString() + " m";
        }
        // Reached when no comparison above holds, such as for NaN.
        return check.ToString(format) + " ";
    }

    public object GetFormat(Type formatType)
    {
        if (formatType == typeof(ICustomFormatter)) return this;

        return null;
    }
}
