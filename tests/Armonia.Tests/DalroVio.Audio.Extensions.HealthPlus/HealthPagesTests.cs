using System;
using System.Collections.Generic;
using System.Reflection;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Extensions.HealthPlus.Enums;
using DalroVio.Audio.Extensions.HealthPlus.Models;
using DalroVio.Entities;
using DalroVio.Entities.Communication;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using Xunit;

namespace Armonia.Tests.HealthPlus
{
    // The rows of the health pages. The page view models (and the health shell that opens them) carry
    // WPF brushes and are followed through the code: the shell's menu opens Amplifiers and Measurements, the
    // amplifiers page builds an AmplifierWrapper a system amplifier and its "toggle measurement" button adds a
    // MeasurementItem to the measurements page, which samples it once a second.
    public class HealthPagesTests
    {
        public class Null : DispatchProxy
        {
            protected override object Invoke(MethodInfo method, object[] args) =>
                method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
        }

        private class Amplifier : RemoteableEntity, IProvideTemperature
        {
            public Amplifier() : base(DispatchProxy.Create<IEntityModel, Null>())
            {
                Temperature = new RemoteComponent<double>(this, new StateDetails<double>(null, 0));
            }

            public override IEnumerable<AlarmSentry> GetAlarmsSentries() => new AlarmSentry[0];
            protected override RemoteableComponent.WithCommand<string> CreateNameComponent() => null;
            protected override Command GetInitializationCommand() => null;
            public RemoteComponent<double> Temperature { get; }
            public RemoteComponent<int> TemperaturePercentage => null;
            public bool TempProtection => false;
            public TemperatureState TempState => TemperatureState.Low;
            public double TemperatureWarningThreshold => 70;
            public double TemperatureLowThreshold => 50;
            public double TemperatureAlarmThreshold => 85;
        }

        // An amplifier only in the project is virtual (neither online nor offline), has no temperature until its
        // device gives one, and a device whose firmware is not supported counts as such, not as outdated.
        [Fact]
        public void AmplifierRowReadsStateTemperatureAndFirmwareOfItsAmplifier()
        {
            var amplifier = new Amplifier();
            var row = new AmplifierWrapper(amplifier);

            Assert.True(row.IsVirtual);
            Assert.False(row.IsOnline);
            Assert.True(double.IsNaN(row.Temperature));

            amplifier.Temperature.UpdateRemoteState(61.5);
            Assert.Equal(61.5, row.Temperature);

            Assert.False(row.IsFirmwareNotSupported);
            row.Refresh(new RemoteEntityWrapper("amp", "c", "p", null, null, "1.0.0", false, true, null, null));
            Assert.True(row.IsFirmwareNotSupported);
            Assert.False(row.IsFirmwareOutdated);
        }

        private class MainsAmplifier : Amplifier, IProvideMains
        {
            public MainsAmplifier()
            {
                MainsVoltage = new RemoteComponent<double>(this, new StateDetails<double>(null, 0));
                MainsCurrent = new RemoteComponent<double>(this, new StateDetails<double>(null, 0));
            }

            public RemoteComponent<double> MainsVoltage { get; }
            public RemoteComponent<double> MainsCurrent { get; }
        }

        // The mains page: the power is the voltage times the current the amplifier reads; no reading, no value.
        [Fact]
        public void MainsRowGivesPowerOnlyFromTheReadings()
        {
            var amplifier = new MainsAmplifier();
            var row = new MainsAmplifierData(amplifier);

            amplifier.MainsVoltage.UpdateRemoteState(230);
            Assert.True(double.IsNaN(row.Power));

            amplifier.MainsCurrent.UpdateRemoteState(2.5);
            Assert.Equal(575, row.Power);
        }

        public class Input : DispatchProxy
        {
            public RemoteComponent<bool> Presence;

            protected override object Invoke(MethodInfo method, object[] args) =>
                method.Name == "get_SignalPresence" ? Presence : null;
        }

        // The inputs page: while an input's amplifier gives no reading the input is missing, even with a signal
        // reported; one the user ignores stays ignored.
        [Fact]
        public void InputRowIsMissingWhileItsAmplifierIsNotConnectedAndKeepsTheUsersIgnore()
        {
            var amplifier = new Amplifier();
            var source = DispatchProxy.Create<ISignalSource, Input>();
            ((Input)(object)source).Presence = new RemoteComponent<bool>(amplifier, new StateDetails<bool>(null, false));
            ((Input)(object)source).Presence.UpdateRemoteState(true);
            var row = new InputItem(amplifier, source, "amp in 1");

            row.Refresh();
            Assert.Equal(InputItemStatus.Missing, row.Status);

            row.Status = InputItemStatus.Ignored;
            row.Refresh();
            Assert.Equal(InputItemStatus.Ignored, row.Status);
        }

        public class Channel : DispatchProxy
        {
            public readonly Dictionary<string, object> Readings = new Dictionary<string, object>();

            protected override object Invoke(MethodInfo method, object[] args) =>
                Readings.TryGetValue(method.Name.Replace("get_", string.Empty), out var reading) ? reading : null;
        }

        // The speaker dashboard: a line shows one condition of each legend, read from the channel that drives it; a
        // channel that gives no readings leaves the line without signal and its impedance inactive.
        [Fact]
        public void SpeakerLineShowsOneConditionOfEachLegend()
        {
            var amplifier = new Amplifier();
            var channel = DispatchProxy.Create<ISupportSystemListChannel, Channel>();
            var readings = ((Channel)(object)channel).Readings;
            var row = new SpeakersItem(amplifier, channel, amplifier);

            row.Refresh();
            Assert.Equal(new[] { SpeakerStatus.NoSignal, SpeakerStatus.Inactive }, row.ErrorStatuses);

            RemoteComponent<T> reading<T>(string name, T value)
            {
                var component = new RemoteComponent<T>(amplifier, new StateDetails<T>(null, default(T)));
                component.UpdateRemoteState(value);
                readings[name] = component;
                return component;
            }
            reading("Headroom", 3.0);
            reading("GainReduction", 8.0);
            reading("SignalPresence", true);
            reading("ProvideImpedence", 2.0);
            reading("IsImpedanceNotValid", true);

            row.Refresh();
            Assert.Equal(new[] { SpeakerStatus.HeavyLimit, SpeakerStatus.WithSignal, SpeakerStatus.Fault }, row.ErrorStatuses);
        }

        // The measurements page's cursor shows, a row, the last sample taken at or before the time under it.
        [Fact]
        public void MeasuredValueUnderTheCursorIsTheLastSampleBeforeIt()
        {
            var value = 20.0;
            var item = new MeasurementItem(this, "T", "amp", () => value, 0, 150);
            var start = new DateTime(2026, 1, 1, 10, 0, 0);

            item.Sample(start);
            value = 40;
            item.Sample(start.AddSeconds(1));

            Assert.True(double.IsNaN(item.ValueAt(start.AddSeconds(-1).ToOADate())));
            Assert.Equal(20, item.ValueAt(start.AddSeconds(0.5).ToOADate()));
            Assert.Equal(40, item.ValueAt(start.AddSeconds(5).ToOADate()));
            Assert.Equal(2, item.Points.Count);
        }
    }
}
