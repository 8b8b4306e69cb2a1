using System;
using static DalroVio.Audio.Common.Equalizers.Filters.Helpers.DualRaisedCosineShelf;
using DalroVio.Entities.Components.Base;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Entities.Components;
using DalroVio.Entities;
using DalroVio.Audio.Common.Extensions;
using DalroVio.Audio.Common.Filters.Enums;

namespace DalroVio.Audio.Common.Equalizers.Filters
{
    /// <summary>
    /// Value coercion for <see cref="DualRaisedCosineShelfFilter.SlopeB"/>
    /// </summary>
    public class SlopeBValueCoercer : DefaultSlopeCoercer
    {
        #region Variables/Properties
        /// <summary>
        /// Created on first read of Default and never replaced afterwards; the lazy check has no
        /// lock, so two threads reading it at once may each build an instance.
        /// </summary>
        private static SlopeBValueCoercer m_Default;
        /// <summary>
        /// The default instance of <see cref="SlopeBValueCoercer"/>.
        /// </summary>
        public static SlopeBValueCoercer Default
        {
            get { return m_Default ?? (m_Default = new SlopeBValueCoercer()); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Coerces the given new raw <paramref name="value"/> to
        /// an edit-valid value. If that's not required
        /// according to the given <paramref name="parameter"/>,
        /// then the value is returned without changes.
        /// </summary>
        /// <param name="value">The new raw value.</param>
        /// <param name="parameter">
        /// An object instance that could influence
        /// the coercion process.
        /// </param>
        /// <returns></returns>
        public override double Coerce(double value, object parameter)
        {
            // With no parameter there is no filter to compare against, so only the base slope
            // rules apply.
            if (parameter == null)
                return base.Coerce(value, null);

            DualRaisedCosineShelfFilter filter = null;

            // The parameter may be the filter itself, a read-only view of it, or a component whose
            // container is one of those two; anything else is rejected below.
            if (parameter is DualRaisedCosineShelfFilter)
                filter = (DualRaisedCosineShelfFilter)parameter;
            else if (parameter is IReadOnlyFilter)
                filter = ((IReadOnlyFilter)parameter).ReferenceFilter as DualRaisedCosineShelfFilter;
            else if (parameter is IComponent)
            {
                IComponentContainer cnt = ((IComponent)parameter).Container;
                if (cnt is DualRaisedCosineShelfFilter)
                    filter = (DualRaisedCosineShelfFilter)cnt;
                else if (cnt is IReadOnlyFilter)
                    filter = (cnt as IReadOnlyFilter).ReferenceFilter as DualRaisedCosineShelfFilter;
            }

            if (filter == null)
                throw new ArgumentException("Value is not supported", nameof(parameter));

            // The two slopes can only collide in the Band type, so every other type keeps the raw
            // value.
            if (filter.Type.EditableState == DualRaisedCosineShelfType.Band)
            {
                // While the root entity reports that cross-component calculations are not safe,
                // the other slope and frequencies are not read and only the base rules apply.
                if (!filter.RootEntity.IsItSafeToDoCalculationsWithMultipleComponents())
                {
                    return base.Coerce(value, parameter);
                }

                // Each slope is an octave width: a slope of s moves a frequency by a factor of
                // 2^(s/2). For example, FrequencyA 1000 with SlopeA 2 reaches 2000.
                double log10_2 = Math.Log10(2);
                double SlopeA = Math.Pow(10, filter.SlopeA.EditableState * log10_2 / 2);
                double res1 = filter.FrequencyA.EditableState * SlopeA;
                double res2 = filter.FrequencyB.EditableState * Math.Pow(10, -value * log10_2 / 2);

                // The upper edge of slope A must not pass the lower edge of slope B. Otherwise
                // value is set so both edges meet: FrequencyB 4000 and res1 2000 give 2*log2(2) =
                // 2.
                if (res1 > res2)
                    value =
                        2 * Math.Log10(filter.FrequencyB.EditableState / res1) /
                        log10_2;
            }

            return base.Coerce(value, parameter);
        }
        #endregion
    }
}
