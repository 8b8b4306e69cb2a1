/*
 * Reports the output values of a reference point generator as the samples of its own filter, so
 * two filters can show one curve. The constructor subscribes to the reference's change events.
 * Only its "Points" notifications are re-raised as this generator's own, which lets listeners such
 * as a composite generator follow the reference. Dispose unsubscribes and drops the reference,
 * after which the samples are empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DalroVio.Audio.Common.Equalizers.Interfaces;

namespace DalroVio.Audio.Common.Equalizers.PointGenerators
{
    public sealed class DummyFilterPointGenerator : BaseFilterPointGenerator, IDisposable
    {
        #region Instance Constructors
        public DummyFilterPointGenerator(IFilter filter, BaseFilterPointGenerator referenceGenerator) : base(filter)
        {
            // The reference is required; a null one throws before any event is attached.
            if (referenceGenerator == null)
                throw new ArgumentNullException((nameof(referenceGenerator)));

            m_ReferenceGenerator = referenceGenerator;
            AttachEvents();
        }
        #endregion //Instance Constructors

        #region Instance Fields
        private BaseFilterPointGenerator m_ReferenceGenerator;
        #endregion //Instance Fields

        #region Instance Methods
        #region Disposer

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion //Disposer

        #region Events Management

        private void OnGeneratorPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // Other property names from the reference are dropped, so only changes to its curve
            // reach this generator's listeners.
            if (e.PropertyName.Equals("Points"))
                OnPropertyChanging(e.PropertyName);
        }

        private void OnGeneratorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Points"))
                OnPropertyChanged(e.PropertyName);
        }

        #endregion //Events Management

        protected override IEnumerable<double> GetSamples()
        {
            // After Dispose clears the reference, an empty list is returned instead of the
            // reference's values.
            if (m_ReferenceGenerator == null)
                return new List<double>();
            return m_ReferenceGenerator.GetOutputValues();
        }

        private void AttachEvents()
        {
            if (m_ReferenceGenerator == null)
                return;

            m_ReferenceGenerator.PropertyChanging += OnGeneratorPropertyChanging;
            m_ReferenceGenerator.PropertyChanged += OnGeneratorPropertyChanged;
        }

        private void DetachEvents()
        {
            if (m_ReferenceGenerator == null)
                return;

            m_ReferenceGenerator.PropertyChanging -= OnGeneratorPropertyChanging;
            m_ReferenceGenerator.PropertyChanged -= OnGeneratorPropertyChanged;
        }

        /// <summary>
        /// Only the disposing path detaches and clears the reference; the finalizer path leaves the
        /// reference generator untouched.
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
        #endregion //Instance Methods
    }
}
