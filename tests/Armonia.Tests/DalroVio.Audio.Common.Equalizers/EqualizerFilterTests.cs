using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using Caliburn.Micro;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Components.Details;
using DalroVio.Collections.Threading;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Generic;
using DalroVio.CurvesOperations.Interfaces;
using DalroVio.MVVM.Windows.Collections;
using DalroVio.Utilities;
using Xunit;

namespace Armonia.Tests.Equalizers
{
    [Collection("Caliburn IoC")]
    public class EqualizerFilterTests
    {
        // The host's custom-curve library, which every equalizer's monitor looks up: empty here.
        [Export(typeof(IProvideCustomCurves))]
        public class Curves : IProvideCustomCurves
        {
            public event PropertyChangedEventHandler PropertyChanged;
            public ReadOnlyCaliburnBindableCollection<ICustomCurve> CustomCurves { get; } = new(new BindableCollection<ICustomCurve>());
            public ReadOnlyCaliburnBindableCollection<ICustomCurve> SelectedCustomCurves => CustomCurves;
            public ICustomCurve SelectedCustomCurve => null;
            public ThreadSafeObservableDictionary<string, IBaseCurve> LastEqCurves => null;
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

        // The block above the equalizer, giving the enable and locking details that the device
        // model's blocks give in the program.
        private class Host : DalroVio.Audio.Common.BlockBase
        {
            public Host() : base("Host", null) { }

            protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum id) => id switch
            {
                StateDetailsEnum.Enable => (IStateDetails<T>)(object)new StateDetails<bool>(true),
                StateDetailsEnum.Locking => (IStateDetails<T>)(object)new EnumerableStateDetails<LockingType>(LockingType.Unlocked,
                    new EnumerableValueCoercer<LockingType>(LockingType.Unlocked, LockingType.Locked)),
                _ => null
            };
        }

        public EqualizerFilterTests() => new PIoCServiceProvider(new[] { new TypeCatalog(typeof(Curves)) });

        // The equalizer job as the program builds it: the equalizer creates its layer and parametric
        // filters from the state details it and the blocks above it hold; raising a filter's gain
        // changes that filter's response.
        [Fact]
        public void GainChangeMovesTheFilterResponse()
        {
            var eq = new FrequencyShapingEQ("Eq", new Host());
            eq.Initialize();
            var filter = (ParametricFilter)((Layer)eq.Layers[0]).Filters[0];

            filter.GetCoefficients().GetOutputSamples(1000d, out var before, out _);
            filter.Gain.EditableState = 6d;
            filter.GetCoefficients().GetOutputSamples(1000d, out var after, out _);

            Assert.Equal(0d, before, 1);
            Assert.Equal(6d, after, 1);
        }

        // A shelf gain smaller than its slope is one step of that gain: 1 dB cut or boost at slope
        // 2 gives the cut frequency 1000 / sqrt(2), not 0 or NaN.
        [Theory]
        [InlineData(-1d)]
        [InlineData(1d)]
        public void ShelfGainBelowSlopeGivesAFiniteCutFrequency(double gain)
        {
            var type = DalroVio.Audio.Common.Filters.Enums.DualRaisedCosineShelfType.LowShelfDown;
            Assert.Equal(1000 / Math.Sqrt(2), DalroVio.Audio.Common.Equalizers.Filters.Helpers.DualRaisedCosineShelf.ShelfFreq2CutFreq(1000, gain, 2, type), 6);
        }
    }
}
