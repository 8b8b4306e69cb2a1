using System.Reflection;
using Armonia.Common.Events;
using Armonia.Common.Events.Localization;
using Armonia.Tests.Entities;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Interfaces;
using DalroVio.Events;
using DalroVio.Globalization;
using DalroVio.Plugins;
using Xunit;

namespace Armonia.Tests.AudioModels
{
    public class ModelsEventsPluginTests
    {
        private sealed class Host : IEntityModelPluginHost
        {
            public ILogWriterManager LogManager { get; } = new LogWriterManager();
            public EntityModelManager ModelManager { get; } = new();
            public string PluginsDirectory => AppContext.BaseDirectory;
        }

        // An amplifier with a module temperature, the component the high-temperature event watches.
        private sealed class HotAmp : TestAmp
        {
            public RemoteComponent<double> Temperature { get; }

            public HotAmp() : base(new TestModel())
            {
                Temperature = new RemoteComponent<double>(this, new NumericalStateDetails(ModuleTemperatureStateDescriptor.Instance, 0, -100, 100, UnitMeasure.Celsius), "Temperature");
            }

            protected override IEnumerable<IComponent> GetComponents() => Temperature == null ? base.GetComponents() : base.GetComponents().Append(Temperature);
        }

        // The plug-in manager activates the plug-in, then hands it its configuration.
        private static EventDefinition LoadHighTemperature()
        {
            var plugin = (Plugin)Activator.CreateInstance(typeof(ModelsEventsPlugin), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { new Host() }, null);
            typeof(Plugin).GetMethod("_Activate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugin, null);
            typeof(Plugin).GetMethod("_LoadConfiguration", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugin, new object[] { new PluginConfiguration() });
            return ModelsEventsPlugin.GetEventDefinitions().First(d => d.EventId == "{4E19620D-6072-4ac2-9F5C-7880B2305B5C}");
        }

        [Fact]
        public void Activation_NamesEveryEventGroup_AndTheConfigurationGivesTheHighTemperatureEvent()
        {
            var definition = LoadHighTemperature();

            Assert.Equal(EventGroupIdentifiers.HighTemperature, definition.EventGroupId);
            Assert.Equal("EVENT_GROUP_ID_ExcessiveDamping", LocalizationRegister.EventGroups.ExtractKey(EventGroupIdentifiers.ExcessiveDamping));
            Assert.Equal("EVENT_GROUP_ID_PowerRedundancy", LocalizationRegister.EventGroups.ExtractKey(EventGroupIdentifiers.PowerRedundancy));
            Assert.Equal("EVENT_GROUP_ID_EasySwap", LocalizationRegister.EventGroups.ExtractKey(EventGroupIdentifiers.EasySwap));
            Assert.Equal("EVENT_ID_HighTemperature", LocalizationRegister.Events.ExtractKey(definition.EventId));
        }

        // A second configuration load, by the same or another plug-in instance, keeps one
        // high-temperature definition.
        [Fact]
        public void ConfigurationLoadedAgain_KeepsOneHighTemperatureEvent()
        {
            LoadHighTemperature();
            LoadHighTemperature();

            Assert.Single(ModelsEventsPlugin.GetEventDefinitions(), d => d.EventId == "{4E19620D-6072-4ac2-9F5C-7880B2305B5C}");
        }

        // The token's raw state is the condition's own verdict; the plug-in's 10 s warm-up delays
        // only when that verdict is published.
        [Theory]
        [InlineData(71, true)]
        [InlineData(70, false)]          // raising needs more than 70
        public void HighTemperature_RaisesAbove70OnALinkedAmplifier(double reading, bool active)
        {
            var definition = LoadHighTemperature();
            var amp = new HotAmp();
            new TestLinker().Link(amp);
            var sentry = new Sentry(amp, definition);

            amp.Temperature.UpdateRemoteState(reading);

            Assert.Equal(active, ((DelayedConditionToken)sentry.GetConditionToken(definition)).IsActiveRaw);
        }

        [Fact]
        public void HighTemperature_WatchesTheModuleTemperatureOfAKAmplifier()
        {
            var definition = LoadHighTemperature();
            var amp = (DalroVio.Audio.Models.KSeries.KAmplifier)new DalroVio.Audio.Models.KSeries.K2Model().CreateEntity();
            new TestLinker().Link(amp);
            var sentry = new Sentry(amp, definition);

            amp.Modules[0].Temperature.UpdateRemoteState(75);

            Assert.True(((DelayedConditionToken)sentry.GetConditionToken(definition)).IsActiveRaw);
        }

        [Fact]
        public void HighTemperature_KeepsItsStateWhileTheAmplifierIsNotLinked()
        {
            var definition = LoadHighTemperature();
            var amp = new HotAmp();
            var sentry = new Sentry(amp, definition);

            amp.Temperature.UpdateRemoteState(90);

            Assert.False(((DelayedConditionToken)sentry.GetConditionToken(definition)).IsActiveRaw);
        }
    }
}
