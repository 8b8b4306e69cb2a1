namespace DalroVio.Audio.Models.KDSPSeries.Equalizers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;

    using DalroVio.Audio.Common.Equalizers.Interfaces;
    using DalroVio.Audio.Common.Equalizers.PointGenerators;
    using DalroVio.Audio.Models.KDSPSeries.InputEqualizer;
    using DalroVio.Collections.ObjectModel;
    using DalroVio.Collections.Threading;
    using DalroVio.Entities;
    using DalroVio.Windows.Extensions;

    using Microsoft.Win32;

    /// <summary>
    /// This class represents an equalizer layer. 
    /// </summary>    
    public abstract class Layer : DynamicComponentContainer, ILayer
    {
        #region Private fields

        private ThreadSafeObservableCollection<IFilter> m_filters;
        private bool m_isEnabled;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the system.sequential index identifier of this instance.
        /// </summary>
        public virtual int LayerIndex
        {
            get
            {
                // Returns -1 when this layer is not in its equalizer's Layers list, for example
                // after removal.
                return Equalizer.Layers.IndexOf(this);
            }
        }

        /// <summary>
        /// Gets the owner equalizer. This instance is a child of the equalizer. 
        /// </summary>
        public IEqualizer Equalizer
        {
            get
            {
                // Hard cast to the concrete Equalizer: throws if the parent is some other
                // container and yields null before _Initialize has set the parent.
                return (Equalizer)Parent;
            }
        }

        /// <summary>
        /// Gets the maximum filters number for this layer.
        /// </summary>
        public int MaxFiltersNumber { get; }

        /// <summary>
        /// Gets the filters collection.
        /// </summary>
        public SimpleReadOnlyObservableCollection<IFilter> Filters { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether the ile equalizer layer is enabled. Invariant if the filter is already set in the requested state.
        /// </summary>        
        public bool IsEnabled
        {
            get
            {
                return m_isEnabled;
            }

            set
            {                
                // Same-value writes return early so no change notification is raised for them.
                if (m_isEnabled == value)
                {
                    return;
                }

                var wasEnabled = m_isEnabled;
                m_isEnabled = value;

                // The old and new values are passed so listeners receive both sides of the change.
                OnPropertyChanged(nameof(IsEnabled), wasEnabled, value);
            }
        }

        /// <summary>
        /// Gets the frequency response generator.
        /// </summary>
        public CompositeFrequencyResponseGenerator FrequencyResponseGenerator { get; private set; }

        /// <summary>
        /// Returns a new instance of <see cref="CompositeFrequencyResponseGenerator"/>.
        /// </summary>
        /// <returns>A new instance of <see cref="CompositeFrequencyResponseGenerator"/>.</returns>
        public virtual CompositeFrequencyResponseGenerator CreateCompositeResponseGenerator()
        {
            return new CompositeFrequencyResponseGenerator();
        }

        /// <summary>
        /// Gets the magnitude modifier function to be used on point references.
        /// </summary>
        public virtual Func<double, double, double> MagnitudeModifierFunction
        {
            get
            {
                return CompositePointGenerator.DefaultModifier;
            }
        }

        /// <summary>
        /// Gets the phase modifier function to be used on point references.
        /// </summary>
        public virtual Func<double, double, double> PhaseModifierFunction
        {
            get
            {
                return CompositePointGenerator.DefaultModifier;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Layer"/> class. Support method for serialization.
        /// </summary>
        /// <param name="maxFiltersNumber">The maximum allowed filters number.</param>
        protected Layer(int maxFiltersNumber)
            : this(new CompositeFrequencyResponseGenerator(), maxFiltersNumber)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Layer"/> class.
        /// </summary>
        /// <param name="frequencyResponseGenerator">The frequency response generator.</param>
        /// <param name="maxFiltersNumber">The maximum allowed filters number.</param>
        protected Layer(CompositeFrequencyResponseGenerator frequencyResponseGenerator, int maxFiltersNumber)
            : base(null, null, null)
        {
            // Filters and the enabled flag are not set here; they are created in Initialize, which
            // runs only when an equalizer calls _Initialize.
            FrequencyResponseGenerator = frequencyResponseGenerator;
            MaxFiltersNumber = maxFiltersNumber;       
        }

        #endregion

        #region Statusable interface implementation

        public override BaseStatus GetStatus(StatusOperation operation)
        {
            return base.GetStatus(operation);
        }

        public override void SetStatus(BaseStatus status, StatusOperation operation)
        {
            // INVARIANT no status configuration allowed because no state for the filters
        }

        #endregion

        #region IEqualizerLayer Implementation

        /// <summary>
        /// The order matters: the parent is set first, then the collections are created, and only
        /// then can the children be initialized against this layer.
        /// </summary>
        internal void _Initialize(Equalizer parent)
        {
            if (parent == null)
            {
                throw new ArgumentNullException(nameof(parent));
            }

            SetParent(parent);

            Initialize();

            InitializeComponents();
            InitializeChildren();
        }

        protected virtual void Initialize()
        {
            // Each initialization replaces the collection, so any filters held before are dropped
            // and Filters exposes the new one.
            m_filters = new ThreadSafeObservableCollection<IFilter>();
            Filters = m_filters.AsReadOnlyObservable();
            m_isEnabled = true;
        }

        protected virtual void InitializeComponents()
        {
            // NOT USED
        }

        protected virtual void InitializeChildren()
        {
            // Right after Initialize the collection is empty, so this loop does nothing unless a
            // subclass fills m_filters first.
            foreach (Filter filter in m_filters)
            {
                filter._Initialize(this);
            }
        }

        public override void AddChild(IComponentContainer child)
        {
            // Only DualRaisedCosineShelfFilter children are accepted; every other child is
            // silently ignored.
            DualRaisedCosineShelfFilter dualRaisedCosineChild = child as DualRaisedCosineShelfFilter;
            if (dualRaisedCosineChild == null)
            {
                return;
            }

            // The cast assumes every filter already in the layer is a DualRaisedCosineShelfFilter,
            // and it throws otherwise. Duplicates are detected by Id, not by reference.
            if (m_filters.Any((f) => ((DualRaisedCosineShelfFilter)f).Id == dualRaisedCosineChild.Id))
            {
                return;
            }

            Type childType = child.GetType();
            // A fresh instance of the same runtime type is built from the Id, so the child type
            // needs a public constructor taking that Id. The given child becomes the linked
            // partner; it is not added itself.
            object newInstance = Activator.CreateInstance(childType, dualRaisedCosineChild.Id);

            if (typeof(Filter).IsAssignableFrom(childType))
            {
                Add((Filter)newInstance, dualRaisedCosineChild);
            }
        }

        public override bool RemoveChild(IComponentContainer child)
        {
            DualRaisedCosineShelfFilter filter = child as DualRaisedCosineShelfFilter;

            if (filter == null)
            {
                return false;
            }

            // Matching is by Id, so any filter with the same Id is removed, not only the instance
            // passed in. Only the first match is removed.
            var removingFilter = m_filters.Where((f) => ((DualRaisedCosineShelfFilter)f).Id == filter.Id).ToList();

            return removingFilter.Any() && Remove(removingFilter.First() as Filter);
        }

        protected void Add(Filter filter, DualRaisedCosineShelfFilter linkedFilter = null)
        {
            // A filter can belong to one layer only, and it must be unowned before it is added.
            if (filter.Layer != null)
            {
                throw new InvalidOperationException("The filter is already owned by another layer");
            }

            if (m_filters.Contains(filter))
            {
                throw new InvalidOperationException("The filter is already present");
            }

            // The filter is bound to this layer before linking and before it is added to the
            // collection, so its Layer is already set when listeners see it.
            filter._Initialize(this);

            // Linking is two-way and happens only when a partner is given and the new filter is
            // itself a DualRaisedCosineShelfFilter.
            if (linkedFilter != null && filter is DualRaisedCosineShelfFilter)
            {
                filter.LinksComponents(linkedFilter, false);
                linkedFilter.LinksComponents(filter, false);
            }

            m_filters.Add(filter);

            // base.AddChild is called directly; calling this class's AddChild override would clone
            // the filter again.
            base.AddChild(filter);

            MergeGenerators(filter);

            OnAdded(filter);

            filter._Added();
        }

        protected void Insert(int index, Filter filter)
        {
            if (filter.Layer != null)
            {
                throw new InvalidOperationException("The filter is already owned by another layer");
            }

            if (m_filters.Contains(filter))
            {
                throw new InvalidOperationException("The filter is already present");
            }

            filter._Initialize(this);

            m_filters.Insert(index, filter);

            // base.AddChild is called directly, as in Add; the overridden AddChild would return
            // early because the Id is already present.
            base.AddChild(filter);

            MergeGenerators(filter);

            OnAdded(filter);

            filter._Added();
        }

        protected virtual void OnAdded(Filter filter)
        {
            // NOT USED
        }

        protected virtual void MergeGenerators(IFilter filter)
        {
            // Magnitude and phase are merged separately, so the layer response is made from each
            // filter's generators. UnmergeGenerators must mirror this.
            FrequencyResponseGenerator.Magnitude.Add(filter.FrequencyResponseGenerator.Magnitude);
            FrequencyResponseGenerator.Phase.Add(filter.FrequencyResponseGenerator.Phase);
        }

        protected bool Remove(Filter filter)
        {
            // A filter that is not in the layer returns false and is left fully untouched.
            if (!m_filters.Remove(filter))
            {
                return false;
            }

            // Links are undone before the generators are detached and before the filter is told it
            // was removed.
            filter.UnlinksComponents();

            UnmergeGenerators(filter);
            OnRemoved(filter);

            base.RemoveChild(filter);
            filter._Removed();

            return true;
        }
                
        protected virtual void OnRemoved(Filter filter)
        {
            // NOT USED
        }

        protected virtual void UnmergeGenerators(IFilter filter)
        {
            FrequencyResponseGenerator.Magnitude.Remove(filter.FrequencyResponseGenerator.Magnitude);
            FrequencyResponseGenerator.Phase.Remove(filter.FrequencyResponseGenerator.Phase);
        }

        internal void _Added()
        {
            OnAdded();
        }

        protected virtual void OnAdded()
        {
            // NOT USED
        }

        internal void _Removed()
        {
            OnRemoved();
            // After removal the layer disposes itself, so it must not be reused.
            Dispose(true);
        }

        protected virtual void OnRemoved()
        {
            // The loop runs over a snapshot because Remove changes m_filters. The second call
            // finds nothing by then, unless another filter shares the same Id.
            foreach (var f in m_filters.ToArray())
            {
                Remove(f as Filter);
                RemoveChild(f as Filter);
            }
        }

        protected override void DisposeComponents()
        {
            // The composite generator is owned by the layer and is disposed together with it.
            FrequencyResponseGenerator.Dispose();
            base.DisposeComponents();
        }

        #endregion

        #region DynamicComponentContainer overrides

        protected override string GetContainerName()
        {
            return "Layer";
        }

        protected override string GetContainerDescription()
        {
            return "The equalizer layer";
        }

        #endregion

        #region Resettable implementation

        /// <summary>
        /// Resets all filters. Invariant if all filters are already reset.
        /// </summary>
        public virtual void Reset()
        {
            ResetAllFilters();
        }

        public virtual void ResetFilter(IFilter filter)
        {
            filter.Reset();
        }

        /// <summary>
        /// Resets all filters. Invariant if all filters are already reset.
        /// </summary>
        public virtual void ResetAllFilters()
        {
            foreach (var filter in Filters)
            {
                ResetFilter(filter);
            }
        }

        #endregion

        #region Disablable implementation

        /// <summary>
        /// Disables all filters. Invariant if all filters are alredy disabled.
        /// </summary>
        public virtual void DisableAllFilters()
        {
            foreach (var filter in Filters)
            {
                filter.Disable();
            }
        }

        #endregion
    }
}
