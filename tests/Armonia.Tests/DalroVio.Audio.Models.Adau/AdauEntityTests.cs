using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Adau;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using FileTypeManager = DalroVio.IO.FileTypeManager;
using IFileTypeManager = DalroVio.IO.IFileTypeManager;
using DalroVio.Plugins;
using DalroVio.Utilities;
using Xunit;

namespace Armonia.Tests.ModelsAdau
{
    // The M-series plug-in reads its default presets through the process-wide service provider.
    [Collection("Caliburn IoC")]
    public class AdauEntityTests : IDisposable
    {
        [Export(typeof(IProvidePresetsDirectory))]
        public class PresetDirs : IProvidePresetsDirectory
        {
            public static string[] Paths = Array.Empty<string>();
            public IEnumerable<string> PresetsDirectories => Paths;
        }

        [Export(typeof(IFileTypeManager))]
        public class Files : FileTypeManager
        {
            public Files() : base(null) { }
        }

        private sealed class Host : IEntityModelPluginHost
        {
            public ILogWriterManager LogManager { get; } = new LogWriterManager();
            public EntityModelManager ModelManager { get; } = new();
            public string PluginsDirectory => AppContext.BaseDirectory;
        }

        private static readonly FieldInfo ProviderField = typeof(PIoC).GetField("m_provider", BindingFlags.NonPublic | BindingFlags.Static)!;
        private readonly object m_previousProvider = ProviderField.GetValue(null);

        public AdauEntityTests()
        {
            var root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            foreach (var family in new[] { "M-Series", "M-Series-H" })
            {
                Directory.CreateDirectory(Path.Combine(root, family));
                File.WriteAllBytes(Path.Combine(root, family, family + ".preset"), new byte[] { 1, 2, 3 });
            }

            PresetDirs.Paths = new[] { root };
            new PIoCServiceProvider(new[] { new TypeCatalog(typeof(PresetDirs), typeof(Files)) });
        }

        public void Dispose() => ProviderField.SetValue(null, m_previousProvider);

        // The plug-in as its activation creates it (its one non-public constructor taking the host). The
        // plug-in finder's metadata scan does not accept this assembly on this machine (a dependency of its
        // references does not resolve here), so the test starts at the plug-in itself.
        private static EntityModelPlugin CreateMSeriesPlugin()
            => (EntityModelPlugin)Activator.CreateInstance(typeof(MSeriesPlugin), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { new Host() }, null)!;

        // The M-series plug-in offers a model for each of its ids (its default presets read from
        // the presets directory), each creating the Adau entity type. The models' state details chain: the
        // model's own limits first (M14D's RMS threshold), then the Adau register shared by every model, which
        // the entity's modules, channels and equalizers read; a descriptor no register holds is refused.
        // (Creating the entity itself loads a WPF type here, DalroVio.Audio.Common's mute wrapper, so it is not run.)
        [Fact]
        public void MSeriesPlugin_OffersItsModels_WithTheAdauStateDetails()
        {
            var models = CreateMSeriesPlugin().Models.ToDictionary(m => m.UniqueId);
            foreach (var id in new[] { "M14D", "M20D", "M28Q", "M30D", "M50Q", "M14DH", "M20DH", "M28QH", "M30DH", "M50QH" })
            {
                Assert.True(models.TryGetValue(id, out var model), id);
                Assert.True(typeof(AdauBased).IsAssignableFrom(((AdauBasedModel)model).GetCreateEntityType()), id);
            }

            var m14d = (IComponentAwareEntityModel)models["M14D"];
            Assert.Equal(1500, m14d.GetStateDetails<NumericalChangeableStateDetails>(RMSLimiterThresholdStateDescriptor.Instance).Maximum);
            var gain = m14d.GetStateDetails<NumericalChangeableStateDetails>(InputEqualizerGainStateDescriptor.Instance);
            Assert.Equal((-40d, 15d), (gain.Minimum, gain.Maximum));
            Assert.True(m14d.GetStateDetails<BooleanStateDetails>(ChannelMuteStateDescriptor.Instance) is { Default: false });
            Assert.Throws<KeyNotFoundException>(() => m14d.GetStateDetails<BooleanStateDetails>(PowerLimiterSoftKneeEnableStateDescriptor.Instance));
        }

        // The DigiMod 3004 DSP-D has the bridge peak limiter range of the other 3004 models (up to twice its 140 V).
        [Fact]
        public void DigiMod3004DspD_HasTheBridgePeakLimiterRange()
        {
            var model = new DalroVio.Audio.Models.Adau.DigiMod.DigiMod3004DspDModel(new DalroVio.Audio.Entities.Presets.PresetEntry { Data = new byte[] { 1, 2, 3 } });
            var bridge = model.GetStateDetails<NumericalChangeableStateDetails>(PeakLimiterBridgeThresholdStateDescriptor.Instance);
            Assert.Equal((13d, 280d), (bridge.Minimum, bridge.Maximum));
        }

        // The alarm catalogue grows with the largest device seen, one protection event per
        // channel and three temperature levels per module, and never shrinks for a smaller one.
        [Fact]
        public void EventCatalogue_GrowsWithTheLargestDevice()
        {
            var before = AdauModelsEventsPlugin.GetEventDefinitions(0, 0).Count();
            var grown = AdauModelsEventsPlugin.GetEventDefinitions(2, 2).ToList();
            Assert.True(grown.Count >= before);
            Assert.Equal(4, grown.Count(d => d.EventId == "{13C014FF-D7B8-4030-9407-7A2670D58942}"));
            Assert.Equal(6, grown.Count(d => d.EventId == "{D3711B1D-B169-49C9-873B-638496A5BD4F}"));
            Assert.Equal(grown.Count, AdauModelsEventsPlugin.GetEventDefinitions(1, 2).Count());
        }
    }
}
