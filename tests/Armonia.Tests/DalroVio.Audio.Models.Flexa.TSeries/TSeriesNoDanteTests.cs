using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using Armonia.Tests.AudioCommonWindows;
using Armonia.Tests.Equalizers;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa;
using DalroVio.Audio.Models.Flexa.TSeries;
using DalroVio.Utilities;
using Xunit;

namespace Armonia.Tests.ModelsFlexaTSeries
{
    // The Flexa entity's equalizers register with the host's curve library through the process-wide service provider.
    [Collection("Caliburn IoC")]
    public class TSeriesNoDanteTests : IDisposable
    {
        private static readonly FieldInfo ProviderField = typeof(PIoC).GetField("m_provider", BindingFlags.NonPublic | BindingFlags.Static)!;
        private readonly object m_previousProvider = ProviderField.GetValue(null);

        public TSeriesNoDanteTests() => new PIoCServiceProvider(new[] { new TypeCatalog(typeof(AoipPatchableTests.CultureHost), typeof(EqualizerFilterTests.Curves)) });

        public void Dispose() => ProviderField.SetValue(null, m_previousProvider);

        private sealed class Host : DalroVio.Entities.Interfaces.IEntityModelPluginHost
        {
            public DalroVio.Diagnostics.Logging.ILogWriterManager LogManager { get; } = new DalroVio.Diagnostics.Logging.LogWriterManager();
            public DalroVio.Entities.EntityModelManager ModelManager { get; } = new();
            public string PluginsDirectory => AppContext.BaseDirectory;
        }

        // The plug-in, created and activated as the host's finder does, registers the six T models on the host.
        [Fact]
        public void Plugin_RegistersTheSixModelsOnTheHost()
        {
            var host = new Host();
            var plugin = Activator.CreateInstance(typeof(TSeriesPlugin), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { host }, null);
            typeof(DalroVio.Plugins.Plugin).GetMethod("_Activate", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(plugin, null);

            Assert.Equal(new[] { "T302", "T304", "T602", "T604", "T902", "T904" }, host.ModelManager.GetModels().Select(m => m.Name).OrderBy(n => n));
            Assert.All(TSeriesPlugin.TSeriesModels, m => Assert.True(host.ModelManager.ContainsModel(m.UniqueId)));
        }

        // A T model without Dante is named from its suffix, belongs to the T family and creates the Flexa
        // rack amplifier with its own channel count (two ways on the T602).
        [Fact]
        public void NoDanteModel_CreatesItsRackAmplifier()
        {
            var model = new T602NoDante();
            Assert.Equal("T602", model.Name);
            Assert.IsType<TSeriesModelFamily>(model.DeviceFamily);

            var flexa = Assert.IsType<FlexaRackAmplifier>(model.CreateEntity(Guid.NewGuid()));
            Assert.Equal(2, flexa.Ways.Count);
        }

        // The T302 limits the mains current to 3..9 A, defaulting to its safety maximum; the T604 to 5..15 A.
        [Fact]
        public void MainsCurrentLimit_IsTheModelsOwn()
        {
            var t302 = new T302NoDante().GetStateDetails<NumericalChangeableStateDetails>(MaxMainsCurrentStateDescriptor.Instance);
            var t604 = new T604NoDante().GetStateDetails<NumericalChangeableStateDetails>(MaxMainsCurrentStateDescriptor.Instance);

            Assert.Equal((3d, 9d, 9d), (t302.Minimum, t302.Maximum, t302.Default));
            Assert.Equal((5d, 15d, 15d), (t604.Minimum, t604.Maximum, t604.Default));
        }
    }
}
