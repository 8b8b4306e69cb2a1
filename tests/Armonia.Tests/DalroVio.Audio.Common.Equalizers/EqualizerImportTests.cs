using System.ComponentModel.Composition.Hosting;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Components.Details;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Generic;
using DalroVio.Globalization;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Utilities;
using Xunit;
using IIR = DalroVio.Audio.Common.Equalizers.Filters.IIRFilter.StateDetailsEnum;
using XO = DalroVio.Audio.Common.Equalizers.Filters.CrossoverFilter.StateDetailsEnum;
using FIR = DalroVio.Audio.Common.Equalizers.Filters.CustomFIRFilter.StateDetailsEnum;
using DRC = DalroVio.Audio.Common.Equalizers.Filters.DualRaisedCosineShelfFilter.StateDetailsEnum;

namespace Armonia.Tests.Equalizers
{
    [Collection("Caliburn IoC")]
    public class EqualizerImportTests : IDisposable
    {
        private static NumericalChangeableStateDetails Range(double def, double min, double max) => new(def, min, max, 0.01, 1, UnitMeasure.None);

        // The device model above the equalizers: the ranges a model registers, and the updating state
        // the shelf filters ask their main block for.
        private class Host : DalroVio.Audio.Common.BlockBase, IProvideUpdatingState
        {
            private static readonly Dictionary<Enum, IStateDetails> m_details = new()
            {
                [StateDetailsEnum.Enable] = new StateDetails<bool>(true), [Layer.StateDetailsEnum.LayerMode] = new EnumerableStateDetails<LayerMode>(LayerMode.Parametric),
                [StateDetailsEnum.Locking] = new EnumerableStateDetails<LockingType>(LockingType.Unlocked, new EnumerableValueCoercer<LockingType>(LockingType.Unlocked, LockingType.Locked)),
                [IIR.Frequency] = Range(1000, 20, 20000), [IIR.Gain] = Range(0, -15, 15), [IIR.Q] = Range(1.4, 0.1, 30), [IIR.Slope] = Range(1, 0.1, 12),
                [IIR.Type] = new EnumerableStateDetails<ParametricFilterType>(ParametricFilterType.Peaking),
                [XO.Alignment] = new EnumerableStateDetails<CrossoverFilterAlignment>(CrossoverFilterAlignment.Butterworth),
                [XO.Frequency] = Range(1000, 20, 20000), [XO.Frequency400] = Range(400, 20, 400), [XO.Slope] = Range(12, 6, 48), [XO.LinkwitzRileySlope] = Range(24, 12, 48),
                [FIR.SampleRate] = new EnumerableStateDetails<SamplingRate>(SamplingRate.KHz48),
                [FIR.Taps] = new StateDetails<IEnumerable<double>>(new double[8]), [FIR.TapsNumber] = new StateDetails<int>(8),
                [DRC.Type] = new EnumerableStateDetails<DualRaisedCosineShelfType>(DualRaisedCosineShelfType.RaisedCosineFilter),
                [DRC.Flags] = new StateDetails<int>(0),
                [DRC.FrequencyA] = Range(1000, 20, 20000), [DRC.FrequencyB] = Range(1000, 20, 20000),
                [DRC.GainA] = Range(-6, -30, 15), [DRC.GainB] = Range(0, -30, 15), [DRC.SlopeA] = Range(2, 0.1, 10), [DRC.SlopeB] = Range(2, 0.1, 10),
            };

            public Host() : base("Host", null) { }
            public bool IsPresetLoading => false;
            public bool IsUpdatingFromRemoteClient => false;
            protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum id) => m_details.TryGetValue(id, out var d) ? d as IStateDetails<T> : null;
        }

        // An output equalizer as the device models build one: custom FIR at 0, low crossover at 1,
        // the parametric biquads, the high crossover after them; gain, delay and polarity from its way.
        private class OutEq : BiquadEqualizer
        {
            public OutEq(Host way) : base("OutEq", way, new Gain(way, Range(0, -40, 15), v => { }), new Delay(way, new NumericalChangeableStateDetails(0, 0, 1, 1e-5, 1e-3, UnitMeasure.None), v => { }),
                new Enable(way, new StateDetails<bool>(true), v => { }), new Polarity(way, new StateDetails<bool>(false), v => { }))
            {
                Add(new Layer("Layer ", "Layers.", 0, null, 5, this));
                for (int i = 0; i < 5; i++)
                    ((Layer)Layers[0]).AddBlock(GenerateFilter("Filters." + i, (Layer)Layers[0]));
            }

