/*
 * Point generator that has no samples of its own. It returns a reference generator's output as its
 * samples, paired with its own filter's frequencies. It forwards the reference's Points change
 * notifications as its own, keeping their order. A composite holding this mirror can then unmerge
 * the old values and merge the new ones at the right moments. Dispose unsubscribes from the
 * reference and releases it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DalroVio.Audio.Models.KDSPSeries.Equalizers.PointGenerators
{
    public sealed class DummyFilterPointGenerator : BaseFilterPointGenerator, IDisposable
    {
        #region Constructors

        /// <summary>
        /// The base constructor runs first, so a null filter is rejected before the reference
        /// check.
        /// </summary>
        public DummyFilterPointGenerator(Filter filter, BaseFilterPointGenerator referenceGenerator)
            : base(filter)
        {
            if (referenceGenerator == null)
                throw new ArgumentNullException("referenceGenerator");

            m_ReferenceGenerator = referenceGenerator;
            // Subscribing here creates a reference from the reference generator back to this
            // mirror. Call Dispose to unsubscribe it.
            AttachEvents();
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Methods

        private void OnGeneratorPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // Only Points changes are forwarded, so unrelated property changes on the reference
            // stay silent here.
            if (e.PropertyName.Equals("Points"))
                OnPropertyChanging(e.PropertyName);
        }

        private void OnGeneratorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Points"))
                OnPropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// The values are read from the reference on every call, so the mirror always reflects the
        /// reference's current state.
        /// </summary>
        protected override IEnumerable<double> GetSamples()
        {
            return m_ReferenceGenerator.GetOutputValues();
        }

        private void AttachEvents()
        {
            m_ReferenceGenerator.PropertyChanging += OnGeneratorPropertyChanging;
            m_ReferenceGenerator.PropertyChanged += OnGeneratorPropertyChanged;
        }

        private void DetachEvents()
        {
            m_ReferenceGenerator.PropertyChanging -= OnGeneratorPropertyChanging;
            m_ReferenceGenerator.PropertyChanged -= OnGeneratorPropertyChanged;
        }

        /// <summary>
        /// Unsubscribing comes before the field is cleared, because DetachEvents still needs the
        /// reference.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                DetachEvents();

                m_ReferenceGenerator = null;
            }
        }

        ~DummyFilterPointGenerator()
        {
            Dispose(false);
        }

        #endregion
        #region Private members

        private BaseFilterPointGenerator m_ReferenceGenerator;

        #endregion

    }
}
