using DalroVio.Audio.Projects.Status;
using DalroVio.Audio.Projects.Status.AudioSystem;
using DalroVio.PrivateSecurity.Serialization;
using DalroVio.Versioning;
using Xunit;

namespace Armonia.Tests.AudioWindows
{
    // The .paw V4 project file: a status blob packed with the project info and the writing program.
    public class ProjectFileTests : IDisposable
    {
        private readonly string m_Dir = Directory.CreateTempSubdirectory("t042").FullName;

        public void Dispose() => Directory.Delete(m_Dir, true);

        private string Save(string name, AudioSystemInfoStatus info)
        {
            var blob = Path.Combine(m_Dir, "blob.bin");
            File.WriteAllBytes(blob, new byte[] { 1, 2, 3, 250 });
            var paw = Path.Combine(m_Dir, name);
            Assert.True(AudioSystemV4Helper.CreateAudioSystemStatus(blob, paw, info,
                new SoftwareInfoStatus("Armonia", new Version(4, 2, 1), VersionType.Beta)));
            return paw;
        }

        [Fact]
        public void SaveThenLoad_GivesBackStatusInfoAndProgram()
        {
            var paw = Save("Hall.paw", new AudioSystemInfoStatus { SystemName = "", ProjectId = "p1", ProjectVersionId = "v1", IsInstallationMode = true });

            Assert.True(AudioSystemV4Helper.ExtractAudioSystemStatus(paw, out var tmp, out var last, out var info, out var sw));
            Assert.Equal(new byte[] { 1, 2, 3, 250 }, File.ReadAllBytes(tmp));
            Assert.True(last);
            // an empty system name falls back to the file name
            Assert.Equal(("Hall", "p1", "v1", true, false), (info.SystemName, info.ProjectId, info.ProjectVersionId, info.IsInstallationMode, info.IsCloudProject));
            Assert.Equal(("Armonia", new Version(4, 2, 1), VersionType.Beta), (sw.Name, sw.Version, sw.VersionType));
            File.Delete(tmp);
        }

        [Fact]
        public void UpdateVersionId_RewritesOnlyTheVersion()
        {
            var paw = Save("a.paw", new AudioSystemInfoStatus { SystemName = "Sys", ProjectId = "p", ProjectVersionId = "old" });
            var id = Guid.NewGuid();

            Assert.True(AudioSystemV4Helper.UpdatePawVersionId(paw, id));
            Assert.True(AudioSystemV4Helper.ExtractAudioSystemInfoStatus(paw, out var info));
            Assert.Equal(("Sys", "p", id.ToString("N")), (info.SystemName, info.ProjectId, info.ProjectVersionId));
        }

        [Theory]
        [InlineData(new byte[0])]
        [InlineData(new byte[] { 7, 0, 0, 0, 65, 66 })]
        public void NotAProjectFile_IsRefused(byte[] content)
        {
            var paw = Path.Combine(m_Dir, "bad.paw");
            File.WriteAllBytes(paw, content);
            Assert.False(AudioSystemV4Helper.ExtractAudioSystemStatus(paw, out _, out _, out _, out _));
        }
    }
}
