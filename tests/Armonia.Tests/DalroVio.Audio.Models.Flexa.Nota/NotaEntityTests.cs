using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using Armonia.Tests.AudioCommonWindows;
using Armonia.Tests.Equalizers;
using DalroVio.Audio.Models.Flexa;
using DalroVio.Audio.Models.Flexa.Nota;
using DalroVio.Audio.Models.Flexa.Nota.Models;
using DalroVio.Utilities;
using Project4221.Proto.NotaPreset;
using ProtoBuf;
using Xunit;

namespace Armonia.Tests.NotaModels
{
    // The entity's equalizers register with the host's curve library through the process-wide service provider.
    [Collection("Caliburn IoC")]
    public class NotaEntityTests : IDisposable
    {
        private static readonly FieldInfo ProviderField = typeof(PIoC).GetField("m_provider", BindingFlags.NonPublic | BindingFlags.Static)!;
        private readonly object m_previousProvider = ProviderField.GetValue(null);

        public NotaEntityTests() => new PIoCServiceProvider(new[] { new TypeCatalog(typeof(AoipPatchableTests.CultureHost), typeof(EqualizerFilterTests.Curves)) });

        public void Dispose() => ProviderField.SetValue(null, m_previousProvider);

        // The plug-in's Nota 142 creates its Nota entity; the entity made for a speaker preset's
        // defaults stands on the inclusive Flexa model (16 ways): the Nota entity writes each way's peak and voltage
        // limiter defaults, and the Flexa base puts its own values on the keys its first speaker gives, leaving the
        // other keys as they were.
        [Fact]
        public void PluginModelCreatesItsEntity_SpeakerPresetDefaultsComeFromTheInclusiveEntity()
        {
            var model = NotaSeriesPlugin.NotaSeriesModels.OfType<Nota142Model>().Single();
            Assert.IsType<NotaEntity>(model.CreateEntity(Guid.NewGuid()));
            var entity = model.CreateEntityForSpeakerPresetDefault();
            Assert.IsType<NotaEntity>(entity);
            Assert.Equal(16, entity.Ways.Count);
            var preset = new Dictionary<string, string>
            {
                ["speaker.0.brandname"] = "\"Acme\"",
                ["speaker.0.unknown"] = "7",
            };

            entity.EnsureSpeakerPresetDefaultValues(preset);

            Assert.Equal(entity.Ways[15].PeakLimiter.Threshold.StateDetails.Default.ToString(), preset["speaker.0.WaysStauses.ways.15.peaklimiter.threshold"]);
            Assert.Equal(entity.Ways[0].RMSLimiter.Threshold.StateDetails.Default.ToString(), preset["speaker.0.WaysStauses.ways.0.voltagelimiter.threshold"]);
            Assert.Equal("\"\"", preset["speaker.0.brandname"]);
            Assert.Equal("7", preset["speaker.0.unknown"]);
        }

        // The entity's snapshot is the Nota protobuf preset, built from the components the Nota map
        // addresses by their keys (a fresh entity's defaults fit the map's integer areas), and it reads back.
        [Fact]
        public void EntitySnapshotIsTheProtobufPresetAndReadsBack()
        {
            var entity = (NotaEntity)NotaSeriesPlugin.NotaSeriesModels.OfType<Nota142Model>().Single().CreateEntity(Guid.NewGuid());
            entity.FindBlocks(x => x is DanteRoute).Cast<DanteRoute>().Single(x => x.GlobalIndex == 1).Channel.EditableState = 3;
            using var stream = new MemoryStream();

            Assert.True(entity.TryGenerateSnapshot(stream));

            stream.Position = 0;
            var preset = Serializer.Deserialize<NonVolatileParameters>(stream);
            Assert.Equal(new uint[] { 0, 3, 0, 0 }, preset.danteRouting.channel);
            Assert.Equal(1, preset.speakerLayout.speakerSettings[0].presetType);
        }
    }
}
