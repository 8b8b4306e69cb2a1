using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Extensions.HealthPlus.Helpers;
using DalroVio.Audio.Extensions.HealthPlus.Models;
using Xunit;

namespace Armonia.Tests.HealthPlus
{
    // The verdict on a measured impedance curve, the tube split of the drawn curve and the
    // graph bounds the auto-scale writes; the time axis of the health graphs.
    public class HealthPlusDiagnosisTests
    {
        [Theory]
        [InlineData(new[] { 10.0, 100, 1000, 5000 }, new[] { 20000.0, 15000, 12000, 8 }, true, true)]    // open between 20 Hz and 2 kHz
        [InlineData(new[] { 10.0, 100, 1000, 5000 }, new[] { 20000.0, 15000, 9, 8 }, false, true)]       // one loaded point in the band
        [InlineData(new[] { 0.0, 100, 1000 }, new[] { 8.0, 0, 1000000 }, false, false)]                 // no valid point at all
        [InlineData(new[] { 3000.0, 5000 }, new[] { 50000.0, 50000 }, false, true)]                     // high, but outside the band
        public void ImpedanceValidationFindsOpenLoadsOnlyInsideTheBand(double[] frequencies, double[] magnitudes, bool openLoad, bool anyValid)
        {
            MeasurementsHelper.ValidateImpedance(frequencies, magnitudes, out var hasOpenLoad, out var anyValidPoint);

            Assert.Equal(openLoad, hasOpenLoad);
            Assert.Equal(anyValid, anyValidPoint);
        }

        [Fact]
        public void CurveLeavingTheTubeIsSplitAtTheTubeLimit()
        {
            var inPrev = new GraphHelper.PreviousPointHandler();
            var outPrev = new GraphHelper.PreviousPointHandler();
            var inside = new List<DalroVio.Graphics.Point>();
            var outside = new List<DalroVio.Graphics.Point>();

            foreach (var (x, y) in new[] { (100.0, 5.0), (200.0, 10.0) })
            {
                GraphHelper.AddPointWithAreaWrap(x, y, 0, 100, 4, 6, ref inPrev, ref inside);
                GraphHelper.AddPointWithAreaWrap(x, y, 0, 100, 4, 6, ref outPrev, ref outside, true);
            }

            var inY = inside.Select(p => p.Y).Where(y => !double.IsNaN(y)).ToList();
            var outY = outside.Select(p => p.Y).Where(y => !double.IsNaN(y)).ToList();
            Assert.NotEmpty(inY);
            Assert.NotEmpty(outY);
            Assert.All(inY, y => Assert.InRange(y, 4, 6 + 1e-9));
            Assert.All(outY, y => Assert.InRange(y, 6 - 1e-9, 10));
        }

        [Fact]
        public void RulerBoundsStayInsideTheirLimitsWhenTheGraphMoves()
        {
            var bounds = new GraphBounds();
            bounds.UpdateBounds(20, 20000, 10, 25000, 0.1, true);
            bounds.LeftBounds.UpdateBounds(0, 24, 0, 1000, 0.1, false);

            // The auto-scale asks for more than the ruler allows: kept inside its absolute limits.
            bounds.LeftBounds.UpdateBounds(-5, 5000, false);
            Assert.Equal(0, bounds.LeftBounds.Min);
            Assert.Equal(1000, bounds.LeftBounds.Max);

            // With avoidRefresh the values stay as given until the graph's range moves.
            bounds.LeftBounds.UpdateBounds(-5, 30, true);
            Assert.Equal(-5, bounds.LeftBounds.Min);
            bounds.Max = 10000;
            Assert.Equal(0, bounds.LeftBounds.Min);
            Assert.Equal(30, bounds.LeftBounds.Max);

            var copy = new GraphBounds(bounds);
            Assert.Equal(30, copy.LeftBounds.Max);
            Assert.Equal(1000, copy.LeftBounds.AbsoluteMax);
        }

        [Fact]
        public void TimeAxisTextReadsBackToTheSameValue()
        {
            var provider = new TimeFormatProvider();
            var value = new DateTime(2024, 3, 5, 14, 30, 15).ToOADate();

            var text = provider.Format(string.Empty, value, null);

            Assert.Equal("2024-03-05 14:30:15", text);
            Assert.Equal(value, provider.FormatBack(text), 6);
            Assert.Throws<FormatException>(() => provider.FormatBack("05/03/2024"));
        }
    }
}
