/*
 * Multi-binding converter that maps a value onto an arc between a minimum and a maximum angle. The
 * two shared instances differ only in the enum passed to the private constructor: ToStartAngle
 * returns an angle that moves with the value, and ToEndAngle returns the maximum angle.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    public class KnobTickMultiConverter : IMultiValueConverter
    {
        public static KnobTickMultiConverter ToStartAngle => Instancer._ToStartAngle;

        public static KnobTickMultiConverter ToEndAngle => Instancer._ToEndAngle;

        private ReturnType m_returnType;

        private KnobTickMultiConverter(ReturnType returnType)
        {
            this.m_returnType = returnType;
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length < 4)
            {
                return Binding.DoNothing;
            }

            // The inputs must be boxed doubles in the order value, minimum value, minimum angle,
            // maximum angle; an int or null gives DoNothing, and values past the fourth are
            // ignored.
            if (!(values[0] is double value)
                || !(values[1] is double minValue)
                || !(values[2] is double minAngle)
                || !(values[3] is double maxAngle))
            {
                return Binding.DoNothing;
            }

            // Treats the scale as 0 to 100: the value is capped at 100 but not floored, and
            // minValue is subtracted without rescaling. Example: value 50, minValue 0 gives 0.5.
            double percentage = (Math.Min(value, 100) - minValue) / 100;

            // A negative result clamps to 0, so a value below minValue keeps the start at
            // minAngle. Example: angles -135 to 135 at 0.5 move 135 degrees, giving a start angle
            // of 0.
            double angleToMove = Math.Max((maxAngle - minAngle) * percentage, 0);

            switch (this.m_returnType)
            {
                case ReturnType.StartAngle:
                    return minAngle + angleToMove;
                case ReturnType.EndAngle:
                    // The arc ends at the maximum angle whatever the value. Example: 135.
                    return maxAngle;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
        }

        private enum ReturnType
        {
            StartAngle = 0,
            EndAngle = 1,
        }

        private static class Instancer
        {
            internal static readonly KnobTickMultiConverter _ToStartAngle = new KnobTickMultiConverter(ReturnType.StartAngle);
            internal static readonly KnobTickMultiConverter _ToEndAngle = new KnobTickMultiConverter(ReturnType.EndAngle);
        }
    }
}
