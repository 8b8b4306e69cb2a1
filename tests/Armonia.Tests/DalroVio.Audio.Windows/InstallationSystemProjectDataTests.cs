using System.ComponentModel.Composition;
using System.Reflection;
using Armonia.UI.Workspace;
using Caliburn.Micro;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Models.PhysicalControls;
using DalroVio.Audio.Models.PhysicalControls.Models;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.ComponentModel;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Events;
using DalroVio.Events.Manager;
using DalroVio.Interfaces;
using DalroVio.Plugins;
using DalroVio.Utilities;
using Xunit;

namespace Armonia.Tests.AudioWindows
{
    // The installation system's project data, as the project-file managers save and load it: the total
    // configuration is taken from the audio system's entities and the scenes, written to the project folder, and read
    // back (the scenes in any mode, the active scene in installation mode).
    [Collection("Caliburn IoC")]
    public class InstallationSystemProjectDataTests
    {
        private sealed class Host : IAudioPluginHost, IEntitySystemProvider, IEntityModelPluginHost
        {
            public AudioSystem AudioSystem { get; init; }
            public BaseEntitySystem EntitySystem => AudioSystem;
            public EntityModelManager ModelManager => AudioSystem.ModelManager;
            public ILogWriterManager LogManager => null;
            public string PluginsDirectory => null;
        }

        private sealed class Project : IProvideProjectInfos
        {
            public event EventHandler<ValueChangedEventArgs<Guid>> ProjectIdChanged { add { } remove { } }
            public event EventHandler<ValueChangedEventArgs<Guid>> ProjectVersionIdChanged { add { } remove { } }
            public Guid ProjectId { get; } = Guid.Parse("1a2b3c4d-0000-0000-0000-000000000000");
            public Guid ProjectVersionId { get; } = Guid.Parse("00000000-0000-0000-0000-0000000000a2");
            public string ProjectName => null; public Guid ProjectFolderId => Guid.Empty;
            public bool IsCloudProject => false; public string ProjectCompany => null; public string ProjectLocation => null;
            public string ProjectLatLon => null; public string ProjectNotes => null; public string ProjectType => null;
            public string ContactCompany => null; public string ContactEmail => null; public string ContactName => null; public string ContactPhone => null;
            public DateTime LastModifiedDateTime { get; set; }
            public bool ExcludeLocalHost { get; set; }
            public int ViewsHostsSort { get; set; }
            public bool ViewsHostsIsSortAsc { get; set; }
            public bool IsShownViewsHostTab { get; set; }
        }

        private static AudioSystem NewSystem()
        {
            IoC.GetInstance = (type, key) => type == typeof(IEventManager) ? EventManager.Istance : null;
            var system = new AudioSystem(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
            var host = new Host { AudioSystem = system };
            var provider = new PIoCServiceProvider(null);
            provider.Container.ComposeExportedValue<IAudioPluginHost>(host);
            provider.Container.ComposeExportedValue<IEntitySystemProvider>(host);
            provider.Container.ComposeExportedValue<IProvideProjectInfos>(new Project());
            var plugin = Activator.CreateInstance(typeof(PhysicalControlsPlugin), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { host }, null);
            typeof(Plugin).GetMethod("_Activate", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(plugin, null);
            return system;
        }

        [Fact]
        public void TotalConfiguration_IsSavedToTheProjectFolder_AndItsScenesReadBack()
        {
            var previous = IoC.GetInstance;
            var manager = InstallationSystemManager.Instance;
            var folder = Path.Combine(Path.GetTempPath(), "instsys-" + Guid.NewGuid().ToString("N"));
            try
            {
                using var system = NewSystem();
                foreach (var s in manager.Scenes.ToList()) manager.RemoveScene(s);
                Assert.Null(manager.GetTotalConfiguration());

                Assert.True(system.AddEntity(SysStandbyGpiModel.UNIQUE_ID, Guid.NewGuid(), out var standby, StatusOperation.Undefined));
                manager.AddScene(false);
                var night = manager.AddScene(true);
                night.Name = "Night";

                var total = manager.GetTotalConfiguration();
                Assert.Equal(("1a2b3c4d-0000-0000-0000-000000000000", "00000000-0000-0000-0000-0000000000a2"), (total.Config.Id, total.Config.VersionId));
                var handler = Assert.Single(total.Config.Handlers);
                Assert.Equal(handler.EventId, Assert.Single(total.Config.Triggers).EventId);
                Assert.Single(total.Config.Knobs);
                Assert.Equal(new[] { (uint)0, 1u }, total.Scenes.Select(x => x.Index));
                Assert.Equal((night.SceneId, "Night"), (total.ActiveScene.Id, total.ActiveScene.Name));

                Assert.True(InstallationSystemHelper.ExportToFolder(folder, total, system.Entities.ToList()));
                foreach (var s in manager.Scenes.ToList()) manager.RemoveScene(s);

                InstallationSystemHelper.ImportProjectInfoFromFolder(folder);
                Assert.Equal(new[] { "Scene 1", "Night" }, manager.Scenes.Select(x => x.Name));
                Assert.Null(manager.ActiveScene);

                Assert.True(InstallationSystemHelper.ImportFromFolder(folder));
                Assert.Equal(night.SceneId, manager.ActiveScene.SceneId);
            }
            finally
            {
                foreach (var s in manager.Scenes.ToList()) manager.RemoveScene(s);
                if (Directory.Exists(folder)) Directory.Delete(folder, true);
                IoC.GetInstance = previous;
            }
        }

        // A folder without a readable configuration is no installation status (the load fails) and leaves the scenes.
        [Theory]
        [InlineData(null)]
        [InlineData("{ not json")]
        public void FolderWithoutReadableConfiguration_FailsTheImport(string content)
        {
            var manager = InstallationSystemManager.Instance;
            var folder = Directory.CreateTempSubdirectory().FullName;
            try
            {
                foreach (var s in manager.Scenes.ToList()) manager.RemoveScene(s);
                var kept = manager.AddScene(false);
                if (content != null) File.WriteAllText(Path.Combine(folder, InstallationSystemHelper.CONFIGURATION_FILE_NAME), content);

                InstallationSystemHelper.ImportProjectInfoFromFolder(folder);
                Assert.Same(kept, Assert.Single(manager.Scenes));
                Assert.False(InstallationSystemHelper.ImportFromFolder(folder));
            }
            finally
            {
                foreach (var s in manager.Scenes.ToList()) manager.RemoveScene(s);
                Directory.Delete(folder, true);
            }
        }
    }
}
