using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Filters.Enums;
using Xunit;

namespace Armonia.Tests.Equalizers
{
    public class EqualizerResponseTests
    {
        private static double MagnitudeDb(DalroVio.Audio.Common.Equalizers.Interfaces.IFilterCoefficients c, double f)
        {
            c.GetOutputSamples(f, out var magnitude, out _);
            return magnitude;
        }

        // The equalizer job: a parametric filter's response as the filters compute it (dB).
        [Theory]
        [InlineData(ParametricFilterType.Peaking, 6d, 1000d, 6d)]
        [InlineData(ParametricFilterType.Peaking, 6d, 20d, 0d)]
        [InlineData(ParametricFilterType.Peaking, -9d, 1000d, -9d)]
        [InlineData(ParametricFilterType.Lowpass, 0d, 1000d, -3.01d)]
        [InlineData(ParametricFilterType.Highpass, 0d, 20000d, 0d)]
        [InlineData(ParametricFilterType.LowShelf24, 6d, 20d, 6d)]
        [InlineData(ParametricFilterType.LowShelf24, 6d, 20000d, 0d)]
        public void ParametricMagnitude(ParametricFilterType type, double gain, double frequency, double expectedDb)
        {
            var coefficients = Parametric.GetCoefficients(FiltersDefinition.BIQUADRATIC, type, 1000d, gain, 0.7071d, 1d);
            Assert.Equal(expectedDb, MagnitudeDb(coefficients, frequency), 1);
        }

        // Slope in dB/octave gives the order: Butterworth 12 dB is -3 dB at the corner, Linkwitz-Riley 24 dB is -6 dB.
        [Theory]
        [InlineData(CrossoverFilterAlignment.Butterworth, CrossoverFilterKind.LowPass, 12d, 1000d, -3.01d)]
        [InlineData(CrossoverFilterAlignment.LinkwitzRiley, CrossoverFilterKind.HighPass, 24d, 1000d, -6.02d)]
        [InlineData(CrossoverFilterAlignment.LinkwitzRiley, CrossoverFilterKind.HighPass, 24d, 10000d, 0d)]
        [InlineData(CrossoverFilterAlignment.Butterworth, CrossoverFilterKind.LowPass, 18d, 2000d, -18.1d)]
        public void CrossoverMagnitude(CrossoverFilterAlignment alignment, CrossoverFilterKind kind, double slope, double frequency, double expectedDb)
        {
            var coefficients = Crossover.GetCoefficients(alignment, kind, 1000d, slope);
            Assert.Equal(expectedDb, MagnitudeDb(coefficients, frequency), 1);
        }

        // Out-of-range values are brought back into the ranges the filters accept.
        [Theory]
        [InlineData(-1d, 30d)]
        [InlineData(0.04d, 0.1d)]
        [InlineData(45d, 30d)]
        [InlineData(2.345d, 2.3d)]
        public void QIsCoerced(double q, double expected) => Assert.Equal(expected, Parametric.CoerceQ(q), 6);

        [Fact]
        public void GainSlopeAndFrequencyAreCoerced()
        {
            Assert.Equal(15d, Parametric.CoerceGain(20d));
            Assert.Equal(-15d, Parametric.GainCoercer.Coerce(-40d, null));
            Assert.Equal(1.25d, Parametric.CoerceSlope(3d));
            Assert.Equal(20d, Parametric.CoerceFrequency(5d));
            Assert.Equal(20000d, Parametric.CoerceFrequency(30000d));
            Assert.Equal(12d, Crossover.CoerceSlope(CrossoverFilterAlignment.Linkwitz, 6d));
        }

        // The shared grid the response generators sample: ascending, no repeats, about 10 Hz to 25 kHz (snapped to 1/96 octave), with the audio band edges.
        [Fact]
        public void FrequencyGridCoversTheBand()
        {
            var grid = FilterCommons.Frequencies;
            Assert.InRange(grid[0], 9.9d, 10d);
            Assert.InRange(grid[grid.Count - 1], 25000d, 25100d);
            Assert.Contains(20d, grid);
            Assert.Contains(20000d, grid);
            for (int i = 1; i < grid.Count; i++)
                Assert.True(grid[i] > grid[i - 1]);
            Assert.Equal(grid.Count, FilterCommons.FlatSamples.Count);
        }
    }
}
