/*
 * Double coercer that snaps a value using the base stepping logic, narrows it to float precision
 * and then clamps it to the range.
 */
namespace DalroVio.Generic
{
    public class FloatCompatibleDoubleChangeableValueCoercer : DoubleChangeableValueCoercer
    {
        public FloatCompatibleDoubleChangeableValueCoercer(double minimum, double maximum, double smallChange, double largeChange)
            : base(minimum, maximum, smallChange, largeChange)
        {
        }

        public override double Coerce(double value, object parameter)
        {
            // The float cast drops digits a float cannot hold, so the returned double converts to
            // float without further change.
            var valueInFloatSpace = (float)Coerce(value, SmallChange, Precision);

            return CoerceMinMax(valueInFloatSpace);
        }
    }
}
