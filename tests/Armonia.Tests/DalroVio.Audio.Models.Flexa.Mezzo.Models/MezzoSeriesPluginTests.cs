using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using Armonia.Tests.AudioCommonWindows;
using Armonia.Tests.Entities;
using Armonia.Tests.Equalizers;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Models.Flexa.Mezzo;
using DalroVio.Audio.Models.Flexa.Mezzo.Blocks;
using DalroVio.Audio.Models.Flexa.Mezzo.Models;
using DalroVio.Audio.Models.Flexa.Mezzo.Models.Dante;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Utilities;
using Xunit;

namespace Armonia.Tests.ModelsFlexaMezzo
{
    // The Flexa entity's equalizers register with the host's curve library through the process-wide service provider.
    [Collection("Caliburn IoC")]
    public class MezzoSeriesPluginTests : IDisposable
    {
        private sealed class Host : IEntityModelPluginHost
        {
            public ILogWriterManager LogManager { get; } = new LogWriterManager();
            public EntityModelManager ModelManager { get; } = new();
            public string PluginsDirectory => AppContext.BaseDirectory;
        }

        private static readonly FieldInfo ProviderField = typeof(PIoC).GetField("m_provider", BindingFlags.NonPublic | BindingFlags.Static)!;
        private readonly object m_previousProvider = ProviderField.GetValue(null);

        public MezzoSeriesPluginTests() => new PIoCServiceProvider(new[] { new TypeCatalog(typeof(AoipPatchableTests.CultureHost), typeof(EqualizerFilterTests.Curves)) });

        public void Dispose() => ProviderField.SetValue(null, m_previousProvider);

        // The plug-in, created as its activation creates it, offers the twelve Mezzo models under
        // twelve ids, each creating the Mezzo amplifier whose amplifier block carries the checksum block.
        [Fact]
        public void Plugin_OffersTheTwelveModels_EachCreatingTheMezzoAmplifier()
        {
            var plugin = (EntityModelPlugin)Activator.CreateInstance(typeof(MezzoSeriesPlugin),
                BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { new Host() }, null);
            var models = plugin.Models.Cast<MezzoBasedModel>().ToList();

            Assert.Equal(12, models.Select(m => m.UniqueId).Distinct().Count());
            Assert.All(models, m => Assert.IsType<MezzoModelFamily>(m.DeviceFamily));
            foreach (var model in models)
            {
                var mezzo = Assert.IsType<MezzoAmplifier>(model.CreateEntity(Guid.NewGuid()));
                Assert.NotNull(Assert.IsType<MezzoWrapper>(mezzo.AmplifierBlock).Crcs);
            }
        }

        // The device's checksum report reads again only the areas whose checksum changed, in one command; a report
        // that changes nothing sends nothing.
        [Fact]
        public void ChecksumReport_ReadsOnlyTheChangedAreas()
        {
            var mezzo = (MezzoAmplifier)new Mezzo604().CreateEntity(Guid.NewGuid());
            var device = new TestLinker();
            device.Link(mezzo);
            // The first report answers the initialization: its checksums are only taken.
            device.Reply(mezzo, Report(("crc.flexa.matrix", 1), ("crc.flexa.wayeq", 1)), device.Sent.First());
            Assert.False(mezzo.IsInitializing);
            device.Reply(mezzo, Report(("crc.flexa.matrix", 1), ("crc.flexa.wayeq", 1)));
            Assert.Empty(device.Sent.OfType<ReadSubAreasValuesCommand>());

            device.Reply(mezzo, Report(("crc.flexa.matrix", 2), ("crc.flexa.wayeq", 1)));

            var read = Assert.Single(device.Sent.OfType<ReadSubAreasValuesCommand>());
            Assert.Equal(new[] { "crc.flexa.matrix" }, read.BlockIds);
        }

        private static ReadCrcOperation Report(params (string area, ushort crc)[] crcs)
        {
            var report = new ReadCrcOperation();
            foreach (var (area, crc) in crcs)
                report.Crc[area] = crc;
            return report;
        }
    }
}
