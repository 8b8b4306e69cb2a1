using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using Caliburn.Micro;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Collections.Threading;
using DalroVio.CurvesOperations.Interfaces;
using DalroVio.MVVM.Windows.Collections;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Equalizers;
using DalroVio.Audio.Models.InputEqualizer;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization;
using DalroVio.Utilities;
using Xunit;

namespace Armonia.Tests.AudioModels
{
    [Collection("Caliburn IoC")]
    public class EqualizerSyncTests
    {
        // The concrete equalizers (DSP4, groups) live in other folders; these give the abstract
        // base the state details a device model would register.
        private sealed class TestLayer : Layer
        {
            public TestLayer() : base(32) { }
            public void AddFilter(Filter filter) => Add(filter);
        }

        private sealed class TestEqualizer : Equalizer
        {
            private readonly Dictionary<StateDescriptor, IStateDetails> m_details = new Dictionary<StateDescriptor, IStateDetails>
            {
                [DualRaisedCosineShelfEnableStateDescriptor.Instance] = new BooleanStateDetails(DualRaisedCosineShelfEnableStateDescriptor.Instance, true),
                [DualRaisedCosineShelfTypeStateDescriptor.Instance] = new EnumerableStateDetails<DualRaisedCosineShelfType>(DualRaisedCosineShelfType.RaisedCosineFilter),
                [DualRaisedCosineShelfFrequencyAStateDescriptor.Instance] = Range(1000, 20, 20000, UnitMeasure.Hertz),
                [DualRaisedCosineShelfFrequencyBStateDescriptor.Instance] = Range(1000, 20, 20000, UnitMeasure.Hertz),
                [DualRaisedCosineShelfGainAStateDescriptor.Instance] = Range(0, -30, 15, UnitMeasure.Decibel),
                [DualRaisedCosineShelfGainBStateDescriptor.Instance] = Range(0, -30, 15, UnitMeasure.Decibel),
                [DualRaisedCosineShelfSlopeAStateDescriptor.Instance] = Range(1, 0.1, 10, UnitMeasure.DecibelPerOctave),
                [DualRaisedCosineShelfSlopeBStateDescriptor.Instance] = Range(1, 0.1, 10, UnitMeasure.DecibelPerOctave),
            };

            public TestEqualizer()
            {
                Initialize(new DynamicComponentContainer(null, "Device", null));
                var layer = new TestLayer();
                Add(layer);
                layer.AddFilter(new DualRaisedCosineShelfFilter(1));
            }

            public DualRaisedCosineShelfFilter Filter => (DualRaisedCosineShelfFilter)Layers[0].Filters[0];
            public bool RemoveLayer(Layer layer) => Remove(layer);

            private static NumericalChangeableStateDetails Range(double def, double min, double max, UnitMeasure unit) =>
                new NumericalChangeableStateDetails(def, min, max, 0.1, 1, unit);

            public override T GetStateDetails<T>(StateDescriptor descriptor) => (T)m_details[descriptor];
            protected override IEditableComponent<double> CreateGainComponent() => new EditableComponent<double>(this, Range(0, -40, 15, UnitMeasure.Decibel));
            protected override IEditableComponent<double> CreateDelayComponent() => new EditableComponent<double>(this, Range(0, 0, 2, UnitMeasure.Second));
        }

        // The host's custom-curve library, where every equalizer's response generator keeps its last curve.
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

        public EqualizerSyncTests() => new PIoCServiceProvider(new[] { new TypeCatalog(typeof(Curves)) });

        [Fact]
        public void SyncCopiesFilterSettingsAndGainUntilTheEqualizersProcessAlike()
        {
            var target = new TestEqualizer();
            var source = new TestEqualizer();
            source.Filter.GainA.EditableState = 6;
            source.Filter.FrequencyA.EditableState = 250;
            source.Gain.EditableState = -3;

            Assert.False(target.IsProcessingEqual(source, checkOnlyFilters: true));

            target.Sync(source, synchOnlyFilters: true);
            Assert.Equal(6, target.Filter.GainA.EditableState);
            Assert.Equal(250, target.Filter.FrequencyA.EditableState);
            Assert.True(target.IsProcessingEqual(source, checkOnlyFilters: true));
            Assert.False(target.IsProcessingEqual(source, checkOnlyFilters: false)); // gain still differs

            target.Sync(source, synchOnlyFilters: false);
            Assert.Equal(-3, target.Gain.EditableState);
            Assert.True(target.IsProcessingEqual(source, checkOnlyFilters: false));
        }

        [Fact]
        public void RemovingALayer_TakesItsEnabledFiltersOutOfTheCount()
        {
            var equalizer = new TestEqualizer();
            Assert.Equal(1, equalizer.EnabledFiltersCount);

            Assert.True(equalizer.RemoveLayer((Layer)equalizer.Layers[0]));

            Assert.Equal(0, equalizer.EnabledFiltersCount);
        }
    }
}
