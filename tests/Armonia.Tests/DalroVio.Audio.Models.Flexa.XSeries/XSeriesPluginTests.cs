using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using Armonia.Tests.AudioCommonWindows;
using Armonia.Tests.Equalizers;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa;
using DalroVio.Audio.Models.Flexa.XSeries;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Utilities;
using Xunit;

namespace Armonia.Tests.ModelsFlexaXSeries
{
    // The Flexa entity's equalizers register with the host's curve library through the process-wide service provider.
    [Collection("Caliburn IoC")]
    public class XSeriesPluginTests : IDisposable
    {
        private sealed class Host : IEntityModelPluginHost
        {
            public ILogWriterManager LogManager { get; } = new LogWriterManager();
            public EntityModelManager ModelManager { get; } = new();
            public string PluginsDirectory => AppContext.BaseDirectory;
        }

        private static readonly FieldInfo ProviderField = typeof(PIoC).GetField("m_provider", BindingFlags.NonPublic | BindingFlags.Static)!;
        private readonly object m_previousProvider = ProviderField.GetValue(null);

        public XSeriesPluginTests() => new PIoCServiceProvider(new[] { new TypeCatalog(typeof(AoipPatchableTests.CultureHost), typeof(EqualizerFilterTests.Curves)) });

        public void Dispose() => ProviderField.SetValue(null, m_previousProvider);

        // The plug-in, created as its activation creates it, offers the six X models, each named from the
        // channel digit of its version (Plus: "L", Dante: " Dante"/"D", no Dante: " Eth"), and each creates the Flexa
        // rack amplifier with one way per output channel.
        [Fact]
        public void Plugin_OffersTheSixModels_EachCreatingItsRackAmplifier()
        {
            var plugin = (EntityModelPlugin)Activator.CreateInstance(typeof(XSeriesPlugin),
                BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { new Host() }, null);
            var models = plugin.Models.Cast<XSeriesBaseModel>().ToList();

            Assert.Equal(new[] { "X8 Dante", "X4 Dante", "X8 Eth", "X4 Eth", "X4L Dante", "X4L Eth" }, models.Select(m => m.Name));
            Assert.Equal(new[] { "X8D", "X4D", "X8", "X4", "X4LD", "X4L" }, models.Select(m => m.ShortName));
            Assert.Equal(6, models.Select(m => m.UniqueId).Distinct().Count());
            Assert.All(models, m => Assert.IsType<XSeriesModelFamily>(m.DeviceFamily));
            foreach (var model in models)
            {
                var flexa = Assert.IsType<FlexaRackAmplifier>(model.CreateEntity(Guid.NewGuid()));
                Assert.Equal(model.NumberOfOutputChannels, flexa.Ways.Count);
            }
        }

        // The X8 raises the mains current limit to 10..30 A; the X4, with no limit of its own, keeps the family's 5..15 A.
        [Fact]
        public void MainsCurrentLimit_ComesFromTheModelElseTheFamily()
        {
            var x8 = new X8Model().GetStateDetails<NumericalChangeableStateDetails>(MaxMainsCurrentStateDescriptor.Instance);
            var x4 = new X4Model().GetStateDetails<NumericalChangeableStateDetails>(MaxMainsCurrentStateDescriptor.Instance);

            Assert.Equal((10d, 30d), (x8.Minimum, x8.Maximum));
            Assert.Equal((5d, 15d), (x4.Minimum, x4.Maximum));
        }
    }
}
