using System;
using System.Globalization;
using System.Windows.Data;

using DalroVio.Globalization;

namespace Armonia.UI.Views.Converters
{
    /// <summary>
    /// Multi value converter used to compute a rotation angle for a Knob control.
    /// </summary>
    public class KnobRotationMultiConverter : IMultiValueConverter
    {
        #region Class members and Properties

        /// <summary>
        /// Converter instance implemented as a static singleton.
        /// </summary>
        public static KnobRotationMultiConverter Default { get { return Instancer._Instance; } }
        /// <summary>
        /// Converter instance implemented as a static singleton, in 'delay' mode.
        /// </summary>
        public static KnobRotationMultiConverter DelayMode { get { return Instancer._DelayMode; } }

        #endregion Class members and Properties

        #region Constructors

        /// <summary>
        /// Class constructor.
        /// </summary>
        public KnobRotationMultiConverter() : base()
        {
        }

        #endregion Constructors

        #region IMultiValueConverter

        /// <inheritdoc/>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Fewer than three values throws instead of returning a neutral value; a null array
            // would also throw here.
            if (values.Length < 3)
                throw new ArgumentException("Three values (Min, Max, Value) are expected.");

            double min = 0, max = 0, value = 0;

            // Each of min, max and value must be boxed as double; an int or null gives a 0.0 angle
            // rather than an exception.
            object testRes = values[0];
            if (testRes is double)
            {
                min = (double)testRes;
                testRes = values[1];
                if (testRes is double)
                {
                    max = (double)testRes;
                    testRes = values[2];
                    if (testRes is double)
                        value = (double)testRes;
                    else
                        return 0.0;
                }
                else // max is not a number
                    return 0.0;
            }
            else // min is not a number
                return 0.0;

            double diffPos = value - min;
            double span = max - min;
            double angle;

            // Only the DelayMode instance takes the logarithmic path; Default and any instance
            // built with the public constructor use the linear one.
            if (object.ReferenceEquals(this, DelayMode))
            {
                if (values.Length > 3)
                {
                    // The fourth value, when it is a UnitMeasure, converts the offset to
                    // milliseconds before the curve is applied.
                    if (values[3] is UnitMeasure curUM)
                        diffPos = curUM.ConvertTo(diffPos, UnitMeasure.Millisecond);
                }
                // Logarithmic sweep starting at -180 degrees with a 315-degree range; min, and a
                // zero offset, give -180. Max is ignored on this path.
                angle = -180 + (315.0 * (Math.Log(1 + (0.51995 * diffPos)) / Math.Log(1040.9)));
            }
            else
            {
                // Linear sweep over 225 degrees from -180: min gives -180, max gives 45, the
                // midpoint gives -67.5. When max equals min, span is zero and the result is not a
                // finite number.
                angle = (diffPos / span * 225) - 180;
            }

            return angle;
        }

        /// Not implemented.
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion IMultiValueConverter

        #region Instancer

        /// <summary>
        /// This class provides a lazy-loaded singleton holder for this class.
        /// </summary>
        private static class Instancer
        {
            /// <summary>
            /// Singleton implementation instance.
            /// </summary>
            internal static readonly KnobRotationMultiConverter _DelayMode = new KnobRotationMultiConverter();
            /// <summary>
            /// Singleton implementation instance.
            /// </summary>
            internal static readonly KnobRotationMultiConverter _Instance = new KnobRotationMultiConverter();

        }

        #endregion Instancer
    }
}
