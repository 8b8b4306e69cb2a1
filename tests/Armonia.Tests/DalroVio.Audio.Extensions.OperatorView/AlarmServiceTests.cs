using System.Collections.Concurrent;
using Armonia.Tests.Entities;
using Caliburn.Micro;
using DalroVio.Audio.Extensions.OperatorView.Services.Impl;
using DalroVio.Audio.Extensions.OperatorView.Services.ServiceObj;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.Enums;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Events;
using DalroVio.Events.Manager;
using Xunit;

namespace Armonia.Tests.OperatorView;

// The alarm service follows the audio system: each added or removed device re-runs the chain.
[Collection("Caliburn IoC")]
public class AlarmServiceTests
{
    sealed class Host : IAudioPluginHost
    {
        public AudioSystem AudioSystem { get; init; }
        public ILogWriterManager LogManager => null;
        public string PluginsDirectory => null;
    }

    sealed class Mode : DalroVio.Audio.Entities.Interfaces.IProvideSystemMode
    {
        public event EventHandler<EventArgsWrapper<DalroVio.Audio.Entities.Enums.SystemMode>> SystemModeChanged { add { } remove { } }
        public DalroVio.Audio.Entities.Enums.SystemMode SystemMode => default;
        public bool SyncOnStartup { get; set; }
        public Task<bool> TrySetSystemMode(DalroVio.Audio.Entities.Enums.SystemMode mode) => Task.FromResult(false);
        public DalroVio.Audio.Entities.Enums.SystemMode? WhatIsChangingTo() => null;
    }

    [Fact]
    public void AddedAndRemovedDevicesReEvaluateTheAlarm()
    {
        IoC.GetInstance = (type, key) => type == typeof(IEventManager) ? EventManager.Istance
            : type == typeof(DalroVio.Audio.Entities.Interfaces.IProvideSystemMode) ? new Mode() : null;
        using var system = new AudioSystem(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
        system.ModelManager.Add(new TestModel());
        var service = new AlarmService(new Host { AudioSystem = system });
        var alarms = new BlockingCollection<AlarmType>();
        service.OnAlarmChange += (s, a) => alarms.Add(a.AlarmType);

        Assert.True(system.AddEntity("test.amp", Guid.NewGuid(), out var amp, StatusOperation.Undefined));
        AlarmType last = default;
        // A device not linked to hardware is a virtual one.
        Assert.True(SpinWait.SpinUntil(() => alarms.TryTake(out last, 100) && last == AlarmType.Virtual, 5000));
        Assert.True(system.RemoveEntity(amp));
        Assert.True(SpinWait.SpinUntil(() => alarms.TryTake(out last, 100) && last == AlarmType.NoAlarm, 5000));
    }
}
