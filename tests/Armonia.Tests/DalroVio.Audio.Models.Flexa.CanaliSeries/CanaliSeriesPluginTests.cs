using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using Armonia.Tests.AudioCommonWindows;
using Armonia.Tests.Equalizers;
using DalroVio.Audio.Common;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa;
using DalroVio.Audio.Models.Flexa.CanaliSeries;
using DalroVio.Audio.Models.Flexa.CanaliSeries.Duecanali;
using DalroVio.Audio.Models.Flexa.CanaliSeries.Ottocanali;
using DalroVio.Audio.Models.Flexa.CanaliSeries.Quattrocanali;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Utilities;
using Xunit;

namespace Armonia.Tests.ModelsFlexaCanali
{
    // The Flexa entity's equalizers register with the host's curve library through the process-wide service provider.
    [Collection("Caliburn IoC")]
    public class CanaliSeriesPluginTests : IDisposable
    {
        private sealed class Host : IEntityModelPluginHost
        {
            public ILogWriterManager LogManager { get; } = new LogWriterManager();
            public EntityModelManager ModelManager { get; } = new();
            public string PluginsDirectory => AppContext.BaseDirectory;
        }

        private static readonly FieldInfo ProviderField = typeof(PIoC).GetField("m_provider", BindingFlags.NonPublic | BindingFlags.Static)!;
        private readonly object m_previousProvider = ProviderField.GetValue(null);

        public CanaliSeriesPluginTests() => new PIoCServiceProvider(new[] { new TypeCatalog(typeof(AoipPatchableTests.CultureHost), typeof(EqualizerFilterTests.Curves)) });

        public void Dispose() => ProviderField.SetValue(null, m_previousProvider);

        // The plug-in, created as its activation creates it, offers the 30 Canali models under 30 ids,
        // and each creates the Flexa rack amplifier with its family's layout (Otto 8, Quattro 4, Due 2 ways).
        [Fact]
        public void Plugin_OffersTheThirtyModels_EachCreatingItsFamilyLayout()
        {
            var plugin = (EntityModelPlugin)Activator.CreateInstance(typeof(CanaliSeriesPlugin),
                BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { new Host() }, null);
            var models = plugin.Models.Cast<FlexaBasedModel>().ToList();

            Assert.Equal(30, models.Select(m => m.UniqueId).Distinct().Count());
            Assert.Equal(6, models.OfType<OttocanaliHGT>().Count());
            Assert.Equal(12, models.OfType<DuecanaliBase>().Count());
            foreach (var model in models)
            {
                var flexa = Assert.IsType<FlexaRackAmplifier>(model.CreateEntity(Guid.NewGuid()));
                int ways = model is OttocanaliHGT ? 8 : model is DuecanaliBase ? 2 : 4;
                Assert.Equal(ways, flexa.Ways.Count);
            }
        }

        // The no-network variants report the version with "_ND" and are named "DSP", their network siblings "DSP+D".
        [Fact]
        public void NoDanteVariant_TakesItsOwnVersionAndName()
        {
            var dante = new Duecanali4804();
            var noDante = new Duecanali4804NoDante();

            Assert.Equal(dante.UniqueId + "_ND", noDante.UniqueId);
            Assert.Equal("Duecanali 4804 DSP", noDante.Name);
            Assert.Equal("Duecanali 4804 DSP+D", dante.Name);
        }

        // The limits a model registers follow its dip-switch position (first, 70 V, 100 V); the mains current limit
        // comes from the model's own register.
        [Fact]
        public void ChangeableRange_FollowsTheSwitchPosition()
        {
            var model = new Quattrocanali2404();
            double Max(DipSwitch position) => ((NumericalChangeableStateDetails)model.ChangeableRange[position][BaseSignalOutput.StateDetailsEnum.VoltageRmsLimiter]).Maximum;

            Assert.Equal(3, model.ChangeableRange.Count);
            Assert.Equal(new[] { 70d, 100d }, new[] { Max(DipSwitch.High_Z_70V), Max(DipSwitch.High_Z_100V) });
            var mains = model.GetStateDetails<NumericalChangeableStateDetails>(MaxMainsCurrentStateDescriptor.Instance);
            Assert.Equal((3d, 9d), (mains.Minimum, mains.Maximum));
        }
    }
}
