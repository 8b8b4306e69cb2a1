/*
 * Models one channel's equalizer as a single layer of eighteen filters built at construction:
 * position 0 is a high-pass crossover, position 17 a low-pass crossover, and positions 1 to 16 are
 * parametric bands. GenerateFilter takes each filter's kind and protocol slot from the number at
 * the end of its id. HandleEqualizerOperatgion uses the same position mapping to copy a device
 * parameter dump into those filters. The phase curve is shifted by the channel's delay and
 * polarity when those contributions are applied.
 */
using System;
using System.Collections.Generic;
using IPALProtocol.Commands;
using IPALProtocol.Operations;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using IPALParameters = IPALCommon.ProtocolData.IPALParameters;

namespace DalroVio.Audio.Models.Ipal.IPAL.Equalizer
{
    public class IPALEqualizer : Common.Equalizers.Equalizer
    {
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>();

        /// <summary>
        /// Builds the phase function on each read from the applied contributions and whether Delay
        /// and Polarity exist. Delay adds -360·Delay/1000·frequency degrees, and reversed polarity
        /// adds 180, so with only polarity applied and reversed a phase of 30 becomes 210. When
        /// neither contribution is usable, phase passes through unchanged.
        /// </summary>
        public override Func<double, double, double> PhaseModifierFunction
            => IsPhaseReverseContributeApplied && IsDelayContributeApplied && Delay != null && Polarity != null ?
                (frequency, phase) => -360 * Delay.EditableState / 1000 * frequency + phase + (Polarity.EditableState ? 180 : 0) :
                IsPhaseReverseContributeApplied && Polarity != null ? (frequency, phase) => phase + (Polarity.EditableState ? 180 : 0) :
                IsDelayContributeApplied && Delay != null ? (frequency, phase) => -360 * Delay.EditableState / 1000 * frequency + phase :
                (frequency, phase) => phase;

        /// <summary>
        /// The register is static and shared by every instance. A registered entry wins over the
        /// base lookup, and the as cast yields null, with no fallback to the base, if that entry is
        /// not for type T.
        /// </summary>
        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            IStateDetails<T> result;

            if (m_stateDetailsRegister.ContainsKey(objectId))
            {
                result = m_stateDetailsRegister[objectId] as IStateDetails<T>;
            }
            else 
            {
                result = base.GetStateDetailsInternal<T>(objectId);
            }

            return result;
        }

        /// <summary>
        /// The channel's gain, delay and phase reversal become the base components.
        /// InitializeFilters runs after Add because it reads Layers[0].
        /// </summary>
        public IPALEqualizer(IPALChannel channel)
            : base("Equalizer", 
                channel, 
                channel.InternalGain, 
                channel.Delay, 
                null,
                channel.PhaseReversed)
        {
            Add(new Layer("Layer ", 
                "Layers.", 
                0, 
                null,
                18, 
                this));
            
            InitializeFilters();
        }

        private void InitializeFilters()
        {
            for (int i = 0; i < 18; i++)
            {
                var filter = GenerateFilter("Filters." + i, Layers[0] as Layer);

                (Layers[0] as Layer).AddBlock(filter);
            }
        }

        public override Filter GenerateFilter(string filterId, Layer layer)
        {
            Filter result;
            // Parses the text after the last dot, so "Filters.5" gives 5. With no dot, LastIndexOf
            // returns -1 and the whole id is parsed, and a non-numeric suffix makes
            // Convert.ToInt32 throw.
            var filterIndex = Convert.ToInt32(filterId.Substring(filterId.LastIndexOf('.') + 1));
            
            // Position 0 maps to crossover slot 1 as high-pass and position 17 to slot 0 as
            // low-pass. Positions 1 to 16 shift down by one, so position 5 drives parametric slot
            // 4.
            switch (filterIndex)
            {
                case 0:
                    result = new IPALCrossoverFilter(filterId, layer, 1, CrossoverFilter.StateDetailsEnum.HIGH_PASS);
                    break;
                case 17:
                    result = new IPALCrossoverFilter(filterId, layer, 0, CrossoverFilter.StateDetailsEnum.LOW_PASS);
                    break;
                default:
                    result = new IPALParametricFilter(filterId, layer, filterIndex - 1);
                    break;
            }

            result.Initialize();
            return result;
        }

        public override SimpleObservableCollection<EqualizerWrapper> GetOthersEq() => new SimpleObservableCollection<EqualizerWrapper>();
        
        /// <summary>
        /// Walks the first layer with the same mapping as GenerateFilter; continue and break both
        /// move on to the next filter. Items that are not Filter are skipped, and true is returned
        /// once the loop finishes.
        /// </summary>
        public bool HandleEqualizerOperatgion(DSPAllParametersEqualizerOperation operation)
        {
            var parameters = operation.Data;

            foreach (IFilter filterItem in Layers[0].Filters)
            {
                if (filterItem is not Filter filter)
                {
                    continue;
                }

                switch (filter.Index)
                {
                    case 0:
                        handleUpdateCrossoverFilter(filterItem as CrossoverFilter, parameters.CrossOverFilters[1] );
                        continue;
                    case 17:
                        handleUpdateCrossoverFilter(filterItem as CrossoverFilter, parameters.CrossOverFilters[0] );
                        continue;
                    default:
                        // Position 5 reads ParametricFilters[4]. If the as cast fails, the helper
                        // receives null and does nothing.
                        handleUpdateParametricFilter(filterItem as IIRFilter, parameters.ParametricFilters[filter.Index - 1]);
                        break;
                }
            }

            return true;
        }

        private static void handleUpdateCrossoverFilter(CrossoverFilter filter, IPALCommon.ProtocolData.CrossOverFilter data)
        {
            if (filter == null)
            {
                return;
            }
            
            // Alignment is converted to the local type, and the enable flag is true only for
            // ENABLE. Frequency and slope are passed as given.
            filter.Alignment.UpdateRemoteState(IPALCrossoverFilter.CrossOverTypeConverter(data.Align));
            filter.Enable.UpdateRemoteState(data.Enabled == IPALParameters.EnableDisableType.ENABLE);
            filter.Frequency.UpdateRemoteState(data.Frequency);
            filter.Slope.UpdateRemoteState(data.Slope);
        }

        private static void handleUpdateParametricFilter(IIRFilter filter, IPALCommon.ProtocolData.ParametricFilter data)
        {
            if (filter == null)
            {
                return;
            }
            
            // Each field is passed unchanged except the enable flag, which is true only for
            // ENABLE, and the type, which IPALParametricFilter.ParametricTypeConverter converts.
            filter.Enable.UpdateRemoteState(data.Enabled == IPALParameters.EnableDisableType.ENABLE);
            filter.Frequency.UpdateRemoteState(data.FrequencyOrA1);
            filter.Gain.UpdateRemoteState(data.GainOrB0);
            filter.Q.UpdateRemoteState(data.QOrA2);
            filter.Slope.UpdateRemoteState(data.SlopeOrB1);
            filter.Type.UpdateRemoteState(IPALParametricFilter.ParametricTypeConverter(data.Type));
        }
    }
}
