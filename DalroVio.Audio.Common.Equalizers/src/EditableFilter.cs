using System;
using System.Collections.Generic;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Extensions;

namespace DalroVio.Audio.Common.Equalizers
{
    /// <summary>
    /// Base class which inheriths models an editable filter cached coefficients and a way to retrieve cache key.
    /// </summary>
    public abstract class EditableFilter : Filter, IEditableFilter
    {
        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EditableFilter" /> class.
        /// </summary>
        /// <param name="blockId">The block identifier.</param>
        /// <param name="parent">The parent.</param>
        protected EditableFilter(string blockId, IComponentContainer parent) : base(blockId, parent)
        {
            // Only this constructor sets the flag. The other one relies on the null check in
            // GetCoefficients and on InnerInitialize to force the first computation.
            m_IsCoefficientsCacheInvalid = true;
        }

        #endregion

        #region Protected Constructors        
        #pragma warning disable IDE0003

        /// <summary>
        /// Initializes a new instance of the <see cref="EditableFilter" /> class.
        /// </summary>
        /// <param name="blockId">The block identifier.</param>
        /// <param name="components">The components.</param>
        /// <param name="parent">The parent.</param>
        protected EditableFilter(string blockId, IEnumerable<IComponent> components, IComponentContainer parent) : base(blockId, components, parent)
        {
        }

        #endregion

        #region Protected Properties

        /// <summary>
        /// The lock guarding the invalidation of the cached coefficients.
        /// </summary>
        private readonly object m_SyncRoot = new object();

        #endregion

        #region Protected Properties

        /// <summary>
        /// Created once and cached, so the same delegate instance can be both subscribed and
        /// unsubscribed.
        /// </summary>
        protected System.ComponentModel.PropertyChangedEventHandler InvalidateOnParameterChanged => this.m_invalidateOnParameterChanged ?? (this.m_invalidateOnParameterChanged = onParameterChanged);

        #endregion

        #region Public Methods

        protected override void InnerInitialize()
        {
            base.InnerInitialize();
            this.InvalidateCoefficients();
        }

        protected override void InitializeComponents()
        {
            base.InitializeComponents();
            ((EditableFilterFrequencyResponseGenerator)FrequencyResponseGenerator).UseFlatSamples = !this.Enable.EditableState;
            this.Enable.ExecuteOnEditableStateChanged((s, e) =>
            {
                DalroVio.ComponentModel.PropertyChangedEventArgs<bool> args = (DalroVio.ComponentModel.PropertyChangedEventArgs<bool>)(object)e;
                ((EditableFilterFrequencyResponseGenerator)FrequencyResponseGenerator).UseFlatSamples = !args.NewValue;
            });
        }

        #endregion

        #region Protected Methods

        protected override BaseFilterFrequencyResponseGenerator CreateFrequencyResponseGenerator()
        {
            return new EditableFilterFrequencyResponseGenerator(this);
        }

        /// <summary>
        /// The cache is disposed and cleared before the base releases its references.
        /// </summary>
        protected override void DisposeReferences()
        {
            (this.m_coefficients as IDisposable)?.Dispose();
            this.m_coefficients = null;
            base.DisposeReferences();
        }

        /// <summary>
        /// Computes the filter coefficients from the equalizer components.
        /// </summary>
        /// <returns><see cref="IFilterCoefficients" /></returns>
        protected abstract IFilterCoefficients ComputeCoefficients();

        /// <summary>
        /// Returns the filter coefficients calculated from equalizer components
        /// </summary>
        /// <returns><see cref="IFilterCoefficients" /></returns>
        public IFilterCoefficients GetCoefficients()
        {
            // Recomputes when the cache is flagged or nothing has been computed yet. Otherwise the
            // same instance is returned on every call.
            if (this.m_IsCoefficientsCacheInvalid || this.m_coefficients == null)
            {
                // The previous coefficients are disposed only after the new ones are stored. Any
                // caller still holding the old reference then holds a disposed object if it
                // implements IDisposable.
                IFilterCoefficients oldCoefficients = this.m_coefficients;

                this.m_coefficients = this.ComputeCoefficients();
                this.m_IsCoefficientsCacheInvalid = false;

                (oldCoefficients as IDisposable)?.Dispose();
            }

            return this.m_coefficients;
        }

        /// <summary>
        /// Returns the filter cache key that can be used to retrieve cached values.
        /// </summary>
        /// <returns><see cref="CacheKey" /></returns>
        public abstract CacheKey GetCacheKey();

        #endregion

        #region Private Methods

        private void onParameterChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only EditableState changes invalidate the cache. Other property notifications are
            // ignored.
            if (e.PropertyName == nameof(DalroVio.Entities.Components.Generic.IEditableComponent<object>.EditableState))
            {
                this.InvalidateCoefficients();
            }
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// The cached coefficients
        /// </summary>
        private IFilterCoefficients m_coefficients;

        /// <summary>
        /// Flag used to invalidate the cache when the coefficients
        /// are marked for recalculation.
        /// </summary>
        private bool m_IsCoefficientsCacheInvalid;
        #pragma warning restore IDE0003

        /// <summary>
        /// The <see cref="PropertyChangedEventHandler"/> to 
        /// <see cref="EditableFilter.onParameterChanged(object, PropertyChangedEventArgs)"/>.
        /// </summary>
        private System.ComponentModel.PropertyChangedEventHandler m_invalidateOnParameterChanged;

        /// <summary>
        /// Marks the cache stale under the lock. The flag change is wrapped in a Begin/End update
        /// on the response generator so its points are rebuilt as one update.
        /// </summary>
        protected void InvalidateCoefficients()
        {
            lock (this.m_SyncRoot)
            {
                EditableFilterFrequencyResponseGenerator generator = (EditableFilterFrequencyResponseGenerator)this.FrequencyResponseGenerator;
                generator.BeginUpdateFrequencyResponsePoints();
                this.m_IsCoefficientsCacheInvalid = true;
                generator.EndUpdateFrequencyResponsePoints();
            }
        }

        #endregion
    }
}
