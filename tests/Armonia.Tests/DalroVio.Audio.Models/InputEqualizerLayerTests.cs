using System.ComponentModel.Composition.Hosting;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.InputEqualizer;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization;
using DalroVio.Utilities;
using Xunit;

namespace Armonia.Tests.AudioModels
{
    [Collection("Caliburn IoC")]
    public class InputEqualizerLayerTests
    {
        // The input equalizer of a device gives its state details from the device's model; this one
        // gives the ranges a model would register.
        private sealed class TestInputEqualizer : InputEqualizer
        {
            private readonly Dictionary<StateDescriptor, IStateDetails> m_details = new()
            {
                [LayerModeStateDescriptor.Instance] = new EnumerableStateDetails<LayerMode>(LayerMode.Parametric),
                [InputEqualizerGainStateDescriptor.Instance] = Range(0, -40, 15, UnitMeasure.Decibel),
                [InputEqualizerDelayStateDescriptor.Instance] = Range(0, 0, 2, UnitMeasure.Second),
                [DualRaisedCosineShelfEnableStateDescriptor.Instance] = new BooleanStateDetails(DualRaisedCosineShelfEnableStateDescriptor.Instance, true),
                [DualRaisedCosineShelfTypeStateDescriptor.Instance] = new EnumerableStateDetails<DualRaisedCosineShelfType>(DualRaisedCosineShelfType.RaisedCosineFilter),
                [DualRaisedCosineShelfFrequencyAStateDescriptor.Instance] = Range(1000, 20, 20000, UnitMeasure.Hertz),
                [DualRaisedCosineShelfFrequencyBStateDescriptor.Instance] = Range(1000, 20, 20000, UnitMeasure.Hertz),
                [DualRaisedCosineShelfGainAStateDescriptor.Instance] = Range(0, -30, 15, UnitMeasure.Decibel),
                [DualRaisedCosineShelfGainBStateDescriptor.Instance] = Range(0, -30, 15, UnitMeasure.Decibel),
                [DualRaisedCosineShelfSlopeAStateDescriptor.Instance] = Range(1, 0.1, 10, UnitMeasure.DecibelPerOctave),
                [DualRaisedCosineShelfSlopeBStateDescriptor.Instance] = Range(1, 0.1, 10, UnitMeasure.DecibelPerOctave),
                [DalroVio.Audio.Common.Components.Descriptors.DualRaisedCosineShelfBoundaryGainStateDescriptor.Instance] = Range(0, -6, 0, UnitMeasure.Decibel),
                [DalroVio.Audio.Common.Components.Descriptors.DualRaisedCosineShelfBoundaryLowSlopeStateDescriptor.Instance] = new EnumerableStateDetails<double>(12.0, 12.0, 24.0),
                [DalroVio.Audio.Common.Components.Descriptors.DualRaisedCosineShelfBoundaryHighSlopeStateDescriptor.Instance] = new EnumerableStateDetails<double>(12.0, 12.0, 24.0),
            };

            public TestInputEqualizer() => Initialize(new DynamicComponentContainer(null, "Device", null));

            private static NumericalChangeableStateDetails Range(double def, double min, double max, UnitMeasure unit) =>
                new NumericalChangeableStateDetails(def, min, max, 0.01, 1, unit);

            public override T GetStateDetails<T>(StateDescriptor descriptor) => (T)m_details[descriptor];

            public InputEqualizerEditableLayer Editable(int index) => (InputEqualizerEditableLayer)Layers[index];
        }

        public InputEqualizerLayerTests() => new PIoCServiceProvider(new[] { new TypeCatalog(typeof(EqualizerSyncTests.Curves)) });

