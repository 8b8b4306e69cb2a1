using System.Reflection;
using Caliburn.Micro;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Windows;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Events;
using DalroVio.Events.Manager;
using Xunit;

namespace Armonia.Tests.Workspace;

// Per-phase mains averages follow units added, re-phased, re-read and removed.
[Collection("Caliburn IoC")]
public class MainsLimitManagerTests
{
    private sealed class Family : DeviceFamily { public Family() : base("0c6a3e52-6f0e-4d8e-9b52-3f2b5d1a7c10") { } }

    private sealed class Model : BaseEntityModel
    {
        private static readonly Family s_Family = new();
        public override string Name => "Amp";
        public override string ShortName => "A";
        public override string Description => "Amp";
        public override string Category => "Test";
        public override string Manufacturer => "Test";
        public override string UniqueId => "test.mains";
        public override IDeviceFamily DeviceFamily => s_Family;
        protected override IEntity InternalCreateEntity(Guid? id) => new Amp(this, id);
    }

    private sealed class Amp : NotRemoteableEntity, ISupportWorkspaceMainsControl
    {
        public Amp(IEntityModel model, Guid? id) : base(model, id)
        {
            MainsVoltage = new RemoteComponent<double>(this, new StateDetails<double>(null, 0));
            MainsPhases = new RemoteComponent<int>(this, new StateDetails<int>(null, 1));
            MainsCurrentLimit = new RemoteableComponent<double>(this, new StateDetails<double>(null, 0));
        }
        public IRemoteComponent<double> MainsCurrent => null;
        public IRemoteComponent<double> MainsVoltage { get; }
        public IRemoteComponent<double> MainsCurrentGainReduction => null;
        public IRemoteComponent<double> Power => null;
        public IRemoteComponent<int> MainsPhases { get; }
        public IRemoteableComponent<double> MainsCurrentLimit { get; }
    }

    public class Host : DispatchProxy
    {
        public static AudioSystem System;
        protected override object Invoke(MethodInfo targetMethod, object[] args) => targetMethod.Name == "get_AudioSystem" ? System : null;
    }

    [Fact]
    public void Averages_FollowVoltagePhaseAndRemoval()
    {
        var host = DispatchProxy.Create<IAudioPluginHost, Host>();
        IoC.GetInstance = (type, key) => type == typeof(IEventManager) ? EventManager.Istance : type == typeof(IAudioPluginHost) ? host : null;
        using var system = Host.System = new AudioSystem(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
        system.ModelManager.Add(new Model());
        var mains = Armonia.Workspace.Helpers.MainsLimitManager.Istance;

        Assert.True(system.AddEntity("test.mains", Guid.NewGuid(), out var a, StatusOperation.Undefined));
        Assert.True(system.AddEntity("test.mains", Guid.NewGuid(), out var b, StatusOperation.Undefined));
        var first = (Amp)a; var second = (Amp)b;
        first.MainsVoltage.RemoteState = 230;
        second.MainsVoltage.RemoteState = 220;
        Assert.Equal(225, mains.AverageSinglePhase, 6);

        first.MainsPhases.RemoteState = 3;
        Assert.Equal(220, mains.AverageSinglePhase, 6);
        Assert.Equal(230, mains.AverageTriPhase, 6);

        first.MainsVoltage.RemoteState = 400;
        Assert.Equal(400, mains.AverageTriPhase, 6);

        system.RemoveEntity(second);
        Assert.True(double.IsNaN(mains.AverageSinglePhase));
    }
}
