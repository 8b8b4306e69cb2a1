using System.Collections.Generic;
using System.Reflection;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Features.SystemList;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;
using Xunit;

namespace Armonia.Tests.SystemListFeature;

public interface IStandbyDevice : IRemoteableEntity, ISupportStandby, IProvideSystemListChannels { }

/// <summary>Interface double: properties read back what was set or given.</summary>
public class Fake : DispatchProxy
{
    private readonly Dictionary<string, object> m_values = new();

    public static T New<T>(params (string Name, object Value)[] values)
    {
        var proxy = Create<T, Fake>();
        foreach (var (name, value) in values)
            ((Fake)(object)proxy).m_values[name] = value;
        return proxy;
    }

    protected override object Invoke(MethodInfo method, object[] args)
    {
        var name = method.Name.Length > 4 ? method.Name.Substring(4) : method.Name;
        if (method.Name.StartsWith("set_"))
            m_values[name] = args[0];
        else if (method.Name.StartsWith("get_") && m_values.TryGetValue(name, out var value))
            return value;
        return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? System.Activator.CreateInstance(method.ReturnType) : null;
    }
}

public class RemoteableEntityWrapperTests
{
    [Theory]
    [InlineData(true, true)]
    [InlineData(false, false)]
    public void TurnOffAndMute_ReachTheDeviceStandbyWhenItCanAndEveryChannelMute(bool canStandby, bool standbySet)
    {
        var standby = Fake.New<IRemoteableComponent<bool>>();
        var mute = Fake.New<IEditableComponent<bool>>();
        var channel = Fake.New<ISupportSystemListChannel>(("ProvideOutMute", mute));
        var device = Fake.New<IStandbyDevice>(("CanStandby", canStandby), ("DesiredStandby", standby), ("Channels", new[] { channel }));

        var wrapper = new RemoteableEntityWrapper(device);
        wrapper.TurnOff();
        wrapper.Mute();

        Assert.Equal((canStandby, standbySet, true), (wrapper.CanOnOff, standby.EditableState, mute.EditableState));
        Assert.Same(wrapper, Assert.Single(wrapper.Channels).Parent);
    }
}
