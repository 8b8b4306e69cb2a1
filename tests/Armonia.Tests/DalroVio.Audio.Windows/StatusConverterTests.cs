using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Windows.Status.Converters;
using DalroVio.Entities;
using Xunit;

namespace Armonia.Tests.AudioWindows
{
    // K-series status trees pasted or imported onto X-series entities (the MEF-exported converter).
    public class StatusConverterTests
    {
        private static readonly IComponentContainerStatusConverter Converter =
            (IComponentContainerStatusConverter)Activator.CreateInstance(typeof(ComponentContainerStatusConverter), true);

        private static BaseStatus Xover(short alignment) => new BaseStatus
        {
            Registry = { ["Alignment"] = alignment, ["Frequency"] = 120.0, ["Slope"] = 24.0, ["Enable"] = true }
        };

        private static AudioSystemStatusEntity KOutput(short alignment18)
        {
            var child = new BaseStatus { Registry = { ["DeviceFamilyId"] = -4261834, ["id1"] = Xover(2), ["id18"] = Xover(alignment18) } };
            var status = new BaseStatus
            {
                Id = "OutputEqualizer3",
                Registry = { ["DeviceFamilyId"] = -4261834, ["OutputEqualizer_Outputequalizergain"] = -3.0,
                    ["OutputEqualizer_Outputequalizerdelay"] = 1.5, ["OutputEqualizer_Phasereverse"] = true }
            };
            return new AudioSystemStatusEntity { Status = status, ChildrenStatus = new List<BaseStatus> { child } };
        }

        [Fact]
        public void KSeriesOutput_BecomesXSeriesLayers()
        {
            var res = Converter.Convert(KOutput(0), "KSERIES", "FLEXA");

            Assert.Equal("OutputEqualizer3", res.Id);
            Assert.Equal((-3.0, 1.5, true), ((double)res.Registry["gain"], (double)res.Registry["delay"], (bool)res.Registry["polarity"]));
            var layer = (BaseStatus)res.Registry["layers.0"];
            Assert.Equal(19, layer.Registry.Count);
            var lowCut = (BaseStatus)layer.Registry["filters.1"];
            Assert.Equal(CrossoverFilterAlignment.LinkwitzRiley, lowCut.Registry["alignment"]);
            Assert.Equal(120.0, lowCut.Registry["frequency"]);
            Assert.Equal(-4261834, ((BaseStatus)layer.Registry["filters.18"]).Registry["DeviceFamilyId"]);
        }

        [Fact]
        public void VersionZeroFir_KeepsItsTapCount()
        {
            var blob = new MemoryStream();
            using (var w = new BinaryWriter(blob)) { w.Write((byte)0); w.Write(true); w.Write(3); w.Write(0.5); w.Write(0.25); w.Write(0.125); }
            var entry = KOutput(0);
            entry.ChildrenStatus[0].Registry["id0_buf"] = blob.ToArray();

            var fir = (BaseStatus)((BaseStatus)Converter.Convert(entry, "KSERIES", "FLEXA").Registry["layers.0"]).Registry["filters.0"];

            Assert.Equal(3, fir.Registry["tapsnumber"]);
            Assert.Equal(new[] { 0.5, 0.25, 0.125 }, (List<double>)fir.Registry["taps"]);
        }

        [Fact]
        public void HybridFirCrossover_StopsTheConversion()
        {
            Assert.Throws<HybridFirMissingException>(() => Converter.Convert(KOutput((short)CrossoverFilterAlignment.HybridFIR), "KSERIES", "FLEXA"));
        }

        [Fact]
        public void AlreadyConvertedOrSameFamily_PassesStatusThrough()
        {
            var entry = KOutput(0);
            Assert.Same(entry.Status, Converter.Convert(entry, "FLEXA", "FLEXA"));
            entry.Status.Registry["layers.0"] = new BaseStatus();
            Assert.Same(entry.Status, Converter.Convert(entry, "KSERIES", "FLEXA"));
        }

        [Theory]
        [InlineData("KSERIES", "FLEXA", true)]
        [InlineData("-4261834", "-731253241", true)]
        [InlineData("GROUP", "GROUP", true)]
        [InlineData("-731253241", "-731253241", true)]
        [InlineData("FLEXA", "KSERIES", false)]
        [InlineData("FLEXA", "FLEXA", false)]
        public void SupportConversion_FollowsTheDirectedPairs(string source, string destination, bool expected)
        {
            Assert.Equal(expected, Converter.SupportConversion(source, destination));
        }
    }
}
