/*
 * Base for a response generator whose magnitude and phase point generators are both built on a
 * filter. It requires that the two generators refer to the same filter instance.
 */
using System;
using System.Windows;
using DalroVio.Extensions;

namespace DalroVio.Audio.Models.KDSPSeries.Equalizers.PointGenerators
{
    public abstract class BaseFilterFrequencyResponseGenerator : FrequencyResponseGenerator
    {
        /// <summary>
        /// The base constructor runs first and rejects a null generator. After that, two different
        /// Filter references throw, even if the filters hold equal data.
        /// </summary>
        protected BaseFilterFrequencyResponseGenerator(BaseFilterPointGenerator magnitude, BaseFilterPointGenerator phase)
            : base(magnitude, phase)
        {
            // Check for the same filter
            if (magnitude.Filter != phase.Filter)
                throw new InvalidOperationException("Both points generators should share the same filter");
        }
    }
}
