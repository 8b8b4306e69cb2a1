using DalroVio.Compressing.SevenZip;
using Xunit;

namespace Armonia.Tests.SevenZip
{
    // Runs the 7-Zip executable that the Linux platform assembly deploys (Debian package p7zip-full).
    public class SevenZipHelperTests : IDisposable
    {
        private readonly string m_root = Directory.CreateTempSubdirectory("7z").FullName;

        public void Dispose() => Directory.Delete(m_root, true);

        private string MakeFolder()
        {
            var folder = Path.Combine(m_root, "data");
            Directory.CreateDirectory(Path.Combine(folder, "sub dir"));
            File.WriteAllText(Path.Combine(folder, "a.txt"), "alpha");
            File.WriteAllBytes(Path.Combine(folder, "sub dir", "b.bin"), Enumerable.Range(0, 5000).Select(i => (byte)i).ToArray());
            return folder;
        }

        [Theory]
        [InlineData(false, "a.txt")]
        [InlineData(true, "data/a.txt")]
        public void CompressFolder_ThenExtract_GivesTheFilesBack(bool includeRootFolder, string textFile)
        {
            var folder = MakeFolder();
            var archive = Path.Combine(m_root, "out.7z");
            File.WriteAllText(archive, "stale archive that must be replaced");

            Assert.True(SevenZipHelper.CompressFolder(folder, archive, includeRootFolder));
            var target = Path.Combine(m_root, "extracted");
            Assert.True(SevenZipHelper.Extract(archive, target));

            Assert.Equal("alpha", File.ReadAllText(Path.Combine(target, textFile)));
            var bin = Path.Combine(target, includeRootFolder ? "data" : "", "sub dir", "b.bin");
            Assert.Equal(File.ReadAllBytes(Path.Combine(folder, "sub dir", "b.bin")), File.ReadAllBytes(bin));
        }

        [Fact]
        public void ExtractFile_WritesOneEntry_AndFailsForAMissingOne()
        {
            var archive = Path.Combine(m_root, "one.7z");
            Assert.True(SevenZipHelper.CompressFolder(MakeFolder(), archive, false));
            var output = Path.Combine(m_root, "copy.bin");
            File.WriteAllText(output, "old");

            Assert.True(SevenZipHelper.ExtractFile(archive, Path.Combine("sub dir", "b.bin"), output));
            Assert.Equal(5000, new FileInfo(output).Length);
            Assert.False(SevenZipHelper.ExtractFile(archive, "missing.txt", output));
            Assert.False(File.Exists(output));
        }

        [Fact]
        public void Extract_OfANonArchive_Fails()
        {
            var bogus = Path.Combine(m_root, "bogus.7z");
            File.WriteAllText(bogus, "not an archive");

            Assert.False(SevenZipHelper.Extract(bogus, Path.Combine(m_root, "x")));
        }
    }
}
