using System;
using System.Collections.Generic;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Generic;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.SourceEntity.Blocks
{
    /// <summary>
    /// The equalizer of a source: one layer of parametric filters (peaking or shelving) with its own gain, ahead of the
    /// source's gain.
    /// </summary>
    public class SourceEqualizer : Equalizer, ISourceEqualizer
    {
        #region Constants

        /// <summary>
        /// Filters of the source equalizer (the count is not given by the sources).
        /// </summary>
        public const int FILTER_NUM = 5;

        // The filters' details, and the enable and locking of the equalizer itself (a source is no device block that would
        // give them).
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
        {
            { StateDetailsEnum.Enable, new StateDetails<bool>(true) },
            { StateDetailsEnum.Locking, new EnumerableStateDetails<LockingType>(LockingType.Unlocked, new EnumerableValueCoercer<LockingType>(LockingType.Unlocked, LockingType.Locked)) },
            { IIRFilter.StateDetailsEnum.Gain, new NumericalChangeableStateDetails(0.0, Parametric.GainCoercer, UnitMeasure.Decibel) },
            { IIRFilter.StateDetailsEnum.Frequency, new NumericalChangeableStateDetails(1000.0, Parametric.FrequencyCoercer, DalroVio.Audio.Common.Filters.Common.FrequencyChanger, UnitMeasure.Hertz) },
            { IIRFilter.StateDetailsEnum.Q, new NumericalChangeableStateDetails(1.4, Parametric.QCoercer, UnitMeasure.None) },
            { IIRFilter.StateDetailsEnum.Slope, new NumericalChangeableStateDetails(0.5, Parametric.SlopeCoercer, UnitMeasure.DecibelPerOctave) },
            { IIRFilter.StateDetailsEnum.Type, new EnumerableStateDetails<ParametricFilterType>(ParametricFilterType.Peaking,
                new EnumerableValueCoercer<ParametricFilterType>(ParametricFilterType.Peaking, ParametricFilterType.LowShelving, ParametricFilterType.HighShelving)) }
        };

        #endregion

        #region Constructors

        /// <param name="source">The source that owns the equalizer.</param>
        /// <param name="gain">The equalizer's own gain.</param>
        public SourceEqualizer(SourceEntity source, IEditableComponent<double> gain)
            : base("Equalizer", source, gain, null, null, null)
        {
            Source = source;
        }

        #endregion

        #region Properties

        public ISourceEntity Source { get; }

        #endregion

        #region Overrides

        protected override string GetEqualizerName()
        {
            return "Source eq";
        }

        protected override void InnerInitialize()
        {
            base.InnerInitialize();
            // One layer, filled with the filters right after it is added.
            Add(new Layer("Layer ", "Layers.", 0, null, FILTER_NUM, this));
            for (int i = 0; i < FILTER_NUM; i++)
            {
                var filter = GenerateFilter("Filters." + i, (Layer)Layers[0]);
                ((Layer)Layers[0]).AddBlock(filter);
            }
        }

        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            return m_stateDetailsRegister.TryGetValue(objectId, out var details)
                ? details as IStateDetails<T>
                : base.GetStateDetailsInternal<T>(objectId);
        }

        public override Filter GenerateFilter(string filterId, Layer layer)
        {
            var filter = new ParametricFilter(filterId, null, layer);
            filter.Initialize();
            return filter;
        }

        /// <summary>
        /// A source equalizer is linked with no other equalizer.
        /// </summary>
        public override SimpleObservableCollection<EqualizerWrapper> GetOthersEq()
        {
            return new SimpleObservableCollection<EqualizerWrapper>();
        }

        #endregion
    }
}
