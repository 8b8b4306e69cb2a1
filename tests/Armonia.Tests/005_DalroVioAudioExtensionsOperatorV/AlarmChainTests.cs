using System.Collections.Concurrent;
using Armonia.Tests.Entities;
using DalroVio.Audio.Extensions.OperatorView.Services.ServiceObj;
using DalroVio.Audio.Extensions.OperatorView.Services.ServiceObj.AlarmChain;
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
}
