using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Globalization;
using Armonia.UI.ViewModels.OfflineObjectsFinder;
using DalroVio.ComponentModel;
using DalroVio.Globalization;
using DalroVio.Globalization.Interfaces;
using DalroVio.Utilities;
using DalroVio.Audio.Windows.RoutingLayout;
using Xunit;

namespace Armonia.Tests.UIViewModels
{
    [Collection("Caliburn IoC")]
    public class XOverMatchTests
    {
        // The dialog's title is localised in the culture of the program's culture host.
        [Export(typeof(ICultureHost))]
        public class CultureHost : ICultureHost
        {
            public event EventHandler<ValueChangedEventArgs<CultureInfo>> CultureChanged { add { } remove { } }
            public CultureInfo Culture { get; set; } = CultureInfo.InvariantCulture;
            public MeasureSystem MeasureSystem { get; set; }
            public ReadOnlyCollection<MeasureSystem> AvailableMeasureSystems => new(new List<MeasureSystem>());
            public CultureInfo DefaultCulture => CultureInfo.InvariantCulture;
        }

        public XOverMatchTests() => new PIoCServiceProvider(new[] { new TypeCatalog(typeof(CultureHost)) });

        // Crossover match (a SpeakerConfiguration holds WPF images, so a known top cannot
        // be made here): with no matching top only the custom frequency is offered, rounded and kept
        // within 40..280.
        [Theory]
        [InlineData(35.6, 40)]
        [InlineData(160.4, 160)]
        [InlineData(300, 280)]
        public void NoTop_ConfirmsClampedArbitraryFrequency(double typed, double sent)
        {
            double got = 0;
            var vm = new XOverMatchSelection(Array.Empty<SpeakerConfiguration>(), "B", (t, f) => got = f, () => { });
            vm.ArbitraryFrequency = typed;
            vm.Confirm();
            Assert.Equal(sent, got);
        }
    }
}
