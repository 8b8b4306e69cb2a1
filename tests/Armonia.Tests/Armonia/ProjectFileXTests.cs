using System.Reflection;
using Armonia.UI;
using Caliburn.Micro;
using DalroVio.Audio.Windows;
using Xunit;

namespace Armonia.Tests.MainApp;

// The newer project files (.pawx, .paw3) the management service opens as the "SystemX" group: the host registers
// them on the project-folder reader, which refuses a file that is no project.
[Collection("Caliburn IoC")]
public class ProjectFileXTests
{
    [Fact]
    public void HostRegistersNewerProjectFiles_AndTheReaderRefusesADamagedOne()
    {
        var getInstance = IoC.GetInstance;
        var (version, global) = (DalroVio.Versioning.VersionHandler.Version, DalroVio.Versioning.VersionHandler.GlobalVersion);
        var saveMessages = 0;
        ShowLocalizedSaveStatusMessage showSaveStatus = (_, _, _, _, _, _) => saveMessages++;
        IoC.GetInstance = (type, key) => type == typeof(ShowLocalizedSaveStatusMessage) ? showSaveStatus : null;
        var folder = Directory.CreateTempSubdirectory().FullName;
        try
        {
            var fileTypes = new DalroVio.IO.FileTypeManager();
            _ = new Armonia.Model.Host(DispatchProxy.Create<DalroVio.MVVM.ILogService, ProjectFileV1Tests.Service>(), fileTypes);

            var damaged = Path.Combine(folder, "Damaged.pawx");
            File.WriteAllText(damaged, "not a project");
            Assert.False(fileTypes.TryImport("SystemX", damaged, out AudioSystemStatus status));
            Assert.Null(status);
            Assert.False(fileTypes.TryImport("SystemX", Path.ChangeExtension(damaged, ".paw3"), out AudioSystemStatus _));
            Assert.True(saveMessages > 0);
        }
        finally
        {
            IoC.GetInstance = getInstance;
            (DalroVio.Versioning.VersionHandler.Version, DalroVio.Versioning.VersionHandler.GlobalVersion) = (version, global);
            Directory.Delete(folder, true);
        }
    }
}