            public Filter this[int slot] => (Filter)Layers[0].Filters[slot];
            public bool ImportFile(string path, out bool validFormat, out string message) => Import(path, out validFormat, out message);
            public override SimpleObservableCollection<EqualizerWrapper> GetOthersEq() => new();

            public override Filter GenerateFilter(string filterId, Layer layer)
            {
                Filter filter = filterId.EndsWith(".0") ? new CustomFIRFilter(filterId, null, layer)
                    : filterId.EndsWith(".1") ? new CrossoverFilter(filterId, null, layer, XO.KindLowPass)
                    : filterId.EndsWith(".4") ? new CrossoverFilter(filterId, null, layer, XO.KindHighPass)
                    : new ParametricFilter(filterId, null, layer);
                filter.Initialize();
                return filter;
            }
        }

        // A speaker equalizer whose layer takes and drops dual raised-cosine shelves freely.
        private class ShelfEq : Equalizer
        {
            public ShelfEq(Host host) : base("ShelfEq", new List<IComponent>(), host) => Add(new DynamicLayer("Layer ", "layers.", 0, 8, this));

            public DynamicLayer Layer => (DynamicLayer)Layers[0];
            public override SimpleObservableCollection<EqualizerWrapper> GetOthersEq() => new();

            public override Filter GenerateFilter(string filterId, Layer layer)
            {
                var filter = new DualRaisedCosineShelfFilter(filterId, null, layer);
                filter.Initialize();
                return filter;
            }
        }

        private readonly string m_dir = Directory.CreateTempSubdirectory("eq").FullName;

        public EqualizerImportTests() => new PIoCServiceProvider(new[] { new TypeCatalog(typeof(EqualizerFilterTests.Curves)) });

        public void Dispose() => Directory.Delete(m_dir, true);

        private string Write(string xml)
        {
            string path = Path.Combine(m_dir, Guid.NewGuid() + ".xml");
            File.WriteAllText(path, xml);
            return path;
        }

        private static string OutputEq(string xover, string biquads) =>
            "<OutputEq><Gain>-3</Gain><Delay>2.5</Delay><PolarityInversion>true</PolarityInversion>"
            + $"<XOver>{xover}</XOver><Biquads>{biquads}</Biquads></OutputEq>";

        private static string XOver(string band, double frequency) =>
            $"<XOverFilter><PassBand>{band}</PassBand><Type>LinkwitzRiley</Type><Frequency>{frequency}</Frequency><Slope>24</Slope><Enable>true</Enable></XOverFilter>";

        private static string Biquad(string type, double frequency, double gain, double q) =>
            $"<BiquadFilter><Type>{type}</Type><Frequency>{frequency}</Frequency><Gain>{gain}</Gain><Q>{q}</Q><Enable>true</Enable></BiquadFilter>";

        private static double Db(Filter filter, double frequency)
        {
            ((IEditableFilter)filter).GetCoefficients().GetOutputSamples(frequency, out var magnitude, out _);
            return magnitude;
        }

        // A reset from the ClassD alignment gives the frequency the default of the default
        // alignment's range, not that of the ClassD one.
        [Fact]
        public void CrossoverResetTakesTheFrequencyDefaultOfTheDefaultAlignment()
        {
            var eq = new OutEq(new Host());
            eq.Initialize();
            var lowPass = (CrossoverFilter)eq[1];
            lowPass.Alignment.EditableState = CrossoverFilterAlignment.ClassD;

            lowPass.Reset();

            Assert.Equal((CrossoverFilterAlignment.Butterworth, 1000d), (lowPass.Alignment.EditableState, lowPass.Frequency.EditableState));
        }

        // The equalizer job: an XML equalizer file sets the biquads, the crossover of its pass band,
        // gain, delay and polarity, and the equalizer's filters answer with the file's response.
        [Fact]
        public void ImportedFileGivesTheEqualizerItsResponse()
        {
            var eq = new OutEq(new Host());
            eq.Initialize();
            string file = Write(OutputEq(XOver("High", 100), Biquad("Parametric", 1000, 6, 1.4) + Biquad("LowShelfFilter", 200, -4, 0.8)));

            Assert.True(eq.ImportFile(file, out bool valid, out _));

            Assert.True(valid);
            Assert.Equal((-3d, 0.0025, true), (eq.Gain.EditableState, eq.Delay.EditableState, eq.Polarity.EditableState));
            Assert.Equal(6d, Db(eq[2], 1000), 1);
            var shelf = (ParametricFilter)eq[3];
            Assert.Equal((ParametricFilterType.LowShelving, 0.8), (shelf.Type.EditableState, shelf.Slope.EditableState)); // Q is the shelf's slope too
            var highPass = (CrossoverFilter)eq[4];
            Assert.Equal((CrossoverFilterAlignment.LinkwitzRiley, 100d), (highPass.Alignment.EditableState, highPass.Frequency.EditableState));
            Assert.Equal(-6.02, Db(highPass, 100), 1);
            Assert.Equal(0d, Db(eq[1], 100), 1); // the low crossover slot is left as it was
        }

