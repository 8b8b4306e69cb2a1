using System.Reflection;
using Armonia.UI.ViewModels.ProjectVersions;
using DalroVio.Audio.Projects.Interfaces;
using DalroVio.Audio.Projects.Status;
using DalroVio.Audio.Projects.Status.AudioSystem;
using DalroVio.Interfaces;
using DalroVio.PrivateSecurity.Serialization;
using DalroVio.Versioning;
using Xunit;

namespace Armonia.Tests.UIViewModels
{
    // The box's texts are read through the process-wide provider (the culture), which the test puts in place.
    [Collection("Caliburn IoC")]
    public class ProjectVersionsTests : IDisposable
    {
        private static readonly FieldInfo ProviderField = typeof(DalroVio.Utilities.PIoC).GetField("m_provider", BindingFlags.NonPublic | BindingFlags.Static)!;
        private readonly object m_previousProvider = ProviderField.GetValue(null);

        public ProjectVersionsTests() => new DalroVio.Utilities.PIoCServiceProvider(new[] { new System.ComponentModel.Composition.Hosting.TypeCatalog(typeof(Armonia.Tests.AudioCommonWindows.AoipPatchableTests.CultureHost)) });

        public void Dispose() => ProviderField.SetValue(null, m_previousProvider);

        public class Answers : DispatchProxy
        {
            public static string AutoSaves;
            protected override object Invoke(MethodInfo m, object[] args) => m.Name switch
            {
                "get_AutoSavesDirectory" => AutoSaves,
                "get_ProjectId" => Guid.Empty,
                _ => m.ReturnType.IsValueType && m.ReturnType != typeof(void) ? Activator.CreateInstance(m.ReturnType) : null
            };
        }

        // Versions box of a local project: its auto-saves (paw4 files written by the
        // program's writer) are listed as unnamed versions; a file that is not a project is skipped.
        [Fact]
        public void VersionsBox_ListsReadableAutoSavesOfLocalProject()
        {
            var root = Directory.CreateTempSubdirectory().FullName;
            var folder = Directory.CreateDirectory(Path.Combine(root, Guid.Empty.ToString("N"))).FullName;
            var versionId = Guid.NewGuid();
            var source = Path.GetTempFileName();
            File.WriteAllBytes(source, new byte[] { 1, 2 });
            var good = Path.Combine(folder, "a.paw4");
            Assert.True(AudioSystemV4Helper.CreateAudioSystemStatus(source, good,
                new AudioSystemInfoStatus { SystemName = "Hall", ProjectId = "p", ProjectVersionId = versionId.ToString("N") },
                new SoftwareInfoStatus("Armonia", new Version(3, 0), VersionType.Release)));
            File.WriteAllText(Path.Combine(folder, "damaged.paw4"), "not a project");
            Answers.AutoSaves = root;

            var vm = new ProjectVersionsViewModel(DispatchProxy.Create<IProvideProjectInfos, Answers>(), DispatchProxy.Create<IAudioSystemManagementService, Answers>());
            vm.UpdateActiveProject();

            var only = Assert.Single(vm.AvailableVersions);
            Assert.Equal((versionId, good, true, false), (only.Version.ID, only.Version.FilePath, only.Version.IsAutoSave, only.IsNamed));
            Assert.Equal(0, vm.NamedCount);
            Directory.Delete(root, true);
            File.Delete(source);
        }
    }
}
