using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using Caliburn.Micro;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Components.Details;
using DalroVio.Collections.Threading;
using DalroVio.CurvesOperations.Interfaces;
using DalroVio.MVVM.Windows.Collections;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Audio.Models.Adau.DCell;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Plugins;
using DalroVio.Utilities;
using Xunit;
using DCellEntity = DalroVio.Audio.Models.Adau.DigiMod.DCell;
using FileTypeManager = DalroVio.IO.FileTypeManager;
using IFileTypeManager = DalroVio.IO.IFileTypeManager;

namespace Armonia.Tests.ModelsAdauDCell
{
    // The plug-in's static constructor reads the default presets through the process-wide service provider.
    [Collection("Caliburn IoC")]
    public class DCellModelsTests : IDisposable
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

        // The host's custom-curve library, which every equalizer's response generator asks for.
        [Export(typeof(IProvideCustomCurves))]
        public class Curves : IProvideCustomCurves
        {
            public event PropertyChangedEventHandler PropertyChanged;
            public ReadOnlyCaliburnBindableCollection<ICustomCurve> CustomCurves { get; } = new(new BindableCollection<ICustomCurve>());
            public ReadOnlyCaliburnBindableCollection<ICustomCurve> SelectedCustomCurves => CustomCurves;
            public ICustomCurve SelectedCustomCurve => null;
            public ThreadSafeObservableDictionary<string, IBaseCurve> LastEqCurves { get; } = new();
            public string LastSelectedEqId { get; set; }
            public bool IsEqInteractionEnabled { get; set; }
            public string EqInteractionDisabledReason { get; set; }
            public void AddCustomCurve(ICustomCurve curve) { }
            public void RemoveCustomCurve(ICustomCurve curve) { }
            public void RemoveCustomCurve(IEnumerable<ICustomCurve> curves) { }
            public void SelectCustomCurve(ICustomCurve curve) { }
            public void SelectCustomCurveRange(IEnumerable<ICustomCurve> curves) { }
            public void DeselectCustomCurve(ICustomCurve curve) { }
            public void DeselectCustomCurveRange(IEnumerable<ICustomCurve> curves) { }
            public void DeselectAllCustomCurves() { }
        }

        private sealed class Host : IEntityModelPluginHost
        {
            public ILogWriterManager LogManager { get; } = new LogWriterManager();
            public EntityModelManager ModelManager { get; } = new();
            public string PluginsDirectory => AppContext.BaseDirectory;
        }

        private static readonly FieldInfo ProviderField = typeof(PIoC).GetField("m_provider", BindingFlags.NonPublic | BindingFlags.Static)!;
        private readonly object m_previousProvider = ProviderField.GetValue(null);

        public DCellModelsTests()
        {
            var root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "DCell"));
            File.WriteAllBytes(Path.Combine(root, "DCell", "DCell504_1IN_3OUT.preset"), new byte[] { 3 });
            File.WriteAllBytes(Path.Combine(root, "DCell", "DCell504_1IN_2OUT.preset"), new byte[] { 2 });
            PresetDirs.Paths = new[] { root };
            new PIoCServiceProvider(new[] { new TypeCatalog(typeof(PresetDirs), typeof(Files), typeof(Curves)) });
        }

        public void Dispose() => ProviderField.SetValue(null, m_previousProvider);

        // The program's plug-in finder picks the D-Cell plug-in out of its assembly, and its
        // activation hands the host's model manager the two D-Cell 504 models, each with the default presets of
        // its own layout (IS: 1 in / 3 out, IS 2CH: 1 in / 2 out), each creating the D-Cell entity of the D-Cell
        // family, whose preset slots are the list file and the EEPROM. The 504 limits come before the Adau ones.
        [Fact]
        public void Plugin_OffersBothModels_WithTheirPresetsFamilyAndLimits()
        {
            var assembly = typeof(DCELLSeriesPlugin).Assembly.Location;
            var tokens = PluginManager.FindPlugins<EntityModelPlugin>(Path.GetDirectoryName(assembly), Path.GetFileName(assembly), false, out _);
            var token = Assert.Single(tokens, t => t.Name == "DCELL models");
            var host = new Host();
            token.Activate(host, out _);
            Dictionary<string, BaseDCell504Model> models;
            try
            {
                models = host.ModelManager.GetModels().OfType<BaseDCell504Model>().ToDictionary(m => m.UniqueId);
            }
            finally
            {
                token.Deactivate();
            }

            Assert.Equal(new[] { "D-Cell 504 IS", "D-Cell 504 IS 2CH" }, models.Keys.OrderBy(k => k, StringComparer.Ordinal));
            Assert.Equal("DCell504_1IN_3OUT", Assert.Single(models["D-Cell 504 IS"].DefaultPresets).Name);
            Assert.Equal(new byte[] { 2 }, Assert.Single(models["D-Cell 504 IS 2CH"].DefaultPresets).Data);

            foreach (var model in models.Values)
            {
                Assert.Equal(typeof(DCellEntity), model.GetCreateEntityType());
                Assert.Same(model, Assert.IsType<DCellEntity>(model.CreateEntity(null)).Model);
                Assert.True(typeof(AdauBased).IsAssignableFrom(model.GetCreateEntityType()));

                var family = Assert.IsType<DCellModelFamily>(model.DeviceFamily);
                Assert.True(family.HandlesSinglePresetLocking);
                Assert.Equal(new[] { MemoryTypeEnum.Lut, MemoryTypeEnum.Eeprom }, family.GetSlots().Select(s => s.MemoryType));
                Assert.All(family.GetSlots(), s => Assert.Equal(4, s.NumberOfPresets));

                var rms = model.GetStateDetails<NumericalChangeableStateDetails>(RMSLimiterThresholdStateDescriptor.Instance);
                Assert.Equal((13d, 350d), (rms.Minimum, rms.Maximum));
                Assert.Equal(700d, model.GetStateDetails<NumericalChangeableStateDetails>(RMSLimiterBridgeThresholdStateDescriptor.Instance).Maximum);
                Assert.Equal(53d, model.GetStateDetails<NumericalChangeableStateDetails>(PeakLimiterThresholdStateDescriptor.Instance).Maximum);
                // Not in the 504 register: the Adau register answers.
                Assert.NotNull(model.GetStateDetails<NumericalChangeableStateDetails>(InputEqualizerGainStateDescriptor.Instance));
            }

            // Only the 2-channel model caps the input equalizer delay.
            Assert.Equal(3.38e-3, models["D-Cell 504 IS 2CH"].CoerceInputEqMaxDelay(5e-3));
            Assert.Equal(1e-3, models["D-Cell 504 IS 2CH"].CoerceInputEqMaxDelay(1e-3));
            Assert.Equal(5e-3, models["D-Cell 504 IS"].CoerceInputEqMaxDelay(5e-3));
        }
    }
}
