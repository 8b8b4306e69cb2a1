using DalroVio.Audio.Components.Details;
using DalroVio.Generic;
using DalroVio.Globalization;
using Xunit;

namespace Armonia.Tests.Audio
{
    public class StateDetailsTests
    {
        [Theory]
        [InlineData(0.123, 0.1)]     // snapped to the 0.1 step
        [InlineData(20, 12)]         // clamped to the maximum
        [InlineData(-100, -48)]
        public void NumericalDetailsCoerceIntoRangeAndStep(double value, double expected)
        {
            var details = new FloatCompatibleNumericalChangeableStateDetails(0, -48, 12, 0.1, 3, UnitMeasure.DecibelUnspecified);

            Assert.Equal((float)expected, (float)details.Coercer.Coerce(value, null));
            Assert.Equal((0.1, 3.0, -48.0, 12.0), (details.SmallChange, details.LargeChange, details.Minimum, details.Maximum));
            Assert.Equal(0.8, details.GetNormalizedValue(0), 6);
        }

        [Theory]
        [InlineData(7, 5)]
        [InlineData(10, 10)]
        [InlineData(100, 10)]
        public void ThresholdDetailsTakeTheLargestAllowedValueNotAbove(int value, int expected)
        {
            var details = new ThresholdStateDetails<int>(1, new ThresholdValueCoercer<int>(new[] { 10, 1, 5 }));

            Assert.Equal(expected, details.Coercer.Coerce(value, null));
            Assert.Equal(new[] { 1, 5, 10 }, details.AllowedValues);
        }
    }
}
