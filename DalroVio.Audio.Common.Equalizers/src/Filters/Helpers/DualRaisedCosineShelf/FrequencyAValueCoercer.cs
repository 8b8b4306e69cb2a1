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
    /// Define the FrequencyAValueCoercer. It returns the coerced value (i.e FrequencyA) of this DualRaisedCosineShelfFilter
    /// </summary>
    public class FrequencyAValueCoercer : DefaultFrequencyCoercer
    {
        #region ComponentValueCoercer implementation
        private static FrequencyAValueCoercer m_Default;

        /// <summary>
        /// Gets the Default FrequencyAValueCoercer.
        /// </summary>
        public static FrequencyAValueCoercer Default
        {
            // Lazy creation is not locked; two threads may each build an instance, which is
            // harmless as the coercer holds no state.
            get { return m_Default ?? (m_Default = new FrequencyAValueCoercer()); }
        }

        /// <summary>
        /// Returns the coerced FrequencyA of this DualRaisedCosineShelfFilter.
        /// </summary>
        /// <param name="value">The DualRaisedCosineShelfFilter's FrequencyA to be coerced.</param>
        /// <param name="parameter">The DualRaisedCosineShelfFilter to be coerced.</param>
        /// <returns>The value as a Double.</returns>
        /// <exception cref="ArgumentException">The specified value is not supported within the specified parameter.</exception>
        public override double Coerce(double value, object parameter)
        {
            // Without a filter context only the default frequency rules apply.
            if (parameter == null)
                return base.Coerce(value, null);

            DualRaisedCosineShelfFilter filter = null;
            // The filter is resolved from the filter itself, a read-only view over it, or a
            // component whose container is one of those; anything else ends in the exception
            // below.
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
                // While the root entity says multi-component maths is unsafe, only the default
                // rules apply and FrequencyA may overlap FrequencyB.
                if (!filter.RootEntity.IsItSafeToDoCalculationsWithMultipleComponents())
                    return base.Coerce(value, parameter);

                // Compute log10
                double log10 = Math.Log10(2d);

                // Upper edge of band A: FrequencyA shifted up by half its slope in octaves. With
                // slope 2 that is value * 2, so 1000 gives 2000.
                double fa_20db = value * Math.Pow(10d, filter.SlopeA.EditableState * log10 * 0.5);

                // Lower edge of band B: FrequencyB shifted down by half its slope. With FrequencyB
                // 4000 and slope 2 that is 2000.
                double fb_20db = filter.FrequencyB.EditableState * Math.Pow(10d, -filter.SlopeB.EditableState * log10 * 0.5);

                // If A's edge passes B's, A is pulled back so the edges meet. With B's edge at
                // 2000 and A slope 2, FrequencyA becomes 1000.
                if (fa_20db > fb_20db)
                    value = fb_20db * Math.Pow(10d, -filter.SlopeA.EditableState * log10 * 0.5);
            }

            // The default coercion always runs last, so its limits can still move the value after
            // the overlap adjustment.
            return base.Coerce(value, parameter);
        }

        #endregion
    }
}
}
