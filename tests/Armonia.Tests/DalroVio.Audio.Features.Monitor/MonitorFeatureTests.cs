using System.Reflection;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Features.Monitor;
using DalroVio.Entities;
using DalroVio.Entities.Communication;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using Xunit;

namespace Armonia.Tests.Monitor;

public class MonitorFeatureTests
{
    public class Null : DispatchProxy
    {
        protected override object Invoke(MethodInfo method, object[] args) =>
            method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
    }

    private class Device : RemoteableEntity
    {
        public Device() : base(DispatchProxy.Create<IEntityModel, Null>()) { }
        public override IEnumerable<AlarmSentry> GetAlarmsSentries() => new AlarmSentry[0];
        protected override RemoteableComponent.WithCommand<string> CreateNameComponent() => null;
        protected override Command GetInitializationCommand() => null;
    }

    private class Amplifier : Device, IProvideTemperature
    {
        public Amplifier() { Temperature = new RemoteComponent<double>(this, new StateDetails<double>(null, 0)); }
        public RemoteComponent<double> Temperature { get; }
        public RemoteComponent<int> TemperaturePercentage => null;
        public bool TempProtection => false;
        public TemperatureState TempState => TemperatureState.Low;
        public double TemperatureWarningThreshold => 70;
        public double TemperatureLowThreshold => 50;
        public double TemperatureAlarmThreshold => 85;
    }

    // The monitor (whose factory's CanExtend asks this) takes a device that measures a
    // monitored value, here the module temperature, and no other. The factory and plug-in themselves hold
    // WPF resources and are followed through the code: the plug-in hands the factory to the feature machinery.
    [Fact]
    public void OnlyDevicesWithMonitoredValuesAreMonitored()
    {
        Assert.True(MonitorFeature.IsMonitorable(new Amplifier()));
        Assert.False(MonitorFeature.IsMonitorable(new Device()));
    }

    // The view reads a series' plot group from the first two characters of its tag.
    [Fact]
    public void ASeriesTag_StartsWithItsPlotGroup()
    {
        Assert.Equal(2, int.Parse(MonitorFeature.GetUniqueId(2, MonitorFeature.IMPEDANCE, 0, 2).Substring(0, 2)));
    }
}
