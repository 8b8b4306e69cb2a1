/*
 * Static pass-throughs that convert a decibel value to linear gain and back by delegating to
 * ConversionHelper, with no checks of their own.
 */
using DalroVio.Mathematics;

namespace DalroVio.Audio.Common.Windows.Converters
{
    public class DBConverter
    {
        public static double ToLinear(double x)
        {
            return DalroVio.Mathematics.ConversionHelper.DbToLinear(x);
        }

        public static double ToDB(double x)
        {
            return DalroVio.Mathematics.ConversionHelper.LinearToDB(x);
        }
    }
}
