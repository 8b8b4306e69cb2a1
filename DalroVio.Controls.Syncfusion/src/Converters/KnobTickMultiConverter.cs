/*
 * Turns four bound doubles (Value, Min, StartAngle, EndAngle) into one end of an arc. There are
 * two shared instances, which differ only in the angle they return: ToStartAngle moves the start
 * forward by Value's share of the span, and ToEndAngle passes EndAngle through. Input that is not
 * four doubles leaves the target unchanged, and converting back always throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Controls.Syncfusion.Converters
{
    public class KnobTickMultiConverter : IMultiValueConverter
    {
        private enum ReturnType
        {
            StartAngle,
            EndAngle
        }

        public static KnobTickMultiConverter ToStartAngle => Instancer._ToStartAngle;

        public static KnobTickMultiConverter ToEndAngle => Instancer._ToEndAngle;

        private readonly ReturnType m_returnType;

        private KnobTickMultiConverter(ReturnType returnType)
        {
            m_returnType = returnType;
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // for the start angle I'm receiving in input [Value, Min, StartAngle, EndAngle]
            if (values.Length < 4
                || values[0] is not double valueValue
                || values[1] is not double minValue
                || values[2] is not double startAngleValue
                || values[3] is not double endAngleValue)
                return Binding.DoNothing;

            // Value is capped at 100 and its distance above Min is read as a percentage. With
            // Value 40, Min 0 and angles -140..140, this gives 0.4, a change of 112, and results
            // -28 and 140.
            var percentageInAngle = (Math.Min(valueValue, 100.0D) - minValue)
                                    / 100.0D;

            // Math.Max stops the change from going negative. If Value is below Min, or EndAngle is
            // before StartAngle, the start angle stays at StartAngle.
            var angleChange = Math.Max((endAngleValue - startAngleValue) * percentageInAngle, 0);

            switch (m_returnType)
            {
                case ReturnType.StartAngle:
                    return startAngleValue + angleChange;
                case ReturnType.EndAngle:
                    return endAngleValue;
                default:
                    // The constructor is private and is only called with the two defined members,
                    // so this branch is not reached by the shown instances.
                    throw new ArgumentOutOfRangeException();
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
        }

        /// <summary>
        /// Holds the only two instances the private constructor allows; the public static
        /// properties hand these out.
        /// </summary>
        private static class Instancer
        {
            internal static readonly KnobTickMultiConverter _ToStartAngle = new(ReturnType.StartAngle);
            internal static readonly KnobTickMultiConverter _ToEndAngle = new(ReturnType.EndAngle);
        }
    }
}
