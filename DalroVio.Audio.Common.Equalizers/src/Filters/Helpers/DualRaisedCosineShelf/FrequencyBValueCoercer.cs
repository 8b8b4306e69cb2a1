/*
 * Coerces a proposed FrequencyB for a dual raised cosine shelf filter. The owning filter is found
 * from the parameter: the filter itself, a read-only filter's ReferenceFilter, or a component's
 * container. For the Optimized type only, the value is raised so the B point derived from it is
 * not below the A point derived from FrequencyA and SlopeA. DefaultFrequencyCoercer.Coerce applies
 * last.
 */
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Extensions;
using DalroVio.Audio.Common.Filters.Enums;
using System;

namespace DalroVio.Audio.Common.Equalizers.Filters.Helpers
{
    public static partial class DualRaisedCosineShelf
    {
    /// <summary>
    /// Define the FrequencyBValueCoercer. It returns the coerced value (i.e FrequencyB) of this DualRaisedCosineShelfFilter
    /// </summary>
    public class FrequencyBValueCoercer : DefaultFrequencyCoercer
    {
        #region ComponentValueCoercer implementation
        /// <summary>
        /// Cached instance behind Default, created on first read.
        /// </summary>
        private static FrequencyBValueCoercer m_Default;
      
        /// <summary>
        /// Gets the Default FrequencyBValueCoercer.
        /// </summary>
        public static FrequencyBValueCoercer Default
        {
            get
            {
                if (m_Default == null)
                {
                    m_Default = new FrequencyBValueCoercer();
                }
                return m_Default;
            }
        }

        /// <summary>
        /// Returns the coerced FrequencyB of this DualRaisedCosineShelfFilter.
        /// </summary>
        /// <param name="value">The DualRaisedCosineShelfFilter's FrequencyB to be coerced.</param>
        /// <param name="parameter">The DualRaisedCosineShelfFilter to be coerced.</param>
        /// <returns>The value as a Double.</returns>
        /// <exception cref="ArgumentException">The specified value is not supported within the specified parameter.</exception>
        public override double Coerce(double value, object parameter)
        {
            // With no parameter there is no filter to compare against, so only the base rule
            // applies.
            if (parameter == null)
                return base.Coerce(value, null);

            DualRaisedCosineShelfFilter filter = null;
            // A read-only filter, or a component in one, yields a filter only when its
            // ReferenceFilter is a DualRaisedCosineShelfFilter.
            if (parameter is DualRaisedCosineShelfFilter)
                filter = (DualRaisedCosineShelfFilter)parameter;
            else if (parameter is IReadOnlyFilter)
                filter = ((IReadOnlyFilter)parameter).ReferenceFilter as DualRaisedCosineShelfFilter;
            else if (parameter is IComponent)
            {
                var container = ((IComponent)parameter).Container;
                if (container is DualRaisedCosineShelfFilter)
                    filter = (DualRaisedCosineShelfFilter)container;
                else if (container is IReadOnlyFilter)
                    filter = ((IReadOnlyFilter)container).ReferenceFilter as DualRaisedCosineShelfFilter;
            }

            if (filter == null)
                throw new ArgumentException("Value is not supported", "parameter");

            if (filter.Type.EditableState == DualRaisedCosineShelfType.Optimized)
            {
                // If the root entity reports cross-component calculations as unsafe, only the base
                // coercion runs.
                if (!filter.RootEntity.IsItSafeToDoCalculationsWithMultipleComponents())
                    return base.Coerce(value, parameter);

                // Compute log10
                double log10 = Math.Log10(2d);

                // 10^(s·log10 2·0.5) equals 2^(s/2), so a slope of 2 doubles FrequencyA here and
                // halves the value below.
                double fa_20db = filter.FrequencyA.EditableState * Math.Pow(10d, filter.SlopeA.EditableState * log10 * 0.5);

                double fb_20db = value * Math.Pow(10d, -filter.SlopeB.EditableState * log10 * 0.5);

                // Example: FrequencyA 1000 and SlopeA 2 give 2000, while value 3000 and SlopeB 2
                // give 1500; value becomes 2000·2 = 4000, making both points equal.
                if (fa_20db > fb_20db)
                    value = fa_20db * Math.Pow(10d, filter.SlopeB.EditableState * log10 * 0.5);
            }

            // Applied after the raise, so the base rule can still change the raised value.
            return base.Coerce(value, parameter);
        }

        #endregion
    }
}
}
