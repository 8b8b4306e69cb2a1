using System.Globalization;
using System.IO.Compression;
using DalroVio.Audio.Common._Amplifier.Commands;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Flexa.Commands;
using DalroVio.Audio.Common.Flexa.Helpers;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.SpeakerPreset;
using DalroVio.Network;
using Xunit;

namespace Armonia.Tests.Flexa
{
    // Speaker presets read from plain files (DalroVio.SpeakerPreset's readers; encrypted files need the hidden key) and turned into the
    // Flexa commands that the gateway's collector sends to a device (DalroVio.Audio.Common.Flexa's helpers).
    public class SpeakerPresetCommandTests : IDisposable
    {
        private readonly string m_Folder = Directory.CreateTempSubdirectory("spkcmd").FullName;

        public void Dispose() => Directory.Delete(m_Folder, true);

        private static readonly string[] s_Preset =
        {
            "FILE_VERSION;7;",
            "speaker.0.modelname;\"Box\\u003B 12\";",
            "speaker.0.WaysCount;2;",
            "speaker.0.hizcapable;1;",
            "speaker.0.WaysStauses.ways.0.gain.gain;3.5;",
            "speaker.0.WaysStauses.ways.0.eq.layers.0.filters.2.gain;2;",
            "speaker.0.WaysStauses.ways.0.peaklimiter.enable;1;",
            "speaker.0.WaysStauses.ways.0.peaklimiter.lockingstateLocking;1;",
            "speaker.0.WaysStauses.ways.0.peaklimiter.lockingstateCode;\"1234\";",
            "speaker.0.WaysStauses.ways.0.voltagelimiter.enable;0;",
            "speaker.0.WaysStauses.ways.1.mute.mute;1;",
        };

        private static Dictionary<string, object> values(Command command, out SetLockConfigCommand[] locks)
        {
            var commands = ((AggregatedCommand)command).Commands;
            locks = commands.Skip(1).Cast<SetLockConfigCommand>().ToArray();
            return ((MultiCommand)commands[0]).GetCommands().ToDictionary(c => c.CommandId, c => ((IBaseSetCommand)c).Value);
        }

        [Fact]
        public void PlainV2Preset_ForTheSecondSpeakerBehindABridge_BecomesWritesOnItsWays_ThenTheLocks()
        {
            var path = Path.Combine(m_Folder, "box.spk2");
            File.WriteAllLines(path, s_Preset.Append("not.a.preset.key;1;"));
            Dictionary<string, string> preset;
            using (var reader = new SpeakerV2Reader(path, true))
                Assert.True(reader.TryRead(out preset));

            // Speaker 1 with output 0 bridged: way 0 lands on output 2, way 1 on output 3.
            var command = SpeakerV2ToFlexaCommandHelper.GenerateCommandForSpeakerPreset(preset, 1, new[] { true, false, false, false }, SpeakerPresetFeatures.Flexa);

            var sets = values(command, out var locks);
            Assert.Equal(3.5, sets["flexa.ways.2.gain.gain"]);
            Assert.Equal(true, sets["flexa.ways.3.mute.mute"]);
            Assert.Equal(20 * Math.Log10(2), (double)sets["flexa.ways.2.eq.layers.0.filters.2.gain"], 9);
            Assert.Equal("Box; 12", sets["flexa.internalrouting.speaker.1.speakernameuser"]);
            Assert.Equal(2, sets["flexa.internalrouting.speaker.1.presetoriginalwayscount"]);
            Assert.DoesNotContain(sets.Keys, k => k.StartsWith("flexa.ways.0.") || k.StartsWith("flexa.ways.4.") || k.Contains("lockingstate"));
            var peakLock = Assert.Single(locks, l => l.DeviceKey == "flexa.ways.2.peaklimiter");
            Assert.Equal((LockingType.Locked, "1234"), (peakLock.Mode.Value, peakLock.Password));
        }

        [Fact]
        public void V2Preset_WithAWayBeyondItsCount_OrANewerVersion_IsRefused()
        {
            var preset = s_Preset.Select(l => l.Split(';')).ToDictionary(p => p[0], p => p[1]);
            preset["speaker.0.WaysCount"] = "1";
            Assert.Throws<KeyNotFoundException>(() => SpeakerV2ToFlexaCommandHelper.GenerateCommandForSpeakerPreset(preset, 0, new bool[4], SpeakerPresetFeatures.Flexa));

            var path = Path.Combine(m_Folder, "new.spk2");
            File.WriteAllLines(path, s_Preset.Prepend("FILE_VERSION;8;"));
            using var reader = new SpeakerV2Reader(path, true);
            Assert.False(reader.TryRead(out _));
        }

        // A plain .spk3 package: the preset, its header and one manufacturer EQ curve in category 0.
        private string writePackage()
        {
            var path = Path.Combine(m_Folder, "box.spk3");
            using var zip = ZipFile.Open(path, ZipArchiveMode.Create);
            void entry(string name, params string[] lines)
            {
                using var writer = new StreamWriter(zip.CreateEntry(name).Open());
                foreach (var line in lines) writer.WriteLine(line);
            }
            entry(SpeakerV3Reader.SPEAKERPRESET_FILENAME, s_Preset);
            entry(SpeakerV3Header.FILE_NAME, "brand;\"Acme\"", "categories.count;1", "categories.0.filescount;1",
                "categories.0.files.0.name;\"Loud\\u002Fwarm\"", "categories.0.files.0.path;\"0\\u005C0.meq\"");
            entry("0/0.meq", "FILE_VERSION;1;", "name;\"Loud\";", "layers.0.filters.3.enable;1;", "layers.0.filters.3.gaina;6;");
            return path;
        }

