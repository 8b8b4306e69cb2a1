using System.IO.Compression;
using System.Text;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Windows.Status;
using Xunit;

namespace Armonia.Tests.AudioWindows
{
    // Speaker files (.spk2 entries, the .spk3 package's header and preset). The writer always encrypts (FlexaCrypto, whose key is
    // a hidden string that is not in the sources), so plain files are made here as other tools write them and read through the
    // program's plain reader.
    public class SpeakerFileTests : IDisposable
    {
        private readonly string m_Folder = Directory.CreateTempSubdirectory("spk").FullName;

        public void Dispose() => Directory.Delete(m_Folder, true);

        private string WriteFile(string name, params string[] lines)
        {
            var path = Path.Combine(m_Folder, name);
            File.WriteAllLines(path, lines);
            return path;
        }

        [Fact]
        public void PlainSpeakerFileReadsKnownKeysDecodedAndDefaulted()
        {
            var path = WriteFile("a.spk2",
                "FILE_VERSION;7;",
                "speaker.0.brandname;\"Acme\\u003B Sound\";",
                "speaker.0.brandname;\"Second\";",
                "",
                "speaker.0.WaysNames;\"Low\\u007CHigh\";",
                "speaker.0.speakerdescription;a;b;",
                "speaker.0.WaysStauses.ways.1.ratedpower.power;250;",
                "not.a.speaker.key;1;");

            var entries = SpeakerV2Reader.ReadEntriesFromUncompressed(path);

            Assert.Equal("\"Acme; Sound\"", entries[SpeakerV2Common.BRAND_KEY]);
            Assert.Equal("\"Low|High\"", entries[SpeakerV2Common.WAYSNAMES_KEY]);
            Assert.Equal("\"a;b\"", entries[SpeakerV2Common.DESCRIPTION_KEY]);
            Assert.Equal("250", entries["speaker.0.WaysStauses.ways.1.ratedpower.power"]);
            Assert.False(entries.ContainsKey("not.a.speaker.key"));
            Assert.Equal("\"-\"", entries[SpeakerV2Common.APPLICATION_KEY]);
            Assert.Equal("3", entries[SpeakerV2Common.SPEAKER_TYPE_KEY]);
        }

        // A file version newer than the reader knows, and a line with no separator.
        [Theory]
        [InlineData("FILE_VERSION;8;")]
        [InlineData("FILE_VERSION;7;|speaker.0.brandname")]
        public void DamagedSpeakerFileIsRefused(string lines)
        {
            Assert.Null(SpeakerV2Reader.ReadEntriesFromUncompressed(WriteFile("bad.spk2", lines.Split('|'))));
        }

        [Fact]
        public void PackageHeaderKeepsSplitCharactersThroughWriteAndRead()
        {
            var header = new SpeakerV3Helper.Header
            {
                Brand = "Acme; \"Pro\"",
                Family = "F/1",
                Model = "M",
                Application = "Install",
                WaysCount = "2",
                WaysNames = "Low | High",
                CustomImageFileName = "pic.png",
            };
            header.MeqFiles["0"] = new() { Tuple.Create("Flat", "0\\0.meq"), Tuple.Create("Loud", "0\\1.meq") };
            header.MeqFiles["1"] = new();
            var path = Path.Combine(m_Folder, SpeakerV3Helper.HEADER_FILENAME);
            header.Serialize(path);

            SpeakerV3Helper.Header read;
            using (var stream = File.OpenRead(path))
                read = SpeakerV3Helper.Header.Deserialize(stream);

            Assert.Equal((header.Brand, header.Family, header.WaysNames, header.CustomImageFileName), (read.Brand, read.Family, read.WaysNames, read.CustomImageFileName));
            Assert.Equal(new[] { "0", "1" }, read.MeqFiles.Keys);
            Assert.Equal(header.MeqFiles["0"], read.MeqFiles["0"]);
            Assert.Empty(read.MeqFiles["1"]);
        }

        [Fact]
        public void PackagedSpeakerPresetIsExtracted()
        {
            var package = Path.Combine(m_Folder, "Brand#Model.spk3");
            var preset = Encoding.ASCII.GetBytes("encrypted preset bytes");
            using (var zip = ZipFile.Open(package, ZipArchiveMode.Create))
            {
                using (var entry = zip.CreateEntry(SpeakerV3Helper.SPEAKERPRESET_FILENAME).Open()) entry.Write(preset);
                using (var entry = zip.CreateEntry(SpeakerV3Helper.HEADER_FILENAME).Open()) entry.Write(Encoding.ASCII.GetBytes("brand;\"B\""));
            }

            Assert.True(SpeakerV3Helper.ExtractSpk2(package, out var spk2));

            Assert.Equal("Brand#Model.spk2", Path.GetFileName(spk2));
            Assert.Equal(preset, File.ReadAllBytes(spk2));
            Directory.Delete(Path.GetDirectoryName(spk2), true);
        }
    }
}
