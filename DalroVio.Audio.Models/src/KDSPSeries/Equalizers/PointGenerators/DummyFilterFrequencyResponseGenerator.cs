/*
 * Response generator for a filter that shows another filter-based generator's magnitude and phase
 * values against its own filter's frequencies. Two mirroring point generators are built on the
 * same filter, which passes the shared-filter check in the base class.
 */
using System;

namespace DalroVio.Audio.Models.KDSPSeries.Equalizers.PointGenerators
{
    public class DummyFilterFrequencyResponseGenerator : BaseFilterFrequencyResponseGenerator, IDisposable
    {
        #region Public constructors

        /// <summary>
        /// The source's Magnitude and Phase must be BaseFilterPointGenerator instances, or the
        /// casts throw InvalidCastException before any mirror is created.
        /// </summary>
        public DummyFilterFrequencyResponseGenerator(Filter filter, BaseFilterFrequencyResponseGenerator generator)
            : base(new DummyFilterPointGenerator(filter, (BaseFilterPointGenerator)generator.Magnitude),
            new DummyFilterPointGenerator(filter, (BaseFilterPointGenerator)generator.Phase))
        {

        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposing the mirrors unsubscribes them from the source generators. The source
        /// generators themselves are not disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ((IDisposable)Magnitude).Dispose();
                ((IDisposable)Phase).Dispose();
            }
        }

        ~DummyFilterFrequencyResponseGenerator()
        {
            Dispose(false);
        }

        #endregion
    }
}
