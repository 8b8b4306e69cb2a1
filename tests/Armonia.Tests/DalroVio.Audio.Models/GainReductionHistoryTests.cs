using System.Linq;
using DalroVio.Audio.Models.KDSPSeries;
using Xunit;

namespace Armonia.Tests.AudioModels
{
    public class GainReductionHistoryTests
    {
        [Fact]
        public void KeepsOneSamplePerSecondWithNewestAtRightEdge()
        {
            var history = new GainReductionHistory(5);
            history.Add(3);
            history.Add(7); // within one second of the first: dropped

            var points = history.Points.ToList();
            Assert.Equal(new[] { 3.0 }, history.Values);
            Assert.Equal(5, points.Count);
            Assert.Equal(4, points[4].X);
            Assert.Equal(3, points[4].Y);
            Assert.All(points.Take(4), p => Assert.Equal(0, p.Y));

            history.Reset(); // the next sample is stored at once
            history.Add(4);
            Assert.Equal(new[] { 4.0 }, history.Values);
        }
    }
}
