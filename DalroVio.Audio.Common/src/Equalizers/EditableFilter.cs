/*
 * Adds a lazily computed coefficient cache and a matching frequency-response generator to a
 * filter. Subclasses supply ComputeCoefficients. GetCoefficients computes once and reuses the
 * array until InvalidateCoefficients marks it stale inside the generator's update bracket. The
 * generator is switched to a flat response whenever the filter is disabled.
 */
namespace DalroVio.Audio.Common.Equalizers
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;

    using DalroVio;
    using DalroVio.Audio.Common.Interfaces;
    using DalroVio.Entities;
    using DalroVio.Entities.Components;
    using DalroVio.Entities.Components.Generic;

    [DebuggerStepThrough]
    public abstract class EditableFilter : Filter, IEditableFilter
    {
        #region Fields

        private readonly object m_SyncRoot = new object();
        private double[] m_Coefficients;
        /// <summary>
        /// True means the next GetCoefficients call recomputes. InnerInitialize sets it, so the
        /// first request after initialization always computes, whichever constructor ran.
        /// </summary>
        private bool m_IsCoefficientsCacheInvalid;

        #endregion

        #region Constructors

        protected EditableFilter(string blockId, IComponentContainer parent)
            : base(blockId, parent)
        {
            m_IsCoefficientsCacheInvalid = true;
        }

        protected EditableFilter(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
            : base(blockId, components, parent)
        { }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Sealed so the generator is always an EditableFilterFrequencyResponseGenerator, which
        /// every cast in this class depends on.
        /// </summary>
        protected sealed override BaseFilterFrequencyResponseGenerator CreateFrequencyResponseGenerator()
        {
            return new EditableFilterFrequencyResponseGenerator(this);
        }

        #endregion

        #region Public Methods

        public double[] GetCoefficients()
        {
            if (m_IsCoefficientsCacheInvalid)
            {
                m_Coefficients = ComputeCoefficients();
                m_IsCoefficientsCacheInvalid = false;
            }

            return m_Coefficients;
        }

        protected abstract double[] ComputeCoefficients();

        public abstract void ComputeSamples(double[] coefficients, double input, out double magnitude,
            out double phase);

        public abstract CacheKey GetCacheKey();

        /// <summary>
        /// Call after any parameter that feeds the coefficients changes; the lock keeps concurrent
        /// invalidations from interleaving their Begin and End calls.
        /// </summary>
        protected void InvalidateCoefficients()
        {
            lock (m_SyncRoot)
            {
                var responseGenerator = (EditableFilterFrequencyResponseGenerator)FrequencyResponseGenerator;
                responseGenerator.BeginUpdateFrequencyResponsePoints();
                m_IsCoefficientsCacheInvalid = true;
                responseGenerator.EndUpdateFrequencyResponsePoints();
            }
        }

        #endregion

        #region Protected Methods

        protected override void InnerInitialize()
        {
            base.InnerInitialize();
            InvalidateCoefficients();
        }

        #endregion

        #region Protected Methods

        protected override void InitializeComponents()
        {
            // Base must run first, because it creates Enable, which is read and subscribed to
            // below.
            base.InitializeComponents();

            EditableFilterFrequencyResponseGenerator generator =
                (EditableFilterFrequencyResponseGenerator)FrequencyResponseGenerator;
            // A disabled filter is drawn flat; the handler below keeps this in step with later
            // Enable changes.
            generator.UseFlatSamples = !Enable.EditableState;

            Enable.ExecuteOnEditableStateChanged((s, e) =>
            {
                var ev = (DalroVio.ComponentModel.PropertyChangedEventArgs<bool>)e;
                ((EditableFilterFrequencyResponseGenerator)FrequencyResponseGenerator).UseFlatSamples = !ev.NewValue;
            });
        }

        #endregion
    }
}
