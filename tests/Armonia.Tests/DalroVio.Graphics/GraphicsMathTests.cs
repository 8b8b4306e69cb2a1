using DalroVio.CurvesOperations;
using DalroVio.Graphics;
using Xunit;

namespace Armonia.Tests.Graphics
{
    public class GraphicsMathTests
    {
        [Theory]
        [InlineData(1, -1, 1, 1, true, 1, 0)]   // crossing
        [InlineData(3, -1, 3, 1, false, 0, 0)]  // the lines cross beyond b
        [InlineData(1, 0, 3, 0, true, 1, 0)]    // collinear overlap: c is reported
        [InlineData(0, 1, 2, 1, false, 0, 0)]   // parallel
        public void SegmentsIntersectOnlyWithinBothSegments(double cx, double cy, double dx, double dy, bool expected, double x, double y)
        {
            bool found = PointMath.TryIntersectSegments(new Point(0, 0), new Point(2, 0), new Point(cx, cy), new Point(dx, dy), out var at, out _);

            Assert.Equal(expected, found);
            if (expected) Assert.Equal(new Point(x, y), at);
        }

        [Fact]
        public void PerpendicularDistanceOfAPointFromALine()
        {
            Assert.Equal(Math.Sqrt(2), PointMath.FindPerpendicularDistance(new Point(0, 2), new Point(0, 0), new Point(2, 2)), 12);
            Assert.Equal(3, PointMath.FindPerpendicularDistance(new Point(4, 9), new Point(1, 0), new Point(1, 5)));
        }

        [Theory]
        [InlineData(false, double.NaN)]
        [InlineData(true, -20)]
        public void UniformResamplesOnTheGridAndMarksWhatLiesBeyondThePoints(bool extendEnds, double beyond)
        {
            var points = new List<Point> { new Point(5, 0), new Point(15, -10), new Point(25, -20) };

            var uniform = CurvesMath.Uniform(10f, points, 4, extendEnds);

            Assert.Equal(new double[] { 0, 10, 20, 30 }, uniform.Select(p => p.X));
            Assert.Equal(new[] { extendEnds ? 0 : double.NaN, -5, -15, beyond }, uniform.Select(p => p.Y));
        }
    }
}