        [Fact]
        public void GraphicalMode_FillsTheLayerWithThirtyPeakingBands_AndParametricEmptiesIt()
        {
            var equalizer = new TestInputEqualizer();
            var layer = equalizer.Editable(1);

            Assert.True(layer.SetMode(LayerMode.Graphical));

            var bands = layer.Filters.Cast<DualRaisedCosineShelfFilter>().ToList();
            Assert.Equal(30, bands.Count);
            Assert.All(bands, b => Assert.Equal(DualRaisedCosineShelfType.Peaking, b.Type.EditableState));
            Assert.Equal((25, 19950), (bands.First().FrequencyA.EditableState, bands.Last().FrequencyA.EditableState));
            Assert.All(bands, b => Assert.InRange(b.Id, 32u, 63u)); // the second layer's id block

            Assert.True(layer.SetMode(LayerMode.Parametric));
            Assert.Empty(layer.Filters);
        }

        [Fact]
        public void Filters_TakeTheLowestFreeIdOfTheirLayer_AndAnIdHeldElsewhereIsRefused()
        {
            var equalizer = new TestInputEqualizer();
            var first = equalizer.Editable(0);
            var third = equalizer.Editable(2);

            var a = third.Add(DualRaisedCosineShelfType.HighShelfFilter);
            var b = third.Add(DualRaisedCosineShelfType.HighShelfFilter);
            var c = third.Add(DualRaisedCosineShelfType.HighShelfFilter);
            Assert.Equal(new uint[] { 64, 65, 66 }, new[] { a.Id, b.Id, c.Id });
            Assert.Equal(DualRaisedCosineShelfType.HighShelfFilter, b.Type.EditableState);

            Assert.True(third.Remove(b));
            Assert.Equal(65u, third.Add(DualRaisedCosineShelfType.LowShelfFilter).Id);

            Assert.False(first.TryAdd(64, DualRaisedCosineShelfType.HighShelfFilter, out var refused));
            Assert.Null(refused);
            Assert.True(first.TryAdd(5, DualRaisedCosineShelfType.HighShelfFilter, out var taken));
            Assert.Equal(5u, taken.Id);
        }

        [Fact]
        public void LeavingABoundaryType_GivesShelfAItsOwnGainAndSlopeRangesBack()
        {
            var filter = new TestInputEqualizer().Editable(0).Add(DualRaisedCosineShelfType.LowShelfFilter);

            filter.Type.EditableState = DualRaisedCosineShelfType.LowBoundaryShelfFilter;
            Assert.Equal((0.0, 12.0), (filter.GainA.EditableState, filter.SlopeA.EditableState)); // pinned to the boundary ranges

            filter.Type.EditableState = DualRaisedCosineShelfType.LowShelfFilter;
            filter.GainA.EditableState = -20;
            filter.SlopeA.EditableState = 3;
            Assert.Equal((-20.0, 3.0), (filter.GainA.EditableState, filter.SlopeA.EditableState));
        }

        [Fact]
        public void ALayerHoldsAtMostThirtyTwoFilters()
        {
            var layer = new TestInputEqualizer().Editable(0);

            for (int i = 0; i < 32; i++)
                Assert.NotNull(layer.Add(DualRaisedCosineShelfType.HighShelfFilter));

            Assert.Null(layer.Add(DualRaisedCosineShelfType.HighShelfFilter));
            Assert.False(layer.CanAddFilter());
        }

        // A status buffer in the older layout (enable first, the type last) restores every field.
        [Fact]
        public void OlderLayoutStatusBuffer_RestoresTheFilter()
        {
            var filter = new TestInputEqualizer().Editable(0).Add(DualRaisedCosineShelfType.HighShelfFilter);
            using var writer = new DalroVio.FastSerialization.SerializationWriter();
            writer.Write(false);
            foreach (var value in new[] { 500.0, 2000.0, -3.0, 2.0, 2.0, 3.0 })
                writer.Write(value);
            writer.Write((uint)DualRaisedCosineShelfType.LowShelfFilter);
            var status = new BaseStatus();
            status.Registry["buf"] = writer.ToArray();

            filter.SetStatus(status, StatusOperation.Undefined);

            Assert.Equal(DualRaisedCosineShelfType.LowShelfFilter, filter.Type.EditableState);
            Assert.Equal((false, 500.0, 2000.0, -3.0), (filter.Enable.EditableState, filter.FrequencyA.EditableState, filter.FrequencyB.EditableState, filter.GainA.EditableState));
        }
    }
}
