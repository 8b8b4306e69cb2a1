/*
 * Coerces SlopeA and SlopeB of a dual raised-cosine shelf filter. Each coercer resolves the filter
 * from the parameter: the filter itself, or a component whose container is that filter or a
 * ReadOnlyFilter wrapping one. Any other non-null parameter throws ArgumentException, and a null
 * parameter goes straight to the base coercer. In LOW_HIGH_PASS mode, when the parent entity
 * allows multi-component calculations, the edges fa = FrequencyA·2^(SlopeA/2) and fb =
 * FrequencyB·2^(−SlopeB/2) must not cross. If fa exceeds fb, the slope being set is lowered until
 * they meet. The result is then passed to the base coercer.
 */
using System;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Extensions;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Entities;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.InputEqualizer;

public class SlopeAValueCoercer : DualRaisedCosineShelf.DefaultSlopeCoercer
{
    private static SlopeAValueCoercer m_Default;
    /// <summary>
    /// Lazily created shared instance.
    /// </summary>
    public static SlopeAValueCoercer Default => m_Default ?? (m_Default = new SlopeAValueCoercer());

    public override double Coerce(double value, object parameter)
    {
        if (parameter != null)
        {
            DualRaisedCosineShelfFilter drcsFilter = null;
            if (parameter is DualRaisedCosineShelfFilter)
            {
                drcsFilter = (DualRaisedCosineShelfFilter)parameter;
            }
            else if (parameter is IComponent component && component.Container is IComponentContainer componentContainer)
            {
                if (componentContainer is DualRaisedCosineShelfFilter dualRaisedCosine)
                {
                    drcsFilter = dualRaisedCosine;
                }
                else if (componentContainer is Equalizers.ReadOnlyFilter equalizerFilter &&
                         equalizerFilter.ReferenceFilter is DualRaisedCosineShelfFilter drcsReferenceFilter)
                {
                    drcsFilter = drcsReferenceFilter;
                }
            }

            if (drcsFilter == null)
            {
                throw new ArgumentException("Value is not supported", nameof(parameter));
            }

            // Other filter types skip the edge check and pass the value unchanged to the base
            // coercer.
            if (drcsFilter.Type.EditableState == DualRaisedCosineShelfType.LOW_HIGH_PASS)
            {
                var @this = drcsFilter.Parent<IEntity>();
                if (@this.IsItSafeToDoCalculationsWithMultipleComponents())
                {
                    var log2 = Math.Log10(2);

                    // Math.Pow(10, value·log10(2)·0.5) equals 2^(value/2). Example: FrequencyA
                    // 1000, FrequencyB 2000, SlopeB 0 gives fb 2000, and value 4 gives fa 4000.
                    var fa = drcsFilter.FrequencyA.EditableState * Math.Pow(10, value * log2 * 0.5);
                    var fb = drcsFilter.FrequencyB.EditableState * Math.Pow(10, -(drcsFilter.SlopeB.EditableState) * log2 * 0.5);

                    if (fa > fb)
                    {
                        // Solves FrequencyA·2^(value/2) = fb for value. In the example,
                        // 2·log10(2000/1000)/log10(2) = 2, which makes fa exactly 2000.
                        value = 2 * Math.Log10(fb / drcsFilter.FrequencyA.EditableState) / log2;
                    }
                }
            }
        }

        return base.Coerce(value, parameter);
    }
}
/// <summary>
/// Mirrors SlopeAValueCoercer, but the incoming value moves fb down, so a larger SlopeB is capped
/// instead.
/// </summary>
public class SlopeBValueCoercer : DualRaisedCosineShelf.DefaultSlopeCoercer
{
    private static SlopeBValueCoercer m_Default;
    public static SlopeBValueCoercer Default => m_Default ?? (m_Default = new SlopeBValueCoercer());

    public override double Coerce(double value, object parameter)
    {
        if (parameter != null)
        {
            DualRaisedCosineShelfFilter drcsFilter = null;
            if (parameter is DualRaisedCosineShelfFilter)
            {
                drcsFilter = (DualRaisedCosineShelfFilter)parameter;
            }
            else if (parameter is IComponent component && component.Container is IComponentContainer componentContainer)
            {
                if (componentContainer is DualRaisedCosineShelfFilter dualRaisedCosine)
                {
                    drcsFilter = dualRaisedCosine;
                }
                else if (componentContainer is Equalizers.ReadOnlyFilter equalizerFilter &&
                         equalizerFilter.ReferenceFilter is DualRaisedCosineShelfFilter drcsReferenceFilter)
                {
                    drcsFilter = drcsReferenceFilter;
                }
            }

            if (drcsFilter == null)
            {
                throw new ArgumentException("Value is not supported", nameof(parameter));
            }

            if (drcsFilter.Type.EditableState == DualRaisedCosineShelfType.LOW_HIGH_PASS)
            {
                var @this = drcsFilter.Parent<IEntity>();
                if (@this.IsItSafeToDoCalculationsWithMultipleComponents())
                {
                    var log2 = Math.Log10(2);

                    var fa = drcsFilter.FrequencyA.EditableState * Math.Pow(10, drcsFilter.SlopeA.EditableState * log2 * 0.5);
                    // Example: FrequencyA 1000 with SlopeA 2 gives fa 2000; FrequencyB 4000 with
                    // value 4 gives fb 1000, below fa.
                    var fb = drcsFilter.FrequencyB.EditableState * Math.Pow(10, -value * log2 * 0.5);

                    if (fa > fb)
                    {
                        // Solves FrequencyB·2^(−value/2) = fa for value. In the example,
                        // 2·log10(4000/2000)/log10(2) = 2, which makes fb exactly 2000.
                        value = 2 * Math.Log10(drcsFilter.FrequencyB.EditableState / fa) / log2;
                    }
                }
            }
        }

        return base.Coerce(value, parameter);
    }
}
