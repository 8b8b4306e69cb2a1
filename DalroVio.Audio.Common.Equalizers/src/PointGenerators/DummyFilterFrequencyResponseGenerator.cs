/*
 * Lends an existing frequency response generator's magnitude and phase curves to another filter.
 * Each curve is wrapped in a point generator that mirrors it and forwards its point changes.
 */
using System;
using DalroVio.Audio.Common.Equalizers.Interfaces;

namespace DalroVio.Audio.Common.Equalizers.PointGenerators
{
    public class DummyFilterFrequencyResponseGenerator : BaseFilterFrequencyResponseGenerator, IDisposable
    {
        /// <summary>
        /// Both casts need the given generator's Magnitude and Phase to be BaseFilterPointGenerator
        /// instances, or construction throws InvalidCastException.
        /// </summary>
        public DummyFilterFrequencyResponseGenerator(IFilter filter, BaseFilterFrequencyResponseGenerator generator) : base(
            new DummyFilterPointGenerator(filter, (BaseFilterPointGenerator) generator.Magnitude),
            new DummyFilterPointGenerator(filter, (BaseFilterPointGenerator) generator.Phase)) { }

        #region Disposer
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only an explicit Dispose unhooks the two wrappers.
            if (disposing)
            {
                ((IDisposable) Magnitude).Dispose();
                ((IDisposable) Phase).Dispose();
            }
        }

        ~DummyFilterFrequencyResponseGenerator()
        {
            Dispose(false);
        }
        #endregion //Disposer
    }
}
