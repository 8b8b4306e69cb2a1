using System.ComponentModel.Composition.Hosting;
using System.Globalization;
using System.Reflection;
using Armonia.Tests.AudioCommonWindows;
using Armonia.Tests.Entities;
using Armonia.Tests.Equalizers;
using DalroVio.Audio.Models.Flexa;
using DalroVio.Audio.Models.Flexa.Base;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Models.Flexa.Helpers;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Events;
using DalroVio.Events.Declarations;
using DalroVio.Plugins;
using DalroVio.Utilities;
using DalroVio.Audio.Windows.Speakers;
using Xunit;
using FlexaEntity = DalroVio.Audio.Models.Flexa.Flexa;

namespace Armonia.Tests.ModelsFlexa
{
    // The entity's equalizers register with the host's curve library and its lines read localised names, both
    // through the process-wide service provider.
    [Collection("Caliburn IoC")]
    public class FlexaEntityTests : IDisposable
    {
        // A four-channel model of a Flexa family (the family folders derive theirs the same way).
        private class Model : FlexaBasedModel
        {
            public Model() : base("T4-4") { }
            public override string Name => "T4";
            public override string ShortName => "T4";
            public override string Description => "T4";
            public override string Category => "Amplifiers";
        }

        private sealed class BridgeableModel : Model, ISupportBridge
        {
        }

        private sealed class RaisedCosineModel : Model, ISupportSpeakerRaisedCosineEqualizer
        {
        }

        private static readonly FieldInfo ProviderField = typeof(PIoC).GetField("m_provider", BindingFlags.NonPublic | BindingFlags.Static)!;
        private readonly object m_previousProvider = ProviderField.GetValue(null);

        public FlexaEntityTests() => new PIoCServiceProvider(new[] { new TypeCatalog(typeof(AoipPatchableTests.CultureHost), typeof(EqualizerFilterTests.Curves)) });

        public void Dispose() => ProviderField.SetValue(null, m_previousProvider);

        // A Flexa model creates the rack amplifier with one way and one speaker per output channel;
        // the probe predicate the plug-in registers skips a device whose link is forced down until it is put back.
        [Fact]
        public void ModelCreatesItsEntity_ProbeSkipsAForcedDownDevice()
        {
            var flexa = Assert.IsType<FlexaRackAmplifier>(new Model().CreateEntity(Guid.NewGuid()));

            Assert.Equal(4, flexa.Ways.Count);
            Assert.Equal(4, flexa.Speakers.Count);
            Assert.Equal(new[] { 0, 1, 2, 3 }, flexa.Ways.Select(w => w.GlobalIndex));

            Assert.True(FlexaEntity.CanProbe(flexa, true));
            flexa.ForceLinkDown();
            Assert.False(FlexaEntity.CanProbe(flexa, true));
            flexa.ForceLinkUp(false);
            Assert.True(FlexaEntity.CanProbe(flexa, true));
        }

        // The block tree's paths are the keys the protocol's translation table and the memory maps
        // address ("flexa.ways.1.gain.gain"), so a component's path translates to its device path and a key read
        // from the device finds its component.
        [Fact]
        public void ComponentPathsAreTheProtocolKeys()
        {
            var flexa = (FlexaEntity)new Model().CreateEntity(Guid.NewGuid());
            Assert.Equal("flexa.ways.1.gain.gain", flexa.Ways[1].Gain.Gain.GetComponentPath().ToLowerInvariant());

            foreach (var key in new[] { "flexa.ways.1.gain.gain", "flexa.ways.0.voltagelimiter.threshold", "flexa.inputprocess.lines.0.polarity.polarity",
                         "flexa.inputprocess.lines.3.zone.gain.gain", "flexa.preoutputprocess.lines.2.delay.delay" })
            {
                Assert.NotNull(DalroVio.Audio.Common.Flexa.Helpers.ProtocolHelperV1.ToX8(key, out _));
                Assert.NotNull(flexa.GetComponentFromPath(key));
            }
        }

