using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using Armonia.Workspace.States.Design;
using Caliburn.Micro;
using DalroVio.Audio.Models.PhysicalControls;
using DalroVio.Audio.Windows;
using DalroVio.Entities;
using DalroVio.Events;
using DalroVio.Events.Interfaces;
using DalroVio.Events.Manager;
using DalroVio.Utilities;
using DalroVio.Controls.Interfaces;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Interfaces;
using Xunit;

namespace Armonia.Tests.Workspace;

[Collection("Caliburn IoC")]
public class DesignZonesTests
{
    public class Proxy : DispatchProxy
    {
        protected override object Invoke(MethodInfo m, object[] args) =>
            m.ReturnType.IsValueType && m.ReturnType != typeof(void) ? Activator.CreateInstance(m.ReturnType) : null;
    }

    // While a zone is being assigned only groups, racks and images move and nothing is unassigned;
    // connection paths never move. (Activating the mode reaches the rooms navigators, WPF-typed: the
    // room-change restore is followed through the code.)
    [Fact]
    public void ZoneAssignment_LimitsDragAndUnassign()
    {
        var state = new DesignZones(new Armonia.Workspace.ViewModels.Workspace());
        var group = DispatchProxy.Create<IGroup, Proxy>();
        var path = DispatchProxy.Create<IConnectionPathEntity, Proxy>();
        Assert.True(state.CanDragItems("an amplifier"));
        Assert.False(state.CanDragItems(path));
        Assert.True(state.CanUnassign());

        state.SelectionMode = AssignMode.Manual;
        Assert.False(state.CanDragItems("an amplifier"));
        Assert.True(state.CanDragItems(group));
        Assert.False(state.CanUnassign());
    }

    private sealed class StandbyModel : BaseEntityModel
    {
        public override string Name => "standby";
        public override string ShortName => "standby";
        public override string Description => "standby";
        public override string Category => "gpi";
        public override string Manufacturer => "test";
        public override string UniqueId => "test.standby";
        protected override IEntity InternalCreateEntity(Guid? id) => new SysStandbyGpiEntity(this, id);
    }

    public class HostProxy : DispatchProxy
    {
        public static AudioSystem System;
        protected override object Invoke(MethodInfo m, object[] args) => m.Name is "get_AudioSystem" or "get_EntitySystem" ? System : null;
    }

    // The controls mode offers one system-standby GPI only: adding it to the system marks the limit
    // reached, removing it frees it again.
    [Fact]
    public void DesignControls_AllowOneStandbyGpi()
    {
        var provider = new PIoCServiceProvider(new[] { new TypeCatalog(typeof(Armonia.Tests.AudioCommonWindows.AoipPatchableTests.CultureHost)) });
        var getInstance = IoC.GetInstance;
        var host = DispatchProxy.Create<IAudioPluginHost, HostProxy>();
        provider.Container.ComposeExportedValue(host);
        provider.Container.ComposeExportedValue(DispatchProxy.Create<IEntitySystemProvider, HostProxy>());
        IoC.GetInstance = (type, key) => type == typeof(IAudioPluginHost) ? host : type == typeof(IEventManager) ? EventManager.Istance : null;
        try
        {
            using var system = HostProxy.System = new AudioSystem(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
            system.ModelManager.Add(new StandbyModel());
            var ws = new Armonia.Workspace.ViewModels.Workspace();
            var state = new DesignControls(ws);
            ws.WorkspaceState = state;
            Assert.False(state.AlreadyExistsStandbyGpi);

            Assert.True(system.AddEntity("test.standby", null, out var gpi, StatusOperation.Undefined));
            Assert.True(state.AlreadyExistsStandbyGpi);
            Assert.False(state.AlreadyExistsSceneSelector);

            system.RemoveEntity(gpi);
            Assert.False(state.AlreadyExistsStandbyGpi);
            ws.WorkspaceState = null;
        }
        finally
        {
            IoC.GetInstance = getInstance;
        }
    }
}