        [Fact]
        public void PlainV3Package_InHiZ_WithItsCurve_SetsTheLimitersAndTheManufacturerEq()
        {
            using var reader = new SpeakerV3Reader(File.OpenRead(writePackage()));
            Assert.True(reader.TryRead(true, out var header, out var preset, out var meqData, out var error), error);
            var (name, file) = Assert.Single(header.MeqFiles["0"]);
            var curve = Assert.Single(meqData["0"]);
            Assert.Equal(("Loud/warm", "0\\0.meq", "Loud/warm"), (name, file, curve.Name));

            var meq = new SpeakerV3ToFlexaCommandHelper.ManufacturerEQInfo { MeqA = curve.Preset, MeqAName = curve.Name };
            var sets = values(SpeakerV3ToFlexaCommandHelper.GenerateCommandForSpeakerPreset(preset, 0, new bool[4], SpeakerPresetFeatures.Flexa, true, 100, meq), out _);

            Assert.Equal(100 * Math.Sqrt(2), (double)sets["flexa.ways.0.peaklimiter.threshold"], 9);
            Assert.Equal(50.0, sets["flexa.ways.0.voltagelimiter.threshold"]);
            Assert.Equal((true, 0.5), (sets["flexa.ways.0.voltagelimiter.enable"], sets["flexa.ways.0.voltagelimiter.attacktime"]));
            Assert.Equal((false, false), (sets["flexa.ways.0.powerlimiter.enable"], sets["flexa.ways.0.currentlimiter.enable"]));
            Assert.Equal(true, sets["flexa.internalrouting.speaker.0.ishizactive"]);
            Assert.Equal("Loud/warm", sets["flexa.internalrouting.speaker.0.meq.layers.0.activecurve"]);
            Assert.Equal(6.0, (double)sets["flexa.internalrouting.speaker.0.meq.layers.0.filters.3.gaina"], 9);
            Assert.Equal(true, sets["flexa.internalrouting.speaker.0.meq.layers.0.filters.3.enable"]);
        }

        // A curve's gains are written with a point; on a computer set to Italian they still load as written, not tenfold.
        [Fact]
        public void ManufacturerEqGain_UnderACommaCulture_LoadsAsWritten()
        {
            var previous = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("it-IT");
            try
            {
                var preset = s_Preset.Select(l => l.Split(';')).ToDictionary(p => p[0], p => p[1]);
                var meq = new SpeakerV3ToFlexaCommandHelper.ManufacturerEQInfo { MeqA = new() { ["layers.0.filters.3.gaina"] = "1.5" }, MeqAName = "Loud" };
                var sets = values(SpeakerV3ToFlexaCommandHelper.GenerateCommandForSpeakerPreset(preset, 0, new bool[4], SpeakerPresetFeatures.Flexa, false, 0, meq), out _);
                Assert.Equal(1.5, (double)sets["flexa.internalrouting.speaker.0.meq.layers.0.filters.3.gaina"], 9);
            }
            finally
            {
                CultureInfo.CurrentCulture = previous;
            }
        }

        // Loading a preset plays it from the memory the caller names (the user memory), not from both memories.
        [Fact]
        public void LoadPreset_PlaysFromTheNamedMemory()
        {
            var load = new LoadPresetAndReadValues(MemoryTypeEnum.UserMemory, 3, null);
            var play = Assert.IsType<PresetPlayCommand>(Assert.Single(load.Commands));
            Assert.Equal((MemoryTypeEnum.UserMemory, 3), (play.MemoryType, play.SlotNumber));
        }

        [Fact]
        public void HiZ_OnAPresetThatIsNotHiZCapable_IsRefused()
        {
            var preset = s_Preset.Select(l => l.Split(';')).ToDictionary(p => p[0], p => p[1]);
            preset["speaker.0.hizcapable"] = "0";
            Assert.Throws<InvalidOperationException>(() => SpeakerV3ToFlexaCommandHelper.GenerateCommandForSpeakerPreset(preset, 0, new bool[4], SpeakerPresetFeatures.Flexa, true, 100));
        }

        // The Mezzo has 5 output parametric filters: the enabled ones move down to the first slots, the others go.
        [Fact]
        public void OnADeviceWithFewerFilters_TheEnabledOutputFiltersMoveDown()
        {
            var preset = s_Preset.Select(l => l.Split(';')).ToDictionary(p => p[0], p => p[1]);
            preset["speaker.0.WaysStauses.ways.0.eq.layers.0.filters.9.enable"] = "1";
            preset["speaker.0.WaysStauses.ways.0.eq.layers.0.filters.9.frequency"] = "250";

            var sets = values(SpeakerV2ToFlexaCommandHelper.GenerateCommandForSpeakerPreset(preset, 0, new bool[4], SpeakerPresetFeatures.Mezzo), out _);

            Assert.Equal((true, 250.0), (sets["flexa.ways.0.eq.layers.0.filters.2.enable"], sets["flexa.ways.0.eq.layers.0.filters.2.frequency"]));
            Assert.DoesNotContain("flexa.ways.0.eq.layers.0.filters.3.enable", sets.Keys);
        }
    }
}
