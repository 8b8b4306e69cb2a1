using System.Text;
using DalroVio.Audio.GreyBoxes;
using DalroVio.Audio.GreyBoxes.XSeriesManager;
using Xunit;

namespace Armonia.Tests.GreyBoxes
{
    public class GreyBoxTests
    {
        const int GlobalSize = 512, LegSize = 3152;

        // A .gyx image: the global part, then 8 leg slots; legs get an Id, a label and HPF/LPF frequencies.
        static byte[] Gyx(params (int id, string label, float hpf, float lpf)[] legs)
        {
            var data = new byte[GlobalSize + 8 * LegSize];
            Encoding.ASCII.GetBytes("Box").CopyTo(data, 16);
            for (int slot = 0; slot < 8; slot++)
            {
                int o = GlobalSize + slot * LegSize;
                var leg = slot < legs.Length ? legs[slot] : (-1, "", 0f, 0f);
                BitConverter.GetBytes(leg.Item1).CopyTo(data, o);
                Encoding.ASCII.GetBytes(leg.Item2).CopyTo(data, o + 4);
                BitConverter.GetBytes(leg.Item3).CopyTo(data, o + 48);
                BitConverter.GetBytes(leg.Item4).CopyTo(data, o + 64);
            }
            return data;
        }

        static GreyBox Load(byte[] data)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + PELLARAHelper.PELLARA_GREYBOX_EXTENSION);
            File.WriteAllBytes(path, data);
            try { return PELLARAHelper.GetPELLARASettings(path); } finally { File.Delete(path); }
        }

        [Fact]
        public void GyxFileGivesLegsWithLabels()
        {
            var box = Load(Gyx((2, "Sub", 30, 120), (-1, "", 0, 0), (5, "", 80, 1200)));

            Assert.Equal("Box", Encoding.ASCII.GetString(box.Header.GreyBoxName).TrimEnd('\0'));
            Assert.Equal(new[] { "No Changes", "Leg(2)_Sub", "Leg(5)_80_1200" }, box.Legs.Select(l => l.Label));
            Assert.Equal("Sub", box.Legs[1].NormalizedLabel);
            Assert.Equal(120f, box.Legs[1].XoverFilter.Lpf.Freq);
        }

        [Fact]
        public void MissingOrShortFileGivesNull()
        {
            Assert.Null(PELLARAHelper.GetPELLARASettings(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".gyx")));
            Assert.Null(Load(new byte[100]));
        }

        [Fact]
        public void FilterTypesAreReadFromTheirFloatCodes()
        {
            var band = new EqBand();
            var bytes = new byte[20];
            BitConverter.GetBytes(6f).CopyTo(bytes, 16);
            band.Parse(bytes, 0);
            Assert.Equal(EqBandFilterType.Linkwitz1, band.Type);

            var variable = new Variable();
            variable.Parse(BitConverter.GetBytes(1f).Concat(BitConverter.GetBytes(24f)).ToArray(), 0);
            Assert.Equal((XoverFilterType.LinkwitzRiley, 24f), (variable.Type, variable.Slope));
        }

        [Theory]
        [InlineData(1600, 4, 113)]
        [InlineData(250, 4, 45)]
        [InlineData(0, 4, 0)]
        public void AmplifierPeakVoltageComesFromPowerAndLoad(int power, int ohm, int volt)
        {
            Assert.Equal(volt, XSeriesConverter.CalculateAmpMaxVolt(power, ohm));
        }

        [Fact]
        public void PeakLimiterThresholdIsTheLowerOfLegAndAmplifierCeiling()
        {
            var converter = new XSeriesConverter(32, (int)WHRDistance.Near, 1600, 4, 20, 20);
            converter.SetAmpMaxVolt(100);
            converter.SetGreyBoxValues(0.5f, 250, 20, 0); // 20 + 32 dBu is above the 39.2 dBu ceiling
            Assert.Equal(70.7, converter.PeakLimiterTreshold(), 1);
            Assert.Equal(0.001, converter.PeakLimiterAttack());
            Assert.Equal(0.25, converter.PeakLimiterRelease());
            Assert.True(converter.LowPassEnable());
        }
    }
}
