using System.Collections.Concurrent;
using Armonia.Tests.Entities;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Extensions.OperatorView.Services.ServiceObj;
using DalroVio.Audio.Extensions.OperatorView.Services.ServiceObj.AlarmChain;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using Xunit;

namespace Armonia.Tests.OperatorView;

public class AlarmChainTests
{
    // The chain as AlarmService.EvaluateAlarm builds it.
    static AlarmType Evaluate(params RemotableEntityDecorator[] entities)
    {
        var disconnected = new DisconnectedAlarmHandler();
        var global = new GlobalAlarmHandler();
        var temperature = new TemperatureAlarmHandler();
        var remoteOff = new RemoteOffAlarmHandler();
        disconnected.SetSuccessor(global);
        global.SetSuccessor(temperature);
        temperature.SetSuccessor(remoteOff);
        remoteOff.SetSuccessor(new VirtualAlarmHandler());
        var bag = new ConcurrentDictionary<Guid, RemotableEntityDecorator>();
        foreach (var e in entities) bag[e.Entity.Id] = e;
        return disconnected.HandleRequest(bag);
    }

    static (TestAmp amp, TestLinker linker) Amp(bool? linkActive)
    {
        var amp = new TestAmp(new TestModel());
        var linker = new TestLinker();
        if (linkActive != null) linker.Link(amp, linkActive.Value);
        return (amp, linker);
    }

    // TestAmp's sentry warns above 6 dB of gain.
    [Theory]
    [InlineData(null, 0, AlarmType.Virtual)]
    [InlineData(false, 0, AlarmType.DisconnectOrAlarm)]
    [InlineData(true, 0, AlarmType.NoAlarm)]
    [InlineData(true, 8, AlarmType.DisconnectOrAlarm)]
    public void LinkStateAndDeviceAlarmGiveAlarm(bool? linkActive, double gain, AlarmType expected)
    {
        var amp = Amp(linkActive).amp;
        amp.Gain.UpdateRemoteState(gain);
        Assert.Equal(expected, Evaluate(new RemotableEntityDecorator(amp)));
    }

    [Fact]
    public void DisconnectedEntityWinsOverVirtualOne()
    {
        Assert.Equal(AlarmType.DisconnectOrAlarm,
            Evaluate(new RemotableEntityDecorator(Amp(null).amp), new RemotableEntityDecorator(Amp(false).amp)));
    }

    [Fact]
    public void LinkStateChangeRaisesAlarmRelevantEvent()
    {
        var (amp, linker) = Amp(true);
        var decorator = new RemotableEntityDecorator(amp);
        var raised = 0;
        decorator.OnAlarmRelevantPropertyChanged += (s, e) => raised++;
        linker.SetActive(amp, false);
        Assert.True(raised > 0);
        Assert.Equal(AlarmType.DisconnectOrAlarm, Evaluate(decorator));
        decorator.UnSubscribe();
        raised = 0;
        linker.SetActive(amp, true);
        Assert.Equal(0, raised);
    }

    // A device with a standby status, true while in standby (Flexa, Quattro Canali, Adau).
    sealed class StandbyAmp : TestAmp, ISupportStandby
    {
        public StandbyAmp() : base(new TestModel())
        {
            DesiredStandby = new RemoteableComponent<bool>(this, new StateDetails<bool>(false), "DesiredStandby");
            StandbyStatus = new RemoteComponent<bool>(this, new StateDetails<bool>(false), "StandbyStatus");
        }
        public bool CanStandby => true;
        public IRemoteableComponent<bool> DesiredStandby { get; }
        public IRemoteComponent<bool> StandbyStatus { get; }
    }

    // A device switched by an on/off component, true while on, with a hub voltage that allows it (K series).
    sealed class OnOffAmp : TestAmp
    {
        public readonly RemoteableComponent<bool> OnOff;
        readonly RemoteComponent<double> m_hubVoltage;
        public OnOffAmp() : base(new TestModel())
        {
            OnOff = new RemoteableComponent<bool>(this, new StateDetails<bool>(OnOffStateDescriptor.Instance, false), "OnOff");
            m_hubVoltage = new RemoteComponent<double>(this, new StateDetails<double>(HubVoltageStateDescriptor.Instance, 0), "HubVoltage");
            m_hubVoltage.UpdateRemoteState(12);
        }
        protected override IEnumerable<IComponent> GetComponents() => base.GetComponents().Append(OnOff).Append(m_hubVoltage);
    }

    // Only a device that is off raises the remote-off alarm, whichever way it reports its state.
    [Fact]
    public void RemoteOffAlarmOnlyForDevicesThatAreOff()
    {
        var standby = new StandbyAmp();
        new TestLinker().Link(standby);
        standby.Gain.UpdateRemoteState(0);
        var onOff = new OnOffAmp();
        new TestLinker().Link(onOff);
        onOff.Gain.UpdateRemoteState(0);

        ((RemoteComponent<bool>)standby.StandbyStatus).UpdateRemoteState(false);
        onOff.OnOff.UpdateRemoteState(true);
        Assert.Equal(AlarmType.NoAlarm, Evaluate(new RemotableEntityDecorator(standby)));
        Assert.Equal(AlarmType.NoAlarm, Evaluate(new RemotableEntityDecorator(onOff)));

        ((RemoteComponent<bool>)standby.StandbyStatus).UpdateRemoteState(true);
        onOff.OnOff.UpdateRemoteState(false);
        Assert.Equal(AlarmType.RemoteOff, Evaluate(new RemotableEntityDecorator(standby)));
        Assert.Equal(AlarmType.RemoteOff, Evaluate(new RemotableEntityDecorator(onOff)));
    }
}
