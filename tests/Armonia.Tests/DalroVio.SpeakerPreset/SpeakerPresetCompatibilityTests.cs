using DalroVio.SpeakerPreset;
using Xunit;

namespace Armonia.Tests.SpeakerPreset
{
    public class SpeakerPresetCompatibilityTests
    {
        private const string OutEq = "speaker.0.WaysStauses.ways.0.eq.layers.0.filters.";

        [Fact]
        public void PresetNeeds_AreWorkedOut_AndCheckedAgainstDevices()
        {
            var preset = new Dictionary<string, string>
            {
                ["speaker.0.WaysStauses.ways.3.cliplimiter.enable"] = "1",
                ["speaker.0.WaysStauses.ways.3.cliplimiter.flags"] = "2",
                ["speaker.0.WaysStauses.ways.0.dynamiceq.layers.0.filters.0.enable"] = "1",
            };
            for (var i = 2; i < 8; i++)
                preset[$"{OutEq}{i}.enable"] = "1";

            var needs = SpeakerPresetCompatibilityHelper.GetSpeakerPresetFeatures(preset, null);

            Assert.Equal(6, needs.OutputEq.MaxParametricFilters);
            Assert.Equal(new SpeakerPresetFeatures.ClipLimiterFeatures(true, true), needs.ClipLimiter);
            Assert.True(needs.SupportedBy(SpeakerPresetFeatures.Flexa));
            // Nota: 5 output parametric filters and a clip limiter without flags.
            Assert.False(needs.SupportedBy(SpeakerPresetFeatures.Nota));
        }

        [Fact]
        public void Features_SurviveSerialization_AndDeclaredFeaturesAreRead()
        {
            var text = SpeakerPresetFeatures.Flexa.Serialize();
            var preset = new Dictionary<string, string> { ["UsedFeatures"] = "\"" + text + " future.token\"" };

            Assert.True(SpeakerPresetCompatibilityHelper.TryGetDeclaredFeatures(preset, out var features, out var unknown));
            Assert.Equal(SpeakerPresetFeatures.Flexa, features);
            Assert.Equal(new[] { "future.token" }, unknown);
            Assert.False(SpeakerPresetCompatibilityHelper.TryGetDeclaredFeatures(new Dictionary<string, string>(), out _, out _));
        }

        [Fact]
        public void Purge_MovesTheEnabledFiltersDown_UpToTheDeviceLimit()
        {
            var preset = new Dictionary<string, string>
            {
                [$"{OutEq}4.enable"] = "1", [$"{OutEq}4.gain"] = "-3",
                [$"{OutEq}5.enable"] = "0", [$"{OutEq}5.gain"] = "9",
                [$"{OutEq}7.enable"] = "1", [$"{OutEq}7.gain"] = "6",
                [$"{OutEq}9.enable"] = "1", [$"{OutEq}9.gain"] = "1",
                [$"{OutEq}18.enable"] = "1",
                ["speaker.0.meq.layers.0.activecurve"] = "1",
            };
            var device = SpeakerPresetFeatures.Flexa with { ManufacturerEq = false, OutputEq = new(2, true, true, true) };

            var purged = SpeakerPresetCompatibilityHelper.PurgeNotSupportedFeatures(preset, device);

            Assert.Equal(new Dictionary<string, string>
            {
                [$"{OutEq}2.enable"] = "1", [$"{OutEq}2.gain"] = "-3",
                [$"{OutEq}3.enable"] = "1", [$"{OutEq}3.gain"] = "6",
                [$"{OutEq}18.enable"] = "1",
            }, purged);
            Assert.Equal(10, preset.Count);
        }

        // A reader over the caller's stream leaves it open, for plain text as well.
        [Fact]
        public void MeqReader_LeavesTheCallersStreamOpen()
        {
            using var stream = new MemoryStream("FILE_VERSION;1;\nname;\"Sub\";\n"u8.ToArray());

            using (var reader = new MeqReader(stream, true))
                Assert.True(reader.TryRead(out _));

            Assert.True(stream.CanRead);
        }
    }
}