        // Bridging takes two adjacent ways starting on an even channel, only on a model that supports it; a
        // bridged pair cannot be bridged again and unbridges back to two ways.
        [Fact]
        public void BridgingFollowsTheModelAndTheWayPairs()
        {
            var plain = (FlexaEntity)new Model().CreateEntity(Guid.NewGuid());
            Assert.False(plain.CanBridgeWays(plain.Ways.Take(2).Cast<ISpeakerable>().ToList()));

            var flexa = (FlexaEntity)new BridgeableModel().CreateEntity(Guid.NewGuid());
            var pair = flexa.Ways.Take(2).Cast<ISpeakerable>().ToList();
            Assert.False(flexa.CanBridgeWays(flexa.Ways.Skip(1).Take(2).Cast<ISpeakerable>().ToList()));
            Assert.True(flexa.CanBridgeWays(pair));

            Assert.True(flexa.TryBridgeWays(pair));
            Assert.Same(flexa.Ways[1], flexa.Ways[0].BridgedWay);
            Assert.True(flexa.Ways[1].IsBridgeSlave);
            Assert.False(flexa.CanBridgeWays(pair));

            Assert.True(flexa.TryUnbridgeWays(pair));
            Assert.Null(flexa.Ways[0].BridgedWay);
            Assert.False(flexa.Ways[1].IsBridgeSlave);
        }

        // A model with the speaker raised-cosine equalizer creates its entity, each speaker with its
        // own equalizer.
        [Fact]
        public void RaisedCosineModelCreatesItsEntity()
        {
            var flexa = (FlexaEntity)new RaisedCosineModel().CreateEntity(Guid.NewGuid());

            Assert.All(flexa.Speakers, s => Assert.NotNull(s.RaisedCosineEqualizer));
        }

        // A way's live-impedance reference curves survive their own status tree applied back (a
        // restore or an undo).
        [Fact]
        public void LiveImpedanceReferenceCurvesSurviveTheirOwnStatus()
        {
            var curves = ((FlexaEntity)new Model().CreateEntity(Guid.NewGuid())).Ways[0].LiveImpedance;
            for (int i = 0; i < LiveImpedanceBlock.MAX_POINTS; i++)
            {
                curves.RefFrequency[i] = 20 + i;
                curves.RefMagnitude[i] = 8;
                curves.RefPhase[i] = -10;
            }

            Assert.True(curves.SetStatusTree(curves.GetStatusTree()));

            Assert.True(curves.AreRefCurvesOk);
            Assert.Equal(Enumerable.Range(20, LiveImpedanceBlock.MAX_POINTS).Select(f => (double)f), curves.RefFrequency);
            Assert.All(curves.RefMagnitude, m => Assert.Equal(8, m));
        }

        private sealed class Host : IEntityModelPluginHost
        {
            public ILogWriterManager LogManager { get; } = new LogWriterManager();
            public EntityModelManager ModelManager { get; } = new();
            public string PluginsDirectory => AppContext.BaseDirectory;
        }

