using System.Reflection;
using DalroVio.Audio.Entities.Status;
using FileDialogType = DalroVio.IO.FileDialogType;
using FileTypeManager = DalroVio.IO.FileTypeManager;
using Xunit;

namespace Armonia.Tests.MainApp;

// The status trees the program's callers import and export by file type group (presets, racks, entity lists,
// harmonics presets): the host registers them on the project-file callbacks.
[Collection("Caliburn IoC")]
public class FileTypeGroupsTests
{
    [Fact]
    public void HostRegistersTheStatusTreeGroups_AndAnEntityPresetReadsBackThroughThem()
    {
        const string binaryFormatter = "System.Runtime.Serialization.EnableUnsafeBinaryFormatterSerialization";
        AppContext.TryGetSwitch(binaryFormatter, out var wasEnabled);
        AppContext.SetSwitch(binaryFormatter, true);
        var (version, global) = (DalroVio.Versioning.VersionHandler.Version, DalroVio.Versioning.VersionHandler.GlobalVersion);
        var folder = Directory.CreateTempSubdirectory().FullName;
        try
        {
            var fileTypes = new FileTypeManager();
            _ = new Armonia.Model.Host(DispatchProxy.Create<DalroVio.MVVM.ILogService, ProjectFileV1Tests.Service>(), fileTypes);
            Assert.True(fileTypes.TryGetDialogExtensions("Entity", FileDialogType.Import, out var presets));
            Assert.Equal(new[] { ".pam", ".pam2" }, presets.OrderBy(e => e));
            Assert.True(fileTypes.CanExport("Rack") && fileTypes.CanExport("Harmonics") && fileTypes.CanImport("Entity List"));

            var preset = new AudioSystemStatusEntity { Id = "amp-1", Name = "Live", ModelId = "test.amp" };
            preset.Status.Registry["Module_0"] = new byte[] { 1, 2 };
            var path = Path.Combine(folder, "Live.pam2");
            Assert.True(fileTypes.TryExport("Entity", path, preset));
            Assert.True(fileTypes.TryImport("Entity", path, out AudioSystemStatusEntity read));
            Assert.Equal("Live", read.Name);
            Assert.Equal(new byte[] { 1, 2 }, (byte[])read.Status.Registry["Module_0"]);

            // the same preset as one of the entities the user adds from files; a file that is no preset is refused
            File.WriteAllText(Path.ChangeExtension(path, ".pam"), "no preset");
            Assert.False(fileTypes.TryImport("Entity List", Path.ChangeExtension(path, ".pam"), out IEnumerable<AudioSystemStatusEntity> _));
            File.Copy(path, Path.ChangeExtension(path, ".pam"), true);
            Assert.True(fileTypes.TryImport("Entity List", Path.ChangeExtension(path, ".pam"), out IEnumerable<AudioSystemStatusEntity> list));
            Assert.Equal("amp-1", Assert.Single(list).Id);
        }
        finally
        {
            AppContext.SetSwitch(binaryFormatter, wasEnabled);
            (DalroVio.Versioning.VersionHandler.Version, DalroVio.Versioning.VersionHandler.GlobalVersion) = (version, global);
            Directory.Delete(folder, true);
        }
    }
}
