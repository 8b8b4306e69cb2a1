using System;
using DalroVio.Audio.Extensions.HealthPlus.Helpers;
using DalroVio.Audio.Extensions.HealthPlus.Models.Config;
using DalroVio.Audio.Extensions.HealthPlus.ViewModels.DiagnosticsPart;
using Xunit;

namespace Armonia.Tests.HealthPlus
{
    // A stored impedance measure with its reference, and the graph pan/zoom rules.
    public class DiagnosticsMeasureTests
    {
        [Fact]
        public void ImpedanceMeasureWithReferenceRoundTripsThroughStatus()
        {
            var time = new DateTime(2024, 5, 1, 10, 0, 0, DateTimeKind.Utc);
            var reference = new ImpedanceMeasureData("ch1", ImpedanceMeasureConfig.Default, DiagnosticsMeasureResult.Pass, time, null, 8, [100, 1000], [8.1, 9.5], [3, -4]);
            var measure = reference with { Result = DiagnosticsMeasureResult.Warning, Reference = reference, Magnitudes = [8.9, 11] };

            var back = ImpedanceMeasureData.FromStatus(measure.GetStatus());

            Assert.Equal(DiagnosticsMeasureResult.Warning, back.Result);
            Assert.Equal(new[] { 8.9, 11 }, back.Magnitudes);
            Assert.Equal(time, back.TimeStamp);
            Assert.Equal(DiagnosticsMeasureResult.Pass, back.Reference.Result);
            Assert.Null(back.Reference.Reference);
            Assert.Equal(reference.Magnitudes, back.Reference.Magnitudes);
        }

        [Theory]
        [InlineData(10, 0, 1000, 10, 110)]
        [InlineData(10, 0, 105, 5, 105)]      // pushed back inside, width kept
        [InlineData(-10, 0, 1000, 0, 100)]
        [InlineData(10, 20, 90, 20, 90)]      // window wider than the limits: clamped to them
        public void PanKeepsTheWindowInsideItsLimits(double variation, double absMin, double absMax, double expMin, double expMax)
        {
            GraphHelper.CalculatePanMinMax(variation, 0, 100, absMin, absMax, out var min, out var max);
            Assert.Equal(expMin, min, 9);
            Assert.Equal(expMax, max, 9);
        }

        [Theory]
        [InlineData(1, 50, 1, 99)]           // zoom in around the middle
        [InlineData(-1, 0, 0, 102)]          // zoom out from the left edge
        [InlineData(20, 50, 0, 100)]         // a zoom that would invert the window is refused
        public void ZoomKeepsTheTargetPointAndRefusesInvertedWindows(double steps, double target, double expMin, double expMax)
        {
            GraphHelper.CalculateZoomMinMax(steps, 0, 100, -1000, 1000, target, 0.1, out var min, out var max);
            Assert.Equal(expMin, min, 9);
            Assert.Equal(expMax, max, 9);
        }
    }
}