        // Files past the equalizer's slots are refused before anything changes; a file of another
        // kind is reported as no equalizer file, so the caller may try its other importers.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void FileBeyondTheSlotsIsRefusedUntouched(bool tooManyBiquads)
        {
            var eq = new OutEq(new Host());
            eq.Initialize();
            string biquad = Biquad("Notch", 500, 0, 2);
            string file = tooManyBiquads ? Write(OutputEq("", biquad + biquad + biquad)) : Write(OutputEq(XOver("Low", 80) + XOver("Low", 90), biquad));

            Assert.False(eq.ImportFile(file, out bool valid, out _));
            Assert.True(valid);
            Assert.Equal((0d, ParametricFilterType.Peaking), (eq.Gain.EditableState, ((ParametricFilter)eq[2]).Type.EditableState));

            Assert.False(eq.ImportFile(Write("<AdvancedEqLayer />"), out valid, out _));
            Assert.False(valid);
        }

        // The dynamic layer follows a status: filters the registry does not name are dropped, the
        // "filters.N" it names are created.
        [Fact]
        public void LayerStatusDropsAndCreatesFilters()
        {
            var eq = new ShelfEq(new Host());
            eq.Initialize();
            var kept = eq.Layer.Add(DualRaisedCosineShelfType.HighShelfFilter);
            var dropped = eq.Layer.Add(DualRaisedCosineShelfType.HighShelfFilter);
            var status = new BaseStatus();
            status.Registry[kept.Id] = kept.GetStatus();
            status.Registry["filters.5"] = new BaseStatus();

            eq.Layer.SetStatus(status);

            Assert.Equal(new[] { kept.Id, "filters.5" }, eq.Layer.Filters.Cast<Filter>().Select(f => f.Id).OrderBy(id => id));
            Assert.DoesNotContain(dropped, eq.Layer.Filters);
        }

        // Copying one speaker equalizer onto another, gain and delay included, copies the filters
        // when neither equalizer has a gain or delay of its own.
        [Fact]
        public void SyncWithoutGainOrDelayCopiesTheFilters()
        {
            var source = new ShelfEq(new Host());
            source.Initialize();
            source.Layer.Add(DualRaisedCosineShelfType.HighShelfFilter);
            var target = new ShelfEq(new Host());
            target.Initialize();

            target.Sync(source, false);

            Assert.Single(target.Layer.Filters);
        }

        // The layer's XML import rebuilds it: each filter of the file is added with its type and
        // values; a cut shelf keeps its own gain and turns the file's cut frequency into its shelf
        // frequency (6 dB cut, slope 2: one octave up).
        [Fact]
        public void LayerImportRebuildsTheFilters()
        {
            var eq = new ShelfEq(new Host());
            eq.Initialize();
            eq.Layer.Add(DualRaisedCosineShelfType.HighShelfFilter);
            string file = Write("<AdvancedEqLayer><Filters>"
                + "<DualRaisedCosineFilter><Type>LP12</Type><Frequency>5000</Frequency><FrequencyB>1000</FrequencyB><Slope>1.5</Slope><SlopeB>2</SlopeB><Gain>-12</Gain><Enable>true</Enable></DualRaisedCosineFilter>"
                + "<DualRaisedCosineFilter><Type>Shelf12</Type><Frequency>200</Frequency><FrequencyB>1000</FrequencyB><Slope>2</Slope><SlopeB>2</SlopeB><Gain>9</Gain><Enable>false</Enable></DualRaisedCosineFilter>"
                + "</Filters></AdvancedEqLayer>");

            Assert.True(eq.Layer.CustomImport(file, out bool valid, out _));

            var filters = eq.Layer.Filters.Cast<DualRaisedCosineShelfFilter>().ToList();
            Assert.Equal(2, filters.Count);
            Assert.Equal((DualRaisedCosineShelfType.LP12, 5000d, -12d, 1.5), (filters[0].Type.EditableState, filters[0].FrequencyA.EditableState, filters[0].GainA.EditableState, filters[0].SlopeA.EditableState));
            Assert.Equal((DualRaisedCosineShelfType.Shelf12, 400d, -6d, false), (filters[1].Type.EditableState, filters[1].FrequencyA.EditableState, filters[1].GainA.EditableState, filters[1].Enable.EditableState));
            Assert.Equal(-12d, Db(filters[0], 20000), 1);
        }
    }
}
