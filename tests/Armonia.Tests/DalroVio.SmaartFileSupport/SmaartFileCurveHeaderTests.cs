using DalroVio.CurvesOperations;
using DalroVio.CurvesOperations.Interfaces;
using DalroVio.Graphics;
using DalroVio.SmaartFileSupport;
using DalroVio.SmaartFileSupport.Enumerators;
using DalroVio.SmaartFileSupport.FileParts;
using Xunit;

namespace Armonia.Tests.SmaartFileSupport
{
    public class SmaartFileCurveHeaderTests
    {
        class Series : IPointGenerator
        {
            public IEnumerable<Point> Points { get; init; }
            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        }

        [Theory]
        [InlineData(false, TraceTypeEnum.Transfer, 3)]
        [InlineData(true, TraceTypeEnum.Spectrum, 8192)]
        public void CurveHeaderPlacesTheBlocksOneAfterTheOther(bool isSpectrum, TraceTypeEnum type, int bins)
        {
            var points = new Series { Points = new[] { new Point(20, 0), new Point(40, -3), new Point(80, -6) } };
            var header = new SmaartFileReferenceHeader(new BaseCurve(points.Points, points.Points, points.Points) { IsSpectrum = isSpectrum });

            Assert.Equal((type, bins, 16 + SmaartFileReferenceHeader.SIZE), (header.Type, header.Bins, header.FreqOffset));
            Assert.Equal(header.FreqOffset + bins * 4, header.MagOffset);
            var transferBlocks = new[] { header.RealDataOffset, header.ImmagDataOffset, header.CohOffset };
            Assert.Equal(isSpectrum ? new[] { 0, 0, 0 } : new[] { 1, 2, 3 }.Select(i => header.MagOffset + i * bins * 8), transferBlocks);
        }

        [Fact]
        public void TransferCurveWrittenToAFileReadsBackItsMagnitudeAndPhase()
        {
            var magnitude = new[] { new Point(20, -3), new Point(40, double.NaN), new Point(80, 6) };
            var phase = new[] { new Point(20, 90), new Point(40, -45), new Point(80, 0) };
            var coherence = new[] { new Point(20, 1), new Point(40, 0.5), new Point(80, 1) };
            var path = Path.GetTempFileName();
            try
            {
                var curve = new BaseCurve(magnitude, phase, coherence);
                Assert.True(new SmaartFile(curve).WriteSmaartFile(path));

                var read = SmaartFile.GetSmaartFile(path);

                Assert.Equal(new double[] { -3, -3, 6 }, SmaartHelper.GetMagnitudePoints(read).Select(p => Math.Round(p.Y, 9)));
                Assert.Equal(new double[] { 90, -45, 0 }, SmaartHelper.GetPhasePoints(read).Select(p => Math.Round(p.Y, 9)));
                Assert.Equal(new double[] { 20, 40, 80 }, SmaartHelper.GetPhasePoints(read).Select(p => p.X));
                Assert.Equal(new double[] { 1, 0.5, 1 }, read.MeasurementData.Coherence);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void SpectrumIsStoredAsPowerOnTheUniformGrid()
        {
            var magnitude = new Series { Points = new[] { new Point(0, -10), new Point(2 * 48000.0 / 16384, -30) } };
            var file = new SmaartFile(new BaseCurve(magnitude.Points, magnitude.Points, magnitude.Points) { IsSpectrum = true });

            Assert.Equal(8192, file.MeasurementData.Magnitude.Count);
            Assert.Equal(new[] { 0.1, 0.01, 0.001, 0.001 }, file.MeasurementData.Magnitude.Take(4).Select(m => Math.Round(m, 12)));
            Assert.Equal(-20, SmaartHelper.GetMagnitudePoints(file)[1].Y, 9);
            Assert.Empty(file.MeasurementData.Real);
        }
    }
}
