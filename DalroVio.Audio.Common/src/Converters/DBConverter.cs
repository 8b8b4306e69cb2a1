/*
 * Static pass-throughs that forward decibel-to-linear and linear-to-decibel conversions to
 * ConversionHelper with no extra handling.
 */
using DalroVio.Mathematics;

namespace DalroVio.Audio.Common.Converters
{
    public class DBConverter
    {
        public static double ToLinear(double x)
        {
            return ConversionHelper.DbToLinear(x);
        }

        public static double ToDB(double x)
        {
            return ConversionHelper.LinearToDB(x);
        }
    }
}
