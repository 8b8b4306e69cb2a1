/*
 * Coerces slope B of a dual raised-cosine shelf filter. For the MesaFilter type, it keeps
 * FrequencyB scaled down by slope B from falling below FrequencyA scaled up by slope A. It then
 * applies the default slope coercion. The filter is resolved from the parameter, and an
 * unsupported parameter throws.
 */
using System;
using DalroVio.Audio.Common.Filters;
using DalroVio.Audio.Common.Filters.DualRaisedCosineShelf;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Common.Equalizers.Filters
{
    public class SlopeBValueCoercer : DefaultSlopeCoercer
    {
        private static SlopeBValueCoercer m_Default;
        /// <summary>
        /// Lazily created shared instance.
        /// </summary>
        public static SlopeBValueCoercer Default { get { return m_Default ?? (m_Default = new SlopeBValueCoercer()); } }


        public override double Coerce(double value, object parameter)
        {
            if (parameter == null)
                return base.Coerce(value, null);

            // The filter is taken from the parameter itself, from a read-only filter's
            // ReferenceFilter, or from a component's container resolved in the same two ways.
            // Anything else throws ArgumentException.
            DualRaisedCosineShelfFilter filter = null;
            if (parameter is DualRaisedCosineShelfFilter)
                filter = (DualRaisedCosineShelfFilter)parameter;
            else if (parameter is IReadOnlyFilter)
                filter = ((IReadOnlyFilter)parameter).ReferenceFilter as DualRaisedCosineShelfFilter;
            else if (parameter is DalroVio.Entities.Components.IComponent)
            {
                var container = ((DalroVio.Entities.Components.IComponent)parameter).Container;
                if (container is DualRaisedCosineShelfFilter)
                    filter = (DualRaisedCosineShelfFilter)container;
                else if (container is IReadOnlyFilter)
                    filter = ((IReadOnlyFilter)container).ReferenceFilter as DualRaisedCosineShelfFilter;
            }

            if (filter == null)
                throw new ArgumentException("Value is not supported", "parameter");

            if (filter.Type.EditableState == DualRaisedCosineShelfType.MesaFilter)
            {
                RemoteableEntity root = filter.RootEntity as RemoteableEntity;
                // While the root entity is initializing, the cross-check is skipped and only base
                // coercion applies.
                if (root != null && root.IsInitializing)
                    return base.Coerce(value, parameter);

                var log10_2 = Math.Log10(2);
                // a = FrequencyA·2^(SlopeA/2) and b = FrequencyB·2^(−value/2), since 10^(x·log10
                // 2·0.5) equals 2^(x/2).
                var a = (filter.FrequencyA.EditableState) * Math.Pow(10, (filter.SlopeA.EditableState * log10_2) * 0.5);
                var b = (filter.FrequencyB.EditableState) * Math.Pow(10, -value * log10_2 * 0.5);

                // If a > b, slope B is lowered so that b equals a. Example: FrequencyA 1000 and
                // SlopeA 2 give a = 2000; FrequencyB 3000 and value 4 give b = 750. The new value
                // is 2·log2(3000/2000) ≈ 1.17, so b becomes 2000.
                if (a > b)
                    value = 2 * Math.Log10(filter.FrequencyB.EditableState / a) / log10_2;
            }

            return base.Coerce(value, parameter);
        }
    }
}
