using DalroVio.CurvesOperations;
using DalroVio.CurvesOperations.Enums;
using DalroVio.CurvesOperations.Interfaces;
using DalroVio.Graphics;
using Xunit;

namespace Armonia.Tests.Graphics
{
    public class SmoothingAndMathTests
    {
        static List<Point> Series(params (double x, double y)[] points) => points.Select(p => new Point(p.x, p.y)).ToList();

        [Theory]
        [InlineData(1.0, 17.03)]   // both points count: power average of 0 and 20 dB
        [InlineData(0.0, 0.0)]     // the 20 dB point has no coherence and is left out
        public void MagnitudeSmoothingAveragesPowerWeightedByCoherence(double spikeCoherence, double expected)
        {
            var magnitude = Series((1000, 0), (1050, 20), (5000, 0));
            var coherence = Series((1000, 1), (1050, spikeCoherence), (5000, 1));

            var smoothed = CurvesMath.SmoothMagnitude(magnitude, coherence, SmoothingEnum.OctaveOver3, 512);

            Assert.Equal(expected, smoothed[0].Y, 2);
            Assert.Equal(0, smoothed[2].Y, 6);   // 5 kHz lies beyond a third of an octave
            Assert.Equal(magnitude, CurvesMath.SmoothMagnitude(magnitude, coherence, SmoothingEnum.None, 512));
        }

        [Fact]
        public void PhaseSmoothingAveragesAcrossTheWrap()
        {
            var phase = Series((1000, 170), (1020, -170));
            var smoothed = CurvesMath.SmoothPhase(Series((1000, 0), (1020, 0)), phase, CurvesMath.DefaultCoherence(phase), SmoothingEnum.Octave, 512);

            Assert.Equal(180, Math.Abs(smoothed[0].Y), 6);
        }

        [Fact]
        public void BandSpectrumSumsThePowerOfEachBandAtItsCentre()
        {
            var bands = CurvesMath.BandSpectrum(Series((900, 0), (1000, 0), (1100, 0), (2000, 10)), SmoothingEnum.Octave);

            Assert.Equal(new[] { 1000.0, 2000 }, bands.Select(p => Math.Round(p.X, 6)));
            Assert.Equal(10 * Math.Log10(3), bands[0].Y, 6);
            Assert.Equal(10, bands[1].Y, 6);
        }

        static IBaseCurve Curve(double db, double phase, double coherence) =>
            new BaseCurve(Series((100, db), (1000, db), (10000, db)), Series((100, phase), (1000, phase), (10000, phase)), Series((100, coherence), (1000, coherence), (10000, coherence)));

        [Theory]
        [InlineData(MathOperation.Average, 2, 2, 2, 26.6)]    // weighted by coherence 1 and 0.5
        [InlineData(MathOperation.AbsoluteValue, 6.9897, 6.9897, 6.9897, 0)]  // |1 + 2j|, phase 0
        [InlineData(MathOperation.Multiply, 12, 12, 12, -180)]    // (0 + 6 dB) * 2, (0 + 90 deg) * 2 wrapped
        [InlineData(MathOperation.Merge, 0, 3, 6, 90)]        // halfway through the fade at 1 kHz
        [InlineData(MathOperation.Nop, 0, 0, 0, 0)]
        public void OperationsOnTwoCurves(MathOperation operation, double at100, double at1k, double at10k, double phaseAt10k)
        {
            var curves = new List<IBaseCurve> { Curve(0, 0, 1), Curve(6.0206, 90, 0.5) };

            var result = curves.DoCurvesOperation(operation, true, 1000, 500, 2, true);

            Assert.Equal(new[] { at100, at1k, at10k }, result.Magnitude.Points.Select(p => Math.Round(p.Y, 1)), new ToleranceComparer(0.1));
            Assert.Equal(phaseAt10k, result.Phase.Points.Last().Y, 1);
        }

        [Fact]
        public void DivideAndNormalizeTakeOneCurve()
        {
            var curve = new List<IBaseCurve> { Curve(6, 90, 1) };

            Assert.Equal(3, curve.DoCurvesOperation(MathOperation.Divide, true, 1000, 50, 2, true).Magnitude.Points.First().Y, 6);
            Assert.Equal(45, curve.DoCurvesOperation(MathOperation.Divide, true, 1000, 50, 2, true).Phase.Points.First().Y, 6);
            Assert.All(curve.DoCurvesOperation(MathOperation.Normalize, true).Magnitude.Points, p => Assert.Equal(0, p.Y, 6));
            Assert.Throws<ArgumentOutOfRangeException>(() => curve.DoCurvesOperation(MathOperation.Divide, true, 1000, 50, 0, true));
        }

        [Fact]
        public void CacheKeepsEachSlotUntilItsKindIsInvalidated()
        {
            var cache = CurvesCacheManger.Istance;
            var curve = Curve(0, 0, 1);
            var points = Series((1, 1));

            cache.UpdateCache(curve, CurvesCacheManger.CachedCurveType.None, points, points, null);
            cache.UpdateCache(curve, CurvesCacheManger.CachedCurveType.Smoothing, points, null, null);
            cache.UpdateCache(curve, CurvesCacheManger.CachedCurveType.Smoothing, null, points, null);
            var smoothing = cache.GetCachedCurve(curve, CurvesCacheManger.CachedCurveType.Smoothing);
            Assert.True(smoothing.Magnitude.IsValid && smoothing.Phase.IsValid && !smoothing.Coherence.IsValid);

            cache.InvalidateCache(curve, CurvesCacheManger.CachedCurveType.Smoothing);
            Assert.False(cache.GetCachedCurve(curve, CurvesCacheManger.CachedCurveType.Smoothing).Magnitude.IsValid);
            Assert.Same(points, cache.GetCachedCurve(curve).Phase.Points);

            cache.UpdateCache(curve, CurvesCacheManger.CachedCurveType.Smoothing, points, null, null);
            cache.InvalidateCache(curve);
            Assert.False(cache.GetCachedCurve(curve).Magnitude.IsValid);
            Assert.False(cache.GetCachedCurve(curve, CurvesCacheManger.CachedCurveType.Smoothing).Magnitude.IsValid);
            Assert.False(cache.GetCachedCurve(Curve(0, 0, 1)).Magnitude.IsValid);
        }

        sealed class ToleranceComparer : IEqualityComparer<double>
        {
            readonly double m_tolerance;
            public ToleranceComparer(double tolerance) { m_tolerance = tolerance; }
            public bool Equals(double a, double b) => Math.Abs(a - b) <= m_tolerance;
            public int GetHashCode(double value) => 0;
        }
    }
}
