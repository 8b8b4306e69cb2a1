/*
 * Exposes the IIRFilter components through explicit IEqualizerFilter and IParametricFilter
 * implementations and adds no behaviour of its own.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common.Filters;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Equalizers.Filters
{
    public class ParametricFilter : IIRFilter, IParametricFilter
    {
        /// <summary>
        /// Id reads the block's Index, and its setter discards the value. The same holds for
        /// IsAvailable, which always reads true.
        /// </summary>
        int IEqualizerFilter.Id { get { return Index; } set { } }

        IRemoteableComponent<bool> IEqualizerFilter.Enable { get { return Enable; } }
        IRemoteableComponent<double> IEqualizerFilter.Frequency { get { return Frequency; } }
        IRemoteableComponent<double> IEqualizerFilter.Slope { get { return Slope; } }
        bool IEqualizerFilter.IsAvailable { get { return true; } set { } }

        IRemoteableComponent<double> IParametricFilter.Gain { get { return Gain; } }
        IRemoteableComponent<double> IParametricFilter.Q { get { return Q; } }
        IRemoteableComponent<Common.Filters.Enums.ParametricFilterType> IParametricFilter.Type { get { return Type; } }


        public ParametricFilter(string blockId, IEnumerable<DalroVio.Entities.Components.IComponent> components, IComponentContainer parent)
            : base (blockId, components, parent)
        { }
    }
}
