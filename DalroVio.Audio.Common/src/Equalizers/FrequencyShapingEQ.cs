/*
 * An equalizer block built from two parametric filters on a single layer, with a shared static
 * table giving the default, coercer and unit for each filter parameter. Initialization runs the
 * base setup, adds one layer, then generates, initializes and attaches each filter to that layer.
 * State-detail lookups check the static table first and otherwise defer to the base class.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common.Enums;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Filters;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Processors;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Interfaces;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Generic;
using DalroVio.Globalization;
using DalroVio.Presentation.ViewModel;

namespace DalroVio.Audio.Common.Equalizers
{
    public class FrequencyShapingEQ : Equalizer
    {
        // ReSharper disable InconsistentNaming
        private const int FILTER_NUM = 2;

        /// <summary>
        /// Shared by every instance and keyed by IIRFilter.StateDetailsEnum values: gain defaults
        /// to 0 dB, frequency to 1000 Hz (with an extra changer), Q to 1.4 and slope to 0.5 dB per
        /// octave, while the filter type is coerced to PEQ, low shelving or high shelving.
        /// </summary>
        private static readonly Dictionary<System.Enum, IStateDetails> m_StateDetailsRegister =
            new Dictionary<System.Enum, IStateDetails>
            {
                {
                    IIRFilter.StateDetailsEnum.Gain,
                    new NumericalChangeableStateDetails(0.0,
                                                        Parametric.GainCoercer,
                                                        UnitMeasure.Decibel)
                },
                {
                    IIRFilter.StateDetailsEnum.Frequency,
                    new NumericalChangeableStateDetails(1000.0,
                                                        Parametric.FrequencyCoercer,
                                                        DalroVio.Audio.Common.Filters.Common.FrequencyChanger,
                                                        UnitMeasure.Hertz)
                },
                {
                    IIRFilter.StateDetailsEnum.Q,
                    new NumericalChangeableStateDetails(1.4,
                                                        Parametric.QCoercer,
                                                        UnitMeasure.None)
                },
                {
                    IIRFilter.StateDetailsEnum.Flags,
                    new DiscreteStateDetails(0,
                                             0,
                                             1)
                },
                {
                    IIRFilter.StateDetailsEnum.Slope,
                    new NumericalChangeableStateDetails(0.5,
                                                        Parametric.SlopeCoercer,
                                                        UnitMeasure.DecibelPerOctave)
                },
                {
                    IIRFilter.StateDetailsEnum.Type,
                    new EnumerableStateDetails<ParametricFilterType>((ParametricFilterType)0,
                                                                     new EnumerableValueCoercer<ParametricFilterType>(ParametricFilterType.PEQ,
                                                                                                                      ParametricFilterType.LowShelving,
                                                                                                                      ParametricFilterType.HighShelving))
                }
            };
        // ReSharper restore InconsistentNaming

        public FrequencyShapingEQ(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
            : base(blockId, components, parent)
        {
        }


        /// <summary>
        /// Starts from an empty component list; the layer and filters are added later by
        /// InnerInitialize.
        /// </summary>
        public FrequencyShapingEQ(string blockId, IComponentContainer parent)
            : base(blockId, new List<IComponent>(), parent)
        {
        }
        #region Overrides of AudioBlock

        protected override string GetEqualizerName()
        {
            // Fixed name, the same for every instance.
            return "Freq shape eq";
        }

        #region Overrides of AudioBlock

        protected override void InnerInitialize()
        {
            // Base initialization runs first, before this override adds its layer and filters.
            base.InnerInitialize();
            // This becomes Layers[0], which the loop below casts to Layer and fills.
            Add(new Layer("Layer ", "Layers.", 0, null, 2, this));
            for (var i = 0; i < FILTER_NUM; ++i)
            {
                // The filter receives the layer as its parent here and is also registered on it by
                // AddBlock.
                var filter = GenerateFilter("Filters." + i, (Layer)Layers[0]);
                ((Layer)Layers[0]).AddBlock(filter);
            }
        }

        #endregion

        protected override StateDetails<T> GetStateDetailsInternal<T>(System.Enum objectId)
        {
            // A registered key returns its entry cast with "as", so a mismatched T yields null
            // instead of falling back to the base lookup.
            return m_StateDetailsRegister.ContainsKey(objectId)
                       ? m_StateDetailsRegister[objectId] as StateDetails<T>
                       : base.GetStateDetailsInternal<T>(objectId);
        }

        #endregion

        #region Overrides of Equalizer

        public override Filter GenerateFilter(string filterId, Layer layer)
        {
            // The filter starts with no components and is initialized before return, so
            // InnerInitialize adds ready filters.
            var filter = new ParametricFilter(filterId, null, layer);
            filter.Initialize();
            return filter;
        }

        public override SimpleObservableCollection<EqualizerWrapper> GetOthersEq()
        {
            // A new, empty collection is returned on each call, so this block reports no other
            // equalizers.
            return new SimpleObservableCollection<EqualizerWrapper>();
        }

        #endregion

    }
}
