using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using Armonia.UI.Workspace;
using Caliburn.Micro;
using DalroVio.Audio.Common.Operations.WMT;
using DalroVio.Audio.Common.PhysicalEntities;
using DalroVio.Audio.Common.Verso.Operations;
using DalroVio.Audio.Common.InstallSys;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Common.Windows.Zones.SubZones;
using DalroVio.Audio.Models.PhysicalControls;
using DalroVio.Audio.Models.PhysicalControls.Models;
using DalroVio.Collections.Threading;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.Scenes;
using DalroVio.ComponentModel;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Communication;
using DalroVio.Entities.Interfaces;
using DalroVio.Events;
using DalroVio.Events.Manager;
using DalroVio.Interfaces;
using DalroVio.Plugins;
using DalroVio.Utilities;
using Xunit;

namespace Armonia.Tests.PhysicalControls
{
    [Collection("Caliburn IoC")]
    public class PhysicalControlEntitiesTests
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
            public string ProjectName => null; public Guid ProjectVersionId => Guid.Empty; public Guid ProjectFolderId => Guid.Empty;
            public bool IsCloudProject => false; public string ProjectCompany => null; public string ProjectLocation => null;
            public string ProjectLatLon => null; public string ProjectNotes => null; public string ProjectType => null;
            public string ContactCompany => null; public string ContactEmail => null; public string ContactName => null; public string ContactPhone => null;
            public DateTime LastModifiedDateTime { get; set; }
            public bool ExcludeLocalHost { get; set; }
            public int ViewsHostsSort { get; set; }
            public bool ViewsHostsIsSortAsc { get; set; }
            public bool IsShownViewsHostTab { get; set; }
        }

        private sealed class Logos : IManageRemoteLogo
        {
            public IThreadSafeReadOnlyObservableList<TouchPanelLogo> AvailableTouchPanelsScreenLogos { get; } =
                new ThreadSafeReadOnlyObservableCollection<TouchPanelLogo>(new ThreadSafeObservableCollection<TouchPanelLogo>());
            public TouchPanelLogo GetLogoFromOperation(GetLogoOperation operation) => null;
        }

        private sealed class Mode : DalroVio.Audio.Entities.Interfaces.IProvideSystemMode
        {
            public event EventHandler<EventArgsWrapper<DalroVio.Audio.Entities.Enums.SystemMode>> SystemModeChanged { add { } remove { } }
            public DalroVio.Audio.Entities.Enums.SystemMode SystemMode => default;
            public bool SyncOnStartup { get; set; }
            public Task<bool> TrySetSystemMode(DalroVio.Audio.Entities.Enums.SystemMode mode) => Task.FromResult(false);
            public DalroVio.Audio.Entities.Enums.SystemMode? WhatIsChangingTo() => null;
        }

        // Links an entity as the entity system does when discovery finds its device ("<model>|<serial>").

        private sealed class Linker : RemoteableEntityLinker
        {
            public void Link(RemoteableEntity entity) => SignalLinked(entity, "VRS|42", "comm-1", "proto", false, CommunicationAddress.Empty, "", "1.0", Guid.Empty);
        }

        // The plug-in as its activation creates and activates it (its one non-public constructor taking the host, then
        // the activation that adds its models to the host's model manager); the plug-in finder's metadata scan cannot
        // read this assembly here (it references WPF), so the test starts at the plug-in.
        private static AudioSystem NewSystem()
        {
            IoC.GetInstance = (type, key) => type == typeof(IEventManager) ? EventManager.Istance
                : type == typeof(DalroVio.Audio.Entities.Interfaces.IProvideSystemMode) ? new Mode() : null;

            var system = new AudioSystem(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
            var host = new Host { AudioSystem = system };
            var provider = new PIoCServiceProvider(null);
            provider.Container.ComposeExportedValue<IAudioPluginHost>(host);
            provider.Container.ComposeExportedValue<IEntitySystemProvider>(host);
            provider.Container.ComposeExportedValue<IProvideProjectInfos>(new Project());
            provider.Container.ComposeExportedValue<IManageRemoteLogo>(new Logos());
            var plugin = Activator.CreateInstance(typeof(PhysicalControlsPlugin), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { host }, null);
            typeof(Plugin).GetMethod("_Activate", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(plugin, null);
            return system;
        }

        // The plug-in registers its models; each creates its entity, and the Verso model joins the
        // program's firmware update and events.

        [Fact]
        public void Plugin_RegistersItsModels_EachCreatingItsEntity()
        {
            using var system = NewSystem();
            Assert.Equal(PhysicalControlsPlugin.PhysicalModels.Count, system.ModelManager.Models.Count);
            // The touch panel's entity loads its logos through WPF images, which this test host cannot load.
            foreach (var model in PhysicalControlsPlugin.PhysicalModels.Where(m => m is not TouchPanelModel))
            {

                Assert.True(system.AddEntity(model.UniqueId, Guid.NewGuid(), out var entity, StatusOperation.Undefined));
                Assert.IsType(((BaseEntityModel)model).GetCreateEntityType(), entity);
            }

            var verso = system.Entities.OfType<VersoEntity>().Single();

            Assert.Equal(1u, system.Entities.OfType<ViewHostStandaloneEntity>().Single().ViewsHostId);
            Assert.IsAssignableFrom<DalroVio.Entities.Firmware.IFirmwareUpdatableModel>(verso.Model);
            Assert.Equal(4, ((IEventDefinitionProvider)verso.Model).GetEventDefinitions().Count());
        }

        // The Verso takes the values its device reports by component path: a value of another type is converted, one
        // that does not convert or names no remote component is skipped and leaves the others taken.
        [Fact]
        public void Verso_TakesReportedValues_SkippingOneThatDoesNotConvert()
        {
            using var system = NewSystem();
            Assert.True(system.AddEntity(VersoModel.UNIQUE_ID, Guid.NewGuid(), out var added, StatusOperation.Undefined));
            var verso = (VersoEntity)added;
            new Linker().Link(verso);

            var values = new GetValuesOperation();
            values.Values["vrs.nothing"] = true;
            values.Values[verso.EnablePowerRedundancyWarning.GetComponentPath()] = "true";
            Assert.True(verso.Execute(values));
            Assert.True(verso.EnablePowerRedundancyWarning.RemoteState);

            values.Values[verso.EnablePowerRedundancyWarning.GetComponentPath()] = "not a bool";
            Assert.True(verso.Execute(values));
            Assert.True(verso.EnablePowerRedundancyWarning.RemoteState);
        }

        // A scene selector's position linked to a scene makes it patched; its handler recalls the scene the GPI
        // selects, under the event id its trigger and knob records share ("SC", 7 hex digits of the project, its id).
        [Fact]
        public void SceneSelector_PositionChange_PatchesAndSendsSceneAction()
        {
            using var system = NewSystem();
            Assert.True(system.AddEntity(SceneSelectorModel.UNIQUE_ID, Guid.NewGuid(), out var added, StatusOperation.Undefined));
            var selector = Assert.IsType<SceneSelectorEntity>(added);
            Assert.False(selector.IsPatched);

            selector.Positions[2].AssociatedScene = new Scene(7, null);
            Assert.True(selector.IsPatched);

            var handler = ((IInstSysStatusAware<EventHandlerStatus>)selector).GetInstallSysStatus();
            var knob = ((IInstSysStatusAware<KnobStatus>)selector).GetInstallSysStatus();
            var action = Assert.Single(handler.Actions);
            Assert.Equal(EventHandlerStatus.EventActionStatus.ActionType.GpiDeviceJump, action.Type);
            Assert.Equal("SC1a2b3c4" + selector.PhysicalEntityId.ToString("X"), handler.EventId);
            Assert.Equal(handler.EventId, knob.EventId);

            selector.Positions[2].AssociatedScene = null;
            Assert.False(selector.IsPatched);
        }

        // A level knob that controls nothing sends a handler with no action, under an "ND" id; the standby contact
        // always sends its manual-ECN action.
        [Fact]
        public void UnpatchedLevel_SendsNoAction_StandbySendsItsAction()
        {
            using var system = NewSystem();
            Assert.True(system.AddEntity(LevelModel.UNIQUE_ID, Guid.NewGuid(), out var level, StatusOperation.Undefined));
            Assert.True(system.AddEntity(SysStandbyGpiModel.UNIQUE_ID, Guid.NewGuid(), out var standby, StatusOperation.Undefined));

            var levelHandler = ((IInstSysStatusAware<EventHandlerStatus>)level).GetInstallSysStatus();
            Assert.StartsWith("ND", levelHandler.EventId);
            Assert.Empty(levelHandler.Actions);

            var standbyHandler = ((IInstSysStatusAware<EventHandlerStatus>)standby).GetInstallSysStatus();
            Assert.Equal(EventHandlerStatus.EventActionStatus.ActionType.SetEcnManual, Assert.Single(standbyHandler.Actions).Type);
        }
    
        // A zone or sub-zone stand-in: its id, number and parent zone with its own sub-zone list.
        public class ZoneProxy : DispatchProxy
        {
            public readonly Guid Id = Guid.NewGuid();
            public object Root;
            public readonly ThreadSafeReadOnlyObservableCollection<ISubZone> SubZones = new(new ThreadSafeObservableCollection<ISubZone>());
            protected override object Invoke(MethodInfo m, object[] args) => m.Name switch
            {
                "get_Id" => Id,
                "get_RootEntity" => Root,
                "get_SubZones" => SubZones,
                "get_SubZoneNumber" => 3u,
                _ => m.ReturnType.IsValueType && m.ReturnType != typeof(void) ? Activator.CreateInstance(m.ReturnType) : null,
            };
        }

        // A status saved while nothing is controlled, restored after zones and sub-zones were added, clears them again.
        [Fact]
        public void StatusSavedWithNoControlledZones_ClearsZonesAddedLater_WhenRestored()
        {
            using var system = NewSystem();
            using var zones = new CanControlZonesEntityHelper();
            using var subZones = new CanControlSubZonesEntityHelper();
            var status = new BaseStatus();
            zones.FillStatus(status);
            subZones.FillStatus(status);

            var zone = DispatchProxy.Create<IZone, ZoneProxy>();
            var subZone = DispatchProxy.Create<ISubZone, ZoneProxy>();
            ((ZoneProxy)(object)subZone).Root = zone;
            Assert.True(zones.AddControlledZone(zone));
            Assert.True(subZones.AddControlledSubZone(subZone));

            zones.SetStatus(status);
            subZones.SetStatus(status);
            Assert.Empty(zones.ControlledZones);
            Assert.Empty(subZones.ControlledSubZones);
        }
}
}
