/*
 * Pairs a magnitude and a phase point generator, refusing any pair whose generators belong to
 * different filters.
 */
using DalroVio.Audio.Common.Equalizers.Interfaces;
using System;

namespace DalroVio.Audio.Common.Equalizers.PointGenerators
{
    public abstract class BaseFilterFrequencyResponseGenerator : FrequencyResponseGenerator
    {
        #region Constructors
        protected BaseFilterFrequencyResponseGenerator(BaseFilterPointGenerator magnitude, BaseFilterPointGenerator phase) 
            : base(magnitude, phase)
        {
            // Generators are compared by their filter reference, after the base constructor has
            // already stored both.
            if (magnitude.Filter != phase.Filter)
            {
                throw new InvalidOperationException("Both points generators should share the same filter");
            }
        }
        #endregion
    }
}
