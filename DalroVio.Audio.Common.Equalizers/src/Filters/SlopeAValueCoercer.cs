/*
 * Coerces slope A of a dual raised-cosine shelf filter. In the DRCS_RBBB type it lowers the value
 * so the point value/2 octaves above FrequencyA stays at or below the point SlopeB/2 octaves below
 * FrequencyB. Every path that returns ends with the base slope coercion.
 */
using static DalroVio.Audio.Common.Equalizers.Filters.Helpers.DualRaisedCosineShelf;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Extensions;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using System;

namespace DalroVio.Audio.Common.Equalizers.Filters;

public class SlopeAValueCoercer : DefaultSlopeCoercer
{
    static SlopeAValueCoercer m_Default;
    public static SlopeAValueCoercer Default => m_Default ??= new SlopeAValueCoercer();

    public override double Coerce(double value, object parameter)
    {
        // A null parameter gets only the base coercion, before any filter lookup.
        if (parameter == null) return base.Coerce(value, parameter);
        DualRaisedCosineShelfFilter filter = null;
        // The filter is found from the parameter itself, from a read-only filter's reference, or
        // from a component's container, which may itself be direct or read-only; any other type
        // leaves it null.
        if (parameter is DualRaisedCosineShelfFilter)
        {
            filter = (DualRaisedCosineShelfFilter)parameter;
        }
        else if (parameter is IReadOnlyFilter)
        {
            var referenceFilter = ((IReadOnlyFilter)parameter).ReferenceFilter;
            filter = referenceFilter as DualRaisedCosineShelfFilter;
        }
        else if (parameter is IComponent)
        {
            var container = ((IComponent)parameter).Container;
            if (container is DualRaisedCosineShelfFilter)
                filter = (DualRaisedCosineShelfFilter)container;
            else if (container is IReadOnlyFilter)
            {
                var referenceFilter = ((IReadOnlyFilter)container).ReferenceFilter;
                filter = referenceFilter as DualRaisedCosineShelfFilter;
            }
        }
        
        // Any parameter that resolves to no such filter throws here, including read-only wrappers
        // of other filter kinds.
        if (filter == null) throw new ArgumentException("Value is not supported", nameof(parameter));
        
        if (filter.Type.EditableState == DualRaisedCosineShelfType.DRCS_RBBB)
        {
            // If the root entity reports multi-component calculations unsafe, the cross-band limit
            // is skipped.
            if (!filter.RootEntity.IsItSafeToDoCalculationsWithMultipleComponents())
            {
                return base.Coerce(value, parameter);
            }
            
            double log = Math.Log10(2);
            double flowA = filter.FrequencyA.EditableState * Math.Pow(10, value * log * 0.5); // 0.5 because slope is always relative to an octave.
            double fhighB = filter.FrequencyB.EditableState * Math.Pow(10, -filter.SlopeB.EditableState * log * 0.5);
            // Decreasing slopeA until flowA becomes equal to fhighB
            if (flowA > fhighB)
            {
                // For example, with FrequencyA 500, value 4, FrequencyB 2000 and SlopeB 2, flowA
                // is 2000 and fhighB is 1000. The value becomes 2·log10(1000/500)/log10(2) = 2,
                // which puts flowA at exactly 1000.
                value = 2 * Math.Log10(fhighB / filter.FrequencyA.EditableState) / log;
            }
        }
        return base.Coerce(value, parameter);
    }
}
