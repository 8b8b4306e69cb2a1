using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using Armonia.Tests.AudioCommonWindows;
using Armonia.Tests.Entities;
using Armonia.Tests.Equalizers;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Models.Flexa;
using DalroVio.Audio.Models.Flexa.DCRider;
using DalroVio.Utilities;
using Xunit;

namespace Armonia.Tests.DCRiderModels
{
    // The entity's equalizers register with the host's curve library through the process-wide service provider.
    [Collection("Caliburn IoC")]
    public class DCRiderEntityTests : IDisposable
    {
        private static readonly FieldInfo ProviderField = typeof(PIoC).GetField("m_provider", BindingFlags.NonPublic | BindingFlags.Static)!;
        private readonly object m_previousProvider = ProviderField.GetValue(null);

        public DCRiderEntityTests() => new PIoCServiceProvider(new[] { new TypeCatalog(typeof(AoipPatchableTests.CultureHost), typeof(EqualizerFilterTests.Curves)) });

        public void Dispose() => ProviderField.SetValue(null, m_previousProvider);

        // A model the plug-in lists creates its DC Rider entity with the model's channels; the entity
        // takes the values the DC Rider protocol reads by key (GetValueOperation, registered on top of the Flexa
        // handlers): a value lands in the component at its path, a key of no component and a value that does not
        // convert are skipped.
        [Fact]
        public void PluginModelCreatesItsEntity_WhichTakesValuesReadByKey()
        {
            var model = DCRiderSeriesPlugin.DCRiderSeriesModels.OfType<FlexaBasedModel>().Single(m => m.ShortName == "DCR408");
            var rider = Assert.IsType<DCRiderEntity>(model.CreateEntity(Guid.NewGuid()));
            Assert.Equal(model.NumberOfOutputChannels, rider.Ways.Count);
            new TestLinker().Link(rider);

            var polarity = rider.Ways[1].Polarity.Polarity;
            var delay = rider.Ways[1].Delay.Delay;
            var read = new GetValueOperation { ActionRead = true };
            read.Values[polarity.GetComponentPath()] = 1;
            read.Values[delay.GetComponentPath()] = "not a number";
            read.Values["flexa.nothing.here"] = 1;

            Assert.True(rider.Execute(read));
            Assert.True(polarity.RemoteState);
            Assert.Equal(0.0, delay.RemoteState);
            Assert.False(rider.Ways[0].Polarity.Polarity.RemoteState);
        }
    }
}
