using System;
using System.ComponentModel;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.BaseImplementations;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Equalizers
{
    /// <summary>
    /// This is the basic class for filters that can be edited, or in other 
    /// words, that can be manipulated on a device
    /// </summary>
    public abstract class EditableFilter : Filter, IEditableFilter
    {
        #region Fields

        private PropertyChangedEventHandler m_invalidateOnParameterChanged;

        private IFilterCoefficients m_Coefficients;
        private bool m_IsCoefficientsCacheInvalid;
        private readonly object m_SyncRoot = new object();
        #endregion

        #region Properties

        #region Protected Properties

        /// <summary>
        /// Handler for subclasses to attach to parameter components; it is created once and reused,
        /// so the same delegate instance can later be detached.
        /// </summary>
        protected PropertyChangedEventHandler InvalidateOnParameterChanged
        {
            get
            {
                // hack, create on first needed
                return m_invalidateOnParameterChanged ??
                       (m_invalidateOnParameterChanged = onParameterChanged);
            }
        }

        #endregion

        #endregion

        #region Constructor

        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Usage",
            "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected EditableFilter()
            : base()
        {
            // The cache starts invalid, so the first GetCoefficients call always computes.
            m_IsCoefficientsCacheInvalid = true;
        }

        /// <summary>
        /// Creates the test point list for this component
        /// </summary>
        /// <returns>The created frequency response generator for this filter.</returns>
        protected sealed override BaseFilterFrequencyResponseGenerator CreateFrequencyResponseGenerator()
        {
            // Sealed so every editable filter gets a generator that BeginUpdate/EndUpdate in
            // InvalidateCoefficients can rely on through the cast.
            return new EditableFilterFrequencyResponseGenerator(this);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Perform all the needed operation to release the resources allocated by this 
        /// instance.
        /// </summary>
        protected override void DisposeReferences()
        {
            // dispose coefficients (if needed)
            (m_Coefficients as IDisposable)?.Dispose();
            m_Coefficients = null;

            // Coefficients are released before the base cleanup runs.
            base.DisposeReferences();
        }

        #endregion

        #region IEditableFilter Members

        public IFilterCoefficients GetCoefficients()
        {
            // lazy evaluation
            if (m_IsCoefficientsCacheInvalid || null == m_Coefficients)
            {
                // The old set is kept until the new one is stored, and only then disposed, so a
                // failure in ComputeCoefficients leaves the previous coefficients in place.
                var oldCoeff = m_Coefficients;
                m_Coefficients = ComputeCoefficients();
                m_IsCoefficientsCacheInvalid = false;

                // dispose the old coefficients (if they were disposable)
                (oldCoeff as IDisposable)?.Dispose();
            }

            return m_Coefficients;
        }

        #endregion
        #region Protected methods

        #region Abstract methods

        /// <summary>
        /// Compute the coefficients for the editable filter.
        /// This is used internally to retrieve the values of the coefficients.
        /// The result is cached internally. To clear the cache, use the invalidate cache method.
        /// </summary>
        /// <returns>The coefficients set computed</returns>
        protected abstract IFilterCoefficients ComputeCoefficients();

        public abstract CacheKey GetCacheKey();

        #endregion

        /// <summary>
        /// Only a change of "EditableState" invalidates the cached coefficients; other property
        /// changes leave the cache intact.
        /// </summary>
        private void onParameterChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EditableState")
            {
                InvalidateCoefficients();
            }
        }

        /// <summary>
        /// Marks the current internal cached coefficients as invalidated. 
        /// Next time a get coefficients method will be called, the coefficients
        /// will be re-computed.
        /// </summary>
        protected void InvalidateCoefficients()
        {
            lock (m_SyncRoot)
            {
                // The generator update is bracketed around the flag change under the lock, so
                // point consumers see the invalidation as one batch.
                var generator = (EditableFilterFrequencyResponseGenerator)FrequencyResponseGenerator;
                generator.BeginUpdateFrequencyResponsePoints();
                m_IsCoefficientsCacheInvalid = true;
                generator.EndUpdateFrequencyResponsePoints();
            }
        }

        #endregion
    }
}
