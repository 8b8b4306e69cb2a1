using FilterMath = DalroVio.Audio.Common.Filters.Common;
using Xunit;

namespace Armonia.Tests.AudioCommon
{
    public class EqualizerMathTests
    {
        // Filter frequencies snap to a 96-steps-per-octave grid with 1 kHz at index 319.
        [Theory]
        [InlineData(1000.0, 319, 1000.0)]
        [InlineData(2000.0, 415, 2000.0)]
        [InlineData(1010.0, 320, 1007.246)]
        public void FrequencySnapsToTheOctaveGrid(double frequency, double index, double snapped)
        {
            Assert.Equal(index, FilterMath.GetIndexFromFrequency(frequency));
            Assert.Equal(snapped, FilterMath.CoerceFrequency(frequency), 3);
        }

        // Phases are folded into [-180, 180).
        [Theory]
        [InlineData(190.0, -170.0)]
        [InlineData(-540.0, -180.0)]
        [InlineData(45.0, 45.0)]
        public void PhaseWrapsIntoOneTurn(double degrees, double expected)
        {
            Assert.Equal(expected, FilterMath.WrapDegrees(degrees), 9);
            Assert.Equal(expected * Math.PI / 180, FilterMath.WrapRadiants(degrees * Math.PI / 180), 9);
        }

        // A step from 0 Hz, whose grid index is infinite, returns at once instead of looping.
        [Fact]
        public void FrequencyStepFromZeroReturns()
        {
            Assert.True(Task.Run(() => FilterMath.FrequencyChanger.ApplyChange(0, 1)).Wait(5000));
            Assert.True(Task.Run(() => DalroVio.Audio.Common.Equalizers.Filters.Helpers.Common.FrequencyChanger.ApplyChange(0, 1)).Wait(5000));
        }
    }
}
