/*
 * Coerces a new FrequencyB value so that, in a dual shelf, the lower edge of section B does not
 * fall below the upper edge of section A, and then applies the base frequency coercion. It mirrors
 * the FrequencyA coercer, scaling each frequency by 2 raised to plus or minus half its slope.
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
    /// Represent a frequency B value coercer.
    /// </summary>
    public class FrequencyBValueCoercer : DualRaisedCosineShelf.DefaultFrequencyCoercer
    {
        #region Fields
        /// <summary>
        /// Holds the shared instance, which is created on first use of Default.
        /// </summary>
        private static FrequencyBValueCoercer? m_Default;
        #endregion

        #region Properties
        /// <summary>
        /// Represent a default frequency B value coercer.
        /// </summary>
        public static FrequencyBValueCoercer Default => m_Default ??= new FrequencyBValueCoercer();
        #endregion
        
        #region Coercer members
        /// <summary>[Override from <see cref="DefaultFrequencyCoercer"/>]</summary>
        public override double Coerce(double value, object? parameter)
        {
            // A null parameter skips the overlap check and goes straight to the base coercion.
            if (parameter is not null)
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
                        var frequencyLowOfFilterA = dualShelfFilter.FrequencyA.EditableState *
                                                    Math.Pow(10, dualShelfFilter.SlopeA.EditableState * denormalizeFactor * 0.5);
                        var frequencyHighOfFilterB = value *
                                                     Math.Pow(10, -dualShelfFilter.SlopeB.EditableState * denormalizeFactor * 0.5);

                        // Example: FrequencyA 250 and SlopeA 2 give frequencyLowOfFilterA = 500.
                        // With SlopeB 2, a value of 800 scales to 400, which is below 500, so the
                        // value becomes 500 × 2 = 1000, whose scaled edge is exactly 500.
                        if (frequencyLowOfFilterA > frequencyHighOfFilterB)
                        {
                            value = frequencyLowOfFilterA *
                                    Math.Pow(10, dualShelfFilter.SlopeB.EditableState * denormalizeFactor * 0.5);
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
