/*
 * Filter that exposes its coefficients, computes magnitude and phase for one input from a given
 * coefficient array, and supplies a cache key.
 */
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Interfaces {
    public interface IEditableFilter : IFilter {
        double[] GetCoefficients();
        void ComputeSamples(double[] coefficients, double input, out double magnitude, out double phase);
        CacheKey GetCacheKey();
    }
}
