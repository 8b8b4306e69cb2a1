using DalroVio.Audio;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using Xunit;

namespace Armonia.Tests.Equalizers
{
    public class FilterShopTapsTests : IDisposable
    {
        private readonly string m_dir = Directory.CreateTempSubdirectory("fir").FullName;

        public void Dispose() => Directory.Delete(m_dir, true);

        private string Write(string text)
        {
            string path = Path.Combine(m_dir, Guid.NewGuid() + ".txt");
            File.WriteAllText(path, text);
            return path;
        }

        // The custom FIR import job: a FilterShop(TM) tap file is read as the FIR helper reads it
        // (File.OpenText, the device's tap limit or none), and its sampling frequency names the
        // filter's sample rate. (The helper itself shows message boxes: no WPF runtime here.)
        [Fact]
        public void TapFileGivesTapsAndSampleRate()
        {
            string path = Write("FilterShop FIR export\nSampling frequency: 48 kHz\n\n0.25\n-1.5e-1\n; end of taps\n0.0125\n");

            using (var reader = File.OpenText(path))
            {
                Assert.True(FilterShop.TryExtract(reader, out var fs, out var taps));
                Assert.Equal(new[] { 0.25, -0.15, 0.0125 }, taps);
                Assert.True(CustomFIR.TryGetSampleRate(fs.Value, out var rate));
                Assert.Equal(SamplingRate.KHz48, rate);
            }

            // A device's tap limit stops the reading there.
            using (var reader = File.OpenText(path))
            {
                Assert.True(FilterShop.TryExtract(reader, out _, out var taps, 2));
                Assert.Equal(2, taps.Length);
            }
        }

        // Damaged files are refused: text among the taps, a sampling frequency that is no number,
        // a file without taps.
        [Theory]
        [InlineData("0.5\n0.25\nerror: truncated\n0.1\n")]
        [InlineData("Fs = n/a\n0.5\n")]
        [InlineData("Sampling frequency: 48000\n")]
        public void DamagedTapFileIsRefused(string text)
        {
            using var reader = File.OpenText(Write(text));
            Assert.False(FilterShop.TryExtract(reader, out _, out var taps));
            Assert.Null(taps);
        }
    }
}
