using DalroVio.CurvesOperations;
using DalroVio.Graphics;
using Xunit;

namespace Armonia.Tests.Graphics
{
    public class CurvesOperationsTests
    {
        static readonly Point[] Line = { new Point(10, 0), new Point(20, -10), new Point(40, -30) };

        [Theory]
        [InlineData(15, 0, true, -5, 0)]      // between the first two points
        [InlineData(30, 2, true, -20, 1)]     // a start past x searches again from the first point
        [InlineData(40, 0, true, -30, 1)]     // on the last point: the last segment
        [InlineData(5, 0, true, 0, 0)]        // below the range: first value
        [InlineData(50, 0, false, double.NaN, 2)] // above the range, not extended
        public void GetPointOnCurveInterpolatesAndReportsTheSegment(double x, int start, bool extend, double y, int index)
        {
            int found = -1;
            var p = CurvesMath.GetPointOnCurve(x, Line, ref found, start, extend);

            Assert.Equal(y, p.Y);
            Assert.Equal(index, found);
        }

        [Fact]
        public void EqualizerCurveIsMultipliedIntoAMeasurementAndTrimmed()
        {
            var measurement = new BaseCurve(Line, new[] { new Point(10, 170), new Point(20, 0), new Point(40, -170) }, CurvesMath.DefaultCoherence(Line));
            var eq = new BaseCurve(new[] { new Point(10, 6), new Point(30, 6) }, new[] { new Point(10, 20), new Point(30, 20) }, null);
            int changes = 0;

            var product = measurement.Multiply(eq, false);
            product.PointsChanged += (s, e) => changes++;
            product.Trim(10, 20);

            Assert.Equal(new[] { 6.0, -4 }, product.Magnitude.Points.Select(p => p.Y));
            Assert.Equal(new[] { -170.0, 20 }, product.Phase.Points.Select(p => p.Y)); // 190 wraps to -170
            Assert.Equal(2, product.Coherence.Points.Count());
            Assert.Equal(1, changes);
            Assert.True(double.IsNaN(measurement.Multiply(eq, false).Magnitude.Points.Last().Y)); // 40 Hz lies beyond the equalizer's points
            Assert.Equal(-24, measurement.Multiply(eq).Magnitude.Points.Last().Y);
        }

        [Fact]
        public void ReduceThinsAllSeriesOnTheSameLogSpacedFrequencies()
        {
            var fft = Enumerable.Range(0, 20001).Select(i => new Point(i, i % 7)).ToList();
            IList<Point> magnitude = fft, phase = fft.Select(p => new Point(p.X, -p.Y)).ToList(), coherence = CurvesMath.DefaultCoherence(fft);

            CurvesMath.Reduce(ref magnitude, ref phase, ref coherence, 100);

            Assert.InRange(magnitude.Count, 50, 101);   // the 0 Hz point is kept besides
            Assert.Equal(magnitude.Select(p => p.X), phase.Select(p => p.X));
            Assert.Equal(magnitude.Select(p => p.X), coherence.Select(p => p.X));
            Assert.Equal(new double[] { 0, 1, 2 }, magnitude.Take(3).Select(p => p.X)); // low octaves keep every bin
            Assert.True(magnitude[^1].X - magnitude[^2].X > 500);

            IList<Point> few = Line, none = null;
            CurvesMath.Reduce(ref few, ref none, ref none, 100);
            Assert.Same(Line, few);
        }
    }
}
