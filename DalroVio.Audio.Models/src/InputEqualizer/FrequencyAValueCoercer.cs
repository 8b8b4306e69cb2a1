/*
 * Coerces a new FrequencyA value so that, in a dual shelf, the upper edge of section A does not
 * pass the lower edge of section B, and then applies the base frequency coercion. Each edge is the
 * section's frequency times 2 raised to plus or minus half its slope, because
 * 10^(slope·log10(2)·0.5) equals 2^(slope/2).
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Extensions;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Models.Equalizers;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using System;

namespace DalroVio.Audio.Models.InputEqualizer
{
    /// <summary>
    /// Represent a frequency A value coercer.
    /// </summary>
    public class FrequencyAValueCoercer : DualRaisedCosineShelf.DefaultFrequencyCoercer
    {
        #region Fields
        /// <summary>
        /// Holds the shared instance, which is created on first use of Default.
        /// </summary>
        private static FrequencyAValueCoercer? m_Default;
        #endregion

        #region Properties
        /// <summary>
        /// Represent a default frequency A value coercer.
        /// </summary>
        public static FrequencyAValueCoercer Default => m_Default ??= new FrequencyAValueCoercer();
        #endregion

        #region Coercer member
        /// <summary>[Override from <see cref="DefaultFrequencyCoercer"/>]</summary>
        public override double Coerce (double value, object? parameter)
        {
            // A null parameter skips the overlap check and goes straight to the base coercion.
            if (parameter !=null)
            {
                DualRaisedCosineShelfFilter? dualShelfFilter = null;
                // The filter is found as the parameter itself, as the container of a component, or
                // as the reference filter of a ReadOnlyFilter container. Anything else throws
                // ArgumentException.
                if (parameter is DualRaisedCosineShelfFilter filter)
                {
                    dualShelfFilter = filter;
                }
                else
                {
                    if (parameter is IComponent component)
                    {
                        var container = component.Container;
                        if (container != null)
                        {
                            if (container is DualRaisedCosineShelfFilter filter1)
                            {
                                dualShelfFilter = filter1;
                            }
                            else
                            {
                                if (container is ReadOnlyFilter readOnlyFilter)
                                {
                                    dualShelfFilter = readOnlyFilter.ReferenceFilter as DualRaisedCosineShelfFilter;
                                }
                            }
                        }
                    }
                }

                if (dualShelfFilter == null)
                {
                    throw new ArgumentException("Value is not supported", nameof(parameter));
                }

                // The check applies only to the DualShelf type, and only when the parent entity's
                // IsItSafeToDoCalculationsWithMultipleComponents returns true.
                if (dualShelfFilter.Type.EditableState == DualRaisedCosineShelfType.DualShelf)
                {
                    if (dualShelfFilter.Parent<IEntity>(null).IsItSafeToDoCalculationsWithMultipleComponents())
                    {
                        var denormalizeFactor = Math.Log10(2d);
                        var frequencyHighOfFilterA = value *
                                                     Math.Pow(10,
                                                         dualShelfFilter.SlopeA.EditableState*denormalizeFactor*0.5);
                        var frequencyLowOfFilterB =
                            dualShelfFilter.FrequencyB.EditableState *
                            Math.Pow(10, -dualShelfFilter.SlopeB.EditableState*denormalizeFactor*0.5);

                        // Example: SlopeA 2, SlopeB 2 and FrequencyB 1000 give a B edge of 500. A
                        // value of 400 has an A edge of 800, so it becomes 500 × 0.5 = 250, which
                        // puts A's edge exactly on B's.
                        if (frequencyHighOfFilterA > frequencyLowOfFilterB)
                        {
                            value = frequencyLowOfFilterB *
                                    Math.Pow(10, -dualShelfFilter.SlopeA.EditableState*denormalizeFactor*0.5);
                        }
                    }
                }
            }

            // The base coercion always runs last, on either the adjusted or the unchanged value.
            return base.Coerce(value, parameter);
        }
        #endregion
    }
}
