using System;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Equalizers
{
  public abstract class Filter : ComponentContainer, IFilter
    {
        #region Properties

        #region Public Properties

        /// <summary>
        /// Gets a value that indicates if the filter is enabled or not
        /// </summary>
        public abstract bool IsEnabled { get; set; }

        /// <summary>
        /// Gets the owner layer
        /// </summary>
        public ILayer Layer { get; private set; }

        /// <summary>
        /// Gets the filter absolute index on the layer
        /// Absolute Index = Layer Index * Layer.MaxFiltersNumber + Filter index
        /// For example, if the Layer is the 3rd layer of an Equalizer, and the
        /// filter index is 1 (second filter), then the AbsoluteFilterIndex is
        /// calculated as Absolute Index = 2 * Layer.MaxFiltersNumber + 1
        /// </summary>
        public int AbsoluteFilterIndex
        {
            get
            {
                // Example: layer index 2, MaxFiltersNumber 8, filter index 1 gives 17.
                return (Layer.LayerIndex * Layer.MaxFiltersNumber) + FilterIndex;
            }
        }

        /// <summary>
        /// The index of filter in the associated layer.
        /// </summary>
        public virtual int FilterIndex
        {
            get
            {
                // Returns -1 when this filter is not in its layer's Filters.
                return Layer.Filters.IndexOf(this);
            }
        }

        public BaseFilterFrequencyResponseGenerator FrequencyResponseGenerator { get; private set; }

        #endregion
        #endregion

        #region Constructor

        protected Filter() { }

        #endregion

        public void _Initialize(Layer parent)
        {
            if (null == parent)
            {
                throw new ArgumentNullException(nameof(parent));
            }
            Layer = parent; // set the parent

            // keep the previous frequency response generator for the change notification
            var oldFrG = FrequencyResponseGenerator;

            // A new generator is created on every _Initialize call, so re-initialization replaces
            // it.
            FrequencyResponseGenerator = CreateFrequencyResponseGenerator();
            OnPropertyChanged(nameof(FrequencyResponseGenerator), oldFrG, FrequencyResponseGenerator);

            // Initialize runs before InitializeComponents, and both run only after Layer and the
            // generator are set.
            Initialize();
            InitializeComponents();
        }

        #region Private methods

        protected virtual void Initialize()
        {
        }

        #endregion

        protected virtual void InitializeComponents()
        {
        }

        /// <summary>
        /// Creates a frequency response generator for this filter.
        /// </summary>
        /// <returns>The created frequency response generator for this filter.</returns>
        protected abstract BaseFilterFrequencyResponseGenerator CreateFrequencyResponseGenerator();

        public abstract void Reset();

        internal void _Added()
        {
            OnAdded();
        }

        protected virtual void OnAdded()
        {
        }

        internal void _Removed()
        {
            OnRemoved();

            // Removal ends the filter's life: OnRemoved runs, then the filter is disposed.
            Dispose();
        }

        protected virtual void OnRemoved()
        {
        }

        protected virtual void OnAdded(Filter filter)
        {
        }

        /// <summary>
        /// Copies the processing settings of basedOn into this filter; a null source leaves the
        /// filter unchanged.
        /// </summary>
        public void Sync(IFilter basedOn)
        {
            if (basedOn == null)
            {
                return;
            }
            InnerSync(basedOn);
        }

        /// <summary>
        /// Checks whether this filter processes the signal as otherFilter does; null is not equal.
        /// </summary>
        public bool IsProcessingEqual(IFilter otherFilter)
        {
            if (otherFilter == null)
            {
                return false;
            }
            return InnerIsProcessingEqual(otherFilter);
        }

        /// <summary>
        /// The base filter only knows its enable state; filters with parameters extend this.
        /// </summary>
        protected virtual void InnerSync(IFilter basedOn)
        {
            IsEnabled = basedOn.IsEnabled;
        }

        protected virtual bool InnerIsProcessingEqual(IFilter otherFilter)
        {
            return IsEnabled == otherFilter.IsEnabled;
        }

        #region ComponentContainer members

        protected override string GetContainerName() => "Filter";

        protected override IComponentContainer GetParent() => Layer as Layer;

        #endregion

        #region IMaintainableObject members

        protected override string GetContainerDescription() => "The equalization filter";

        /// <summary>
        /// Ignores the status set on this filter.
        /// </summary>
        /// <param name="status">The status to be set.</param>
        /// <param name="operation">The status operation.</param>
        public override void SetStatus(BaseStatus status, StatusOperation operation)
        {
        }

        /// <summary>
        /// Gets the intrinsic status of this container, that is a status
        /// calculated only on the basis of its children components. In other words
        /// the status of this container itself is ignored in the calculus.
        /// </summary>
        /// <param name="operation">The status operation.</param>
        /// <returns>The current intrinsic status.</returns>
        public override BaseStatus GetStatus(StatusOperation operation)
        {
            // Only the container full name is filled in; no status values are computed here.
            return new BaseStatus { Id = StatusHelper.GetContainerFullName(this) };
        }

        #endregion
    }
}