        // The events plug-in, activated and given its configuration as the plug-in manager does,
        // watches a Flexa's temperatures: a way's safe-operating-area thermal alarm alone warns, its thermal
        // protection is an error, and the warning comes back when the protection clears.
        [Fact]
        public void TemperatureEvent_WarnsOnSoaAlarmAndErrsOnThermalProtection()
        {
            var plugin = (Plugin)Activator.CreateInstance(typeof(FlexaModelsEventsPlugin), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { new Host() }, null);
            typeof(Plugin).GetMethod("_Activate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugin, null);
            typeof(Plugin).GetMethod("_LoadConfiguration", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugin, new object[] { new PluginConfiguration() });
            var definitions = FlexaModelsEventsPlugin.GetEventDefinitions().ToList();
            Assert.Equal(7 + 16 * 7, definitions.Count);
            var temperature = definitions.Single(d => d.EventId == "{D3711B1D-B169-49C9-873B-638496A5BD4F}");

            var flexa = (FlexaEntity)new Model().CreateEntity(Guid.NewGuid());
            new TestLinker().Link(flexa);
            var token = (DelayedConditionToken)new Sentry(flexa, temperature).GetConditionToken(temperature);
            Assert.False(token.IsActiveRaw);

            flexa.Ways[2].SoaThermalAlarm.UpdateRemoteState(true);
            Assert.True(token.IsActiveRaw);
            Assert.Equal(Severity.Warning, token.SeverityRaw);

            flexa.Ways[1].ThermalProtection.UpdateRemoteState(true);
            Assert.Equal(Severity.Error, token.SeverityRaw);

            flexa.Ways[1].ThermalProtection.UpdateRemoteState(false);
            Assert.Equal(Severity.Warning, token.SeverityRaw);
        }

        // A stored configuration holding a user's multi-observable declaration loads; the plug-in keeps
        // its built-in definitions.
        [Fact]
        public void StoredConfigurationWithAMultiObservableDeclarationLoads()
        {
            var plugin = (Plugin)Activator.CreateInstance(typeof(FlexaModelsEventsPlugin), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { new Host() }, null);
            typeof(Plugin).GetMethod("_Activate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugin, null);
            var configuration = new PluginConfiguration();
            configuration.Fields["Declarations"] = new FlexaModelsEventsPlugin.EventDeclarationCollection { new SingleValueMultiObservableEventDeclaration() };
            typeof(Plugin).GetMethod("_LoadConfiguration", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugin, new object[] { configuration });

            Assert.Equal(7 + 16 * 7, FlexaModelsEventsPlugin.GetEventDefinitions().Count());
        }

        // A speaker preset (the key=value dictionary of a .spk2) loads into a way of a device whose
        // command sending is paused; that way takes the preset's way settings and its speaker the names, a preset of another maker is
        // refused, and loading while commands flow is an error.
        [Fact]
        public void SpeakerPresetLoadsIntoAWayOfThePausedDevice()
        {
            var flexa = (FlexaEntity)new Model().CreateEntity(Guid.NewGuid());
            var preset = FlexaSpeakerV2DictionaryConversionHelper.Istance.SpeakerToDictionary(flexa, 0, StatusOperation.None);
            preset["speaker.0.brandname"] = "\"Acme\"";
            preset["speaker.0.modelname"] = "\"Box 12\"";
            preset["speaker.0.ways.0.gain.Gain"] = "-3";

            Assert.Throws<ArgumentException>(() => SpeakerPresetHelper.LoadSpeakerPreset(preset, flexa, 1, 0, false));

            flexa.PauseCommandSend = true;
            Assert.True(SpeakerPresetHelper.LoadSpeakerPreset(preset, flexa, 1, 0, false));
            Assert.Equal("Acme", flexa.Ways[1].Speaker.BrandName.EditableState);
            Assert.Equal("Box 12", flexa.Ways[1].Speaker.ModelName.EditableState);
            Assert.Equal(-3, flexa.Ways[1].Gain.Gain.EditableState);
            Assert.Equal(string.Empty, flexa.Ways[2].Speaker.BrandName.EditableState);
            Assert.Equal(0, flexa.Ways[2].Gain.Gain.EditableState);

            preset["speaker.0.Manufacter"] = "another";
            Assert.False(SpeakerPresetHelper.LoadSpeakerPreset(preset, flexa, 2, 0, false));
            Assert.Equal(string.Empty, flexa.Ways[2].Speaker.BrandName.EditableState);
        }

        // The PTE set-values file holds one "path";"value";"type" line per editable setting of the
        // entity's blocks: paths lower-cased, numbers in the invariant culture whatever the user's, enums as their
        // number, arrays space-joined.
        [Fact]
        public void PteFileListsTheBlockSettings()
        {
            var flexa = (FlexaEntity)new Model().CreateEntity(Guid.NewGuid());
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pte");
            var culture = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                Assert.True(flexa.ExportPteSetValuesFile(path));
                var lines = File.ReadAllLines(path);

                Assert.Contains("\"flexa.inputsource.0.sourceselector.sources.0.customthresholdsignaldetect\";\"0.001\";\"Double\"", lines);
                Assert.Contains("\"flexa.inputprocess.lines.0.polarity.polarity\";\"False\";\"Boolean\"", lines);
                Assert.Contains("\"flexa.inputprocess.lines.0.polarity.locking\";\"0\";\"Int\"", lines);
                Assert.Contains("\"flexa.ways.0.constrainedpredictivelimiter.kfb\";\"2 0 0 0 0 0 0 0\";\"DoubleArray\"", lines);
                Assert.All(lines, l => Assert.Equal(l.Split(';')[0].ToLowerInvariant(), l.Split(';')[0]));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
                File.Delete(path);
            }
        }
    }
}
