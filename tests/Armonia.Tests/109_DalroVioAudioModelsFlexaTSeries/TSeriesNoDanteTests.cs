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

        // Job 109-t: a T model without Dante is named from its suffix, belongs to the T family and creates the Flexa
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
