using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using Armonia.Tests.AudioCommonWindows;
using Armonia.Tests.Equalizers;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Audio.Models.Flexa.Nova;
using DalroVio.Audio.Models.Flexa.Nova._4XLSeries.Aes67;
using DalroVio.Audio.Models.Flexa.Nova._4XLSeries.Dante;
using DalroVio.Audio.Models.Flexa.Nova._8LSeries.Dante;
using DalroVio.Entities;
using DalroVio.Utilities;
using Xunit;

namespace Armonia.Tests.ModelsFlexaNova
{
    // The Flexa entity's equalizers register with the host's curve library through the process-wide service provider.
    [Collection("Caliburn IoC")]
    public class NovaModelTests : IDisposable
    {
        private static readonly FieldInfo ProviderField = typeof(PIoC).GetField("m_provider", BindingFlags.NonPublic | BindingFlags.Static)!;
        private readonly object m_previousProvider = ProviderField.GetValue(null);

        public NovaModelTests() => new PIoCServiceProvider(new[] { new TypeCatalog(typeof(AoipPatchableTests.CultureHost), typeof(EqualizerFilterTests.Curves)) });

        public void Dispose() => ProviderField.SetValue(null, m_previousProvider);

        private sealed class Host : DalroVio.Entities.Interfaces.IEntityModelPluginHost
        {
            public DalroVio.Diagnostics.Logging.ILogWriterManager LogManager { get; } = new DalroVio.Diagnostics.Logging.LogWriterManager();
            public EntityModelManager ModelManager { get; } = new();
            public string PluginsDirectory => AppContext.BaseDirectory;
        }

        // The plug-in, created and activated as the host's finder does, registers the 13 Nova models
        // (4XL and 8L, Dante and AES67) on the host, each under its own id.
        [Fact]
        public void Plugin_RegistersTheNovaModelsOnTheHost()
        {
            var host = new Host();
            var plugin = Activator.CreateInstance(typeof(NovaSeriesPlugin), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { host }, null);
            typeof(DalroVio.Plugins.Plugin).GetMethod("_Activate", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(plugin, null);

            Assert.Equal(13, host.ModelManager.GetModels().Count());
            Assert.All(NovaSeriesPlugin.NovaSeriesModels, m => Assert.True(host.ModelManager.ContainsModel(m.UniqueId)));
        }

        // Each series' model creates the Flexa rack amplifier with the series' layout (8L: 8 ways, 4XL: 4),
        // and its Dante and AES67 variants answer under their own ids.
        [Fact]
        public void Models_CreateTheirSeriesLayout()
        {
            var l8 = Assert.IsType<FlexaRackAmplifier>(new Nova8L2KModel().CreateEntity(Guid.NewGuid()));
            var xl4 = Assert.IsType<FlexaRackAmplifier>(new Nova4XL12KModel().CreateEntity(Guid.NewGuid()));

            Assert.Equal(8, l8.Ways.Count);
            Assert.Equal(4, xl4.Ways.Count);
            Assert.NotEqual(new Nova4XL12KModel().UniqueId, new Nova4XL12KAes67Model().UniqueId);
        }

        // The mains current limit comes from the model's own register (8L-2K: 4..6 A) before the family's.
        [Fact]
        public void MainsCurrentLimit_ComesFromTheModel()
        {
            var mains = new Nova8L2KModel().GetStateDetails<NumericalChangeableStateDetails>(MaxMainsCurrentStateDescriptor.Instance);

            Assert.Equal((4d, 6d), (mains.Minimum, mains.Maximum));
        }

        // The 4XL 12K AES67 model's current error threshold is a current, at most 70 A.
        [Fact]
        public void CurrentErrorThreshold_IsInAmperes()
        {
            var limit = new Nova4XL12KAes67Model().GetStateDetails<NumericalChangeableStateDetails>(StateDetailsMaxSupportedThresholdEnum.Current_Error_Threshold);

            Assert.Equal((70d, DalroVio.Globalization.UnitMeasure.Ampere), (limit.Maximum, limit.UnitMeasure));
        }
    }
}
