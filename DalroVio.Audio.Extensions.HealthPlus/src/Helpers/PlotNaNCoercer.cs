/*
 * Coerces plot values so NaN passes unchanged and anything below Minimum becomes NaN rather than
 * going to the base coercer, which handles every other value.
 */
using System;
using DalroVio.Generic;

namespace DalroVio.Audio.Extensions.HealthPlus.Helpers
{
    internal class PlotNaNCoercer : DoubleChangeableValueCoercer
    {
        public PlotNaNCoercer(double minimum, double maximum, double smallChange, double largeChange)
            : base(minimum, maximum, smallChange, largeChange)
        {
        }

        public override double Coerce(double value, object parameter)
        {
            if (Double.IsNaN(value))
                return value;
            // Checked before base coercion, so with Minimum 0 an input of -3 yields NaN.
            if (value < Minimum)
                return Double.NaN;
            return base.Coerce(value, parameter);
        }
    }
}
