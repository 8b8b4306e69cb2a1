namespace DalroVio.Audio.Common.Equalizers
{
    #region usings

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using DalroVio.Audio.Common.Equalizers.Filters;
    using DalroVio.Audio.Common.Filters;
    using DalroVio.Audio.Common.Interfaces;
    using DalroVio.Audio.Common.Layers;
    using DalroVio.Collections;
    using DalroVio.Collections.ObjectModel;
    using DalroVio.Collections.Threading;
    using DalroVio.Entities;
    using DalroVio.Entities.Command;
    using DalroVio.Entities.Components;
    using DalroVio.Entities.Components.Generic;
    using DalroVio.Entities.Extensions;
    using DalroVio.Math;
    using DalroVio.Windows.Extensions;
    using DalroVio.Wrapper;

    #endregion

    /// <summary>
    /// The abstract class which represent an equalizer
    /// </summary>
    /// <!-- Reviewed  -->
    public abstract class Equalizer : LockableBlockBase,
        ISupportCopyPaste, ISupportImportExport,
        IProvideContextTag, IEqualizer,
        IProvideCompositePointGenerator,
        IProvideDelay, IProvideGain
    {
        ///<summary>The custom FIR wrappers inside the library</summary>
        private readonly List<CustomFIRWrapper> m_customFIRWrappers;

        #region Enum

        /// <summary>
        /// All the capabilities of an equalizer
        /// </summary>
        /// <!-- Reviewed  -->
        public enum CapabilitiesEnum
        {
            /// <summary>
            /// Equalizer support empty filters
            /// </summary>
            /// <!-- Reviewed  -->
            Filters,
            /// <summary>
            /// Equalizer possibility to be switched from manual to graphic mode 
            /// </summary>
            /// <!-- Reviewed  -->
            GraphicModeAvailable,
            /// <summary>
            /// Equalizer support GraphicModeFilters
            /// </summary>
            /// <!-- Reviewed  -->
            GraphicModeFilters
        }

        #endregion
        
        /// <summary>
        /// The three contribute flags start true, so a new equalizer adds its gain, delay and
        /// polarity to the response curves until told otherwise.
        /// </summary>
        private bool m_isDelayContributeApplied = true;
        private bool m_isGainContributeApplied = true;
        private bool m_isPhaseReverseContributeApplied = true;
        /// <summary>
        /// Collection of layers
        /// </summary>
        private readonly ThreadSafeObservableCollection<ILayer> m_layers;
        /// <summary>
        /// Collection of layers
        /// </summary>
        /// <!-- Reviewed  -->
        public SimpleReadOnlyObservableCollection<ILayer> Layers { get; private set; }
        /// <summary>
        /// The id of the equalizer from which we can retrieve the backup coefficient from the response generator
        /// </summary>
        /// <!-- Reviewed  -->
        public string UniqueId { get; private set; }
        /// <summary>
        /// Gain component
        /// </summary>
        /// <!-- Reviewed  -->
        public IEditableComponent<double> Gain { get; private set; }
        /// <summary>
        /// Delay enable component
        /// </summary>
        /// <!-- Reviewed  -->
        public IEditableComponent<bool> DelayEnable { get; private set; }
        /// <summary>
        /// Delay component
        /// </summary>
        /// <!-- Reviewed  -->
        public IEditableComponent<double> Delay { get; private set; }
        /// <summary>
        /// Polarity component
        /// </summary>
        /// <!-- Reviewed  -->
        public IEditableComponent<bool> Polarity { get; private set; }
        /// <summary>
        /// True to enable the read prepareEqualizerCommand, False otherwise
        /// </summary>
        /// <!-- Reviewed  -->
        public bool IsReadable { get; private set; }
        /// <summary>
        /// Indicates if the passed equalizer apply the gain contribute
        /// </summary>
        public bool IsGainContributeApplied 
        { 
            get
            {
                return m_isGainContributeApplied;
            }
            set
            {
                if (m_isGainContributeApplied == value)
                {
                    return;
                }

                m_isGainContributeApplied = value;
                OnPropertyChanged("IsGainContributeApplied");
            }
        }
        /// <summary>
        /// Indicates if the passed equalizer apply the delay contribute
        /// </summary>
        public bool IsDelayContributeApplied 
        { 
            get
            {
                return m_isDelayContributeApplied;
            }
            set
            {
                if (m_isDelayContributeApplied == value)
                {
                    return;
                }

                m_isDelayContributeApplied = value;
                // Delay and phase reverse are kept in step; setting either one sets the other. The
                // recursion stops because the field is already written before the nested call, so
                // the nested setter sees no change and returns.
                IsPhaseReverseContributeApplied = value;
                OnPropertyChanged("IsDelayContributeApplied");
            }
        }
        /// <summary>
        /// Indicates if the passed equalizer apply the phase reverse contribute
        /// </summary>
        public bool IsPhaseReverseContributeApplied
        {
            get
            {
                return m_isPhaseReverseContributeApplied;
            }
            set
            {
                if (m_isPhaseReverseContributeApplied == value)
                {
                    return;
                }

                // The field must be written before the delay flag is set, otherwise the delay
                // setter would call back here with a still-different value and recurse without
                // end.
                m_isPhaseReverseContributeApplied = value;
                IsDelayContributeApplied = value;
                OnPropertyChanged("IsPhaseReverseContributeApplied");
            }
        }
        /// <summary>
        /// The contextTag property to store the id of the block
        /// </summary>
        /// <!-- Reviewed  -->
        public string ContextTag { get; set; }
        /// <summary>
        /// Property used to store the selected magnitude of the filters in the equalizer
        /// </summary>
        /// <!-- Reviewed  -->
        public int SelectedMagnitude { get; set; }
        /// <summary>
        /// Returns true if at least one filter is Active
        /// </summary>
        /// <!-- Reviewed  -->
        public bool IsAtLeastOneFilterActive
        {
            get
            {
                // Every layer is cast to Layer here, so a layer in the collection that is only an
                // ILayer would throw.
                foreach (Layer layer in Layers)
                {
                    if (layer.IsAtLeastOneFilterActive)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// A boolean value indicating is "this" equalizer is a group equalizer 
        /// </summary>
        public bool IsGroupEqualizer { get; set; }

        /// <summary>
        /// The constructor
        /// </summary>
        /// <!-- Reviewed -->
        protected Equalizer(string blockId, IComponentContainer parent)
            : this(blockId, new List<IComponent>(), parent)
        {
        }

        /// <summary>
        /// The constructor
        /// </summary>
        /// <!-- Reviewed -->
        protected Equalizer(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
            : base(blockId, components, parent)
        {
            // Both constructors come through here, so the library, the layer collection and its
            // read-only view always exist before any overload body runs.
            m_customFIRWrappers = new List<CustomFIRWrapper>();
            IsReadable = true;
            m_layers = new ThreadSafeObservableCollection<ILayer>();
            Layers = m_layers.AsReadOnlyObservable();
        }

        /// <summary>
        /// The constructor
        /// </summary>
        /// <!-- Reviewed -->
        protected Equalizer(string blockId, IComponentContainer parent, IEditableComponent<double> gain, IEditableComponent<double> delay, IEditableComponent<bool> delayEnable, IEditableComponent<bool> polarity)
            : this(blockId, new List<IComponent>(), parent)
        {
            // Gain, delay, delay enable and polarity are only set by this overload; with the other
            // constructors they stay null, which is why the modifier functions and Reset check
            // them for null.
            IsReadable = true;
            Gain = gain;
            Delay = delay;
            DelayEnable = delayEnable;
            Polarity = polarity;
        }

        /// <summary>
        /// Generates a filter with the passed id inside the passed layer
        /// </summary>
        /// <param name="filterId">The id of the filter</param>
        /// <param name="layer">The layer of the filter</param>
        /// <returns>The generated filter</returns>
        public abstract Filter GenerateFilter(string filterId, Layer layer);

        /// <summary>
        /// Retrieves the other equalizers
        /// </summary>
        /// <returns>The collection of the other equalizers</returns>
        public abstract SimpleObservableCollection<EqualizerWrapper> GetOthersEq();

        /// <summary>
        /// Initialize children, components
        /// </summary>
        protected override void InnerInitialize()
        {
            // Components and children are built before the unique id, since subclasses may
            // override the name and channel number that the id is made from.
            base.InnerInitialize();

            InitializeComponents();
            InitializeChildren();

            IEntity root = RootEntity;
            if (root != null)
            {
                // Unsubscribing first keeps the handler attached once if initialization runs more
                // than once.
                root.PropertyChanged -= RootEntity_PropertyChanged;
                root.PropertyChanged += RootEntity_PropertyChanged;
            }

            UniqueId = GenerateEqualizerUniqueId();
        }

        private void RootEntity_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The equalizer id embeds the root entity's UniqueId, so it has to be rebuilt whenever
            // that changes.
            if (e.PropertyName.Equals("UniqueId"))
            {
                UpdateUniqueId();
            }
        }

        /// <summary>
        /// Initializes all the components for each equalizer block type
        /// </summary>
        /// <!-- Reviewed -->
        protected virtual void InitializeComponents()
        {
        }

        /// <summary>
        /// Initializes all the children blocks of each the equalizer
        /// </summary>
        /// <!-- Reviewed -->
        protected virtual void InitializeChildren()
        {
        }

        /// <summary>
        /// Returns the Name used in generating Id
        /// </summary>
        /// <!-- Reviewed -->
        protected virtual string GetEqualizerName()
        {
            return "Equalizer";
        }

        /// <summary>
        /// Retrieves the channel number
        /// </summary>
        /// <!-- Reviewed -->
        protected virtual int GetChannelNumber()
        {
            // Falls back to channel 1 when the parent has no global index, so two such equalizers
            // under the same path get the same id.
            return Parent is ISupportGlobalIndex ? ((ISupportGlobalIndex)Parent).GlobalIndexForUser : 1;
        }

        /// <summary>
        /// Generates the equalizer unique id 
        /// </summary>
        protected string GenerateEqualizerUniqueId()
        {
            // Example: name "Equalizer", channel 3, parents "Out" then an entity "Dev" with id
            // "A1" give "Equalizer.3.Out.Dev.A1". Without an entity ancestor the id ends with a
            // trailing dot.
            string equalizerUniqueId = GetEqualizerName() + "." + GetChannelNumber() + ".";

            IComponentContainer parent = Parent;

            while (parent != null)
            {
                equalizerUniqueId += parent.ContainerName + ".";
                // The walk stops at the first entity, whose UniqueId already makes the rest of the
                // path unique.
                if (parent is IEntity)
                {
                    equalizerUniqueId += ((IEntity)parent).UniqueId;
                    break;
                }

                parent = parent.Parent;
            }

            return equalizerUniqueId;
        }

        /// <summary>
        /// Updates the unique id
        /// </summary>
        public void UpdateUniqueId()
        {
            UniqueId = GenerateEqualizerUniqueId();
        }

        /// <summary>
        /// Adds a layer
        /// </summary>
        /// <!-- Reviewed  -->
        protected void Add(Layer layer)
        {
            // The parent is set before the layer is added to the collection and the block tree, so
            // observers of either see a layer that already knows its owner.
            layer.SetParent(this);
            m_layers.Add(layer);
            AddBlock(layer);
            OnAdded(layer);
            layer._Added();
            // Layer changes to IsAtLeastOneFilterActive are re-raised so bindings on the
            // equalizer's aggregate value refresh.
            layer.PropertyChanged += Layer_PropertyChanged;
        }

        private void Layer_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsAtLeastOneFilterActive")
            {
                OnPropertyChanged("IsAtLeastOneFilterActive");
            }
        }

        /// <summary>
        /// Callback on add operation
        /// Intendended to be overriden
        /// </summary>
        /// <param name="layer">Added Layer</param>
        /// <!-- Reviewed  -->
        protected virtual void OnAdded(Layer layer)
        {
        }

        /// <summary>
        /// Removes a layer
        /// </summary>
        /// <param name="layer">The layer to remove with all it's children filters</param>
        /// <!-- Reviewed  -->
        protected virtual bool Remove(Layer layer)
        {

            // Always returns true, even if the layer was not in the collection.
            m_layers.Remove(layer);
            RemoveBlock(layer);
            OnRemoved(layer);
            layer._Removed();
            // Detaching the handler lets a removed layer stop raising events through this
            // equalizer.
            layer.PropertyChanged -= Layer_PropertyChanged;
            return true;
        }

        /// <summary>
        /// Callback on remove operation
        /// Intendended to be overriden
        /// </summary>
        /// <param name="layer">Removed Layer</param>
        /// <!-- Reviewed  -->
        protected virtual void OnRemoved(Layer layer)
        {
        }

        /// <summary>
        /// Retrieves the first filter which match with predicate
        /// </summary>
        /// <!-- Reviewed  -->
        public bool TryGetFilter<T>(Predicate<T> predicate, out T filter) where T : IFilter
        {
            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }

            // Takes the first match in layer order, then filter order inside each layer.
            filter = m_layers.SelectMany(layer => layer.Filters.OfType<T>().Where(f => predicate(f))).FirstOrDefault();

            return filter != null;
        }

        /// <summary>
        /// Returns the number of filters inside all the layers
        /// </summary>
        /// <returns>The number of filters inside all the layers</returns>
        /// <!-- Reviewed  -->
        public int GetFiltersCount()
        {
            var count = 0;
            foreach (var filter in m_layers)
            {
                count += filter.Filters.Count;
            }
            return count;
        }

        /// <summary>
        /// Return a readonly collection of the current custom fir wrappers present in the library
        /// </summary>
        /// <returns>The readonly collection of the custom fir wrappers present in the library</returns>
        /// <!-- Reviewed  -->
        public IEnumerable<CustomFIRWrapper> GetCustomFIRWrappersLibrary()
        {
            return m_customFIRWrappers.AsReadOnly();
        }

        /// <summary>
        /// Add the passed wrapper to the library
        /// </summary>
        /// <param name="wrapper">The wrapper to add to the library</param>
        /// <returns>True if the wrapper has been added to the library, false otherwise</returns>
        /// <!-- Reviewed  -->
        public virtual bool AddCustomFIRWrapperToLibrary(CustomFIRWrapper wrapper)
        {
            // Duplicates are rejected by the wrapper's equality, so the library holds each wrapper
            // once.
            if (m_customFIRWrappers.Contains(wrapper))
            {
                return false;
            }

            m_customFIRWrappers.Add(wrapper);
            return true;
        }

        /// <summary>
        /// Remove the passed wrapper from the library
        /// </summary>
        /// <param name="wrapper">The wrapper to remove from the library</param>
        /// <returns>True if the wrapper has been removed from the library, false otherwise</returns>
        /// <!-- Reviewed  -->
        public bool RemoveCustomFIRWrapperFromLibrary(CustomFIRWrapper wrapper)
        {
            return m_customFIRWrappers.Remove(wrapper);
        }

        /// <summary>
        /// Generate an identifier not yet used by the currently present layers of the equalizer
        /// </summary>
        /// <returns>The generated identifier</returns>
        protected string GenerateLayerIdentifier()
        {
            var layers = new List<string>();

            foreach (Layer layer in Layers)
            {
                layers.Add(layer.Id);
            }

            layers.Sort();

            string id = null;

            // Trying one more candidate than there are layers always leaves a free id: with ids
            // "group.0" and "group.1" the loop reaches "group.2". The first gap is reused, so
            // removing "group.0" makes it the next id.
            for (var count = 0; count <= layers.Count; count++)
            {
                string suggestedId = "group." + count;
                if (layers.Contains(suggestedId))
                {
                    continue;
                }
                id = suggestedId;
                break;
            }

            return id;
        }

        protected override void DisposeComponents()
        {
            // Detaches from the root so a disposed equalizer is no longer kept alive by it or
            // rebuilt on id changes.
            IEntity root = RootEntity;
            if (root != null)
            {
                root.PropertyChanged -= RootEntity_PropertyChanged;
            }
            base.DisposeComponents();
        }

        /// <summary>
        /// Destructor
        /// </summary>
        /// <!-- Reviewed -->
        ~Equalizer()
        {
            Dispose(false);
        }

        #region IProvideCompositePointGenerator Implementation

        /// <summary>
        /// The custom chart point provider. If null the chart point provider in RootEntity will be used
        /// </summary>
        public IProvideChartPointGenerator CustomChartPointProvider
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the frequency response generator referencing to the current equalizer 
        /// </summary>
        public CompositeFrequencyResponseGenerator FrequencyResponseGenerator
        {
            get 
            {
                // A custom provider takes precedence; otherwise the root entity is used, and null
                // comes back when neither supplies points.
                IProvideChartPointGenerator chartPointProvider = CustomChartPointProvider ?? RootEntity as IProvideChartPointGenerator;

                if (chartPointProvider == null)
                {
                    return null;
                }

                // Generators are looked up by this equalizer's GlobalIndex, so the index must
                // match a slot in the provider.
                return chartPointProvider.EqPointGenerator[GlobalIndex].EqGenerator;
            }
        }

        /// <summary>
        /// Creates the composite response generator.
        /// </summary>
        /// <returns></returns>
        public virtual CompositeFrequencyResponseGenerator CreateCompositeResponseGenerator()
        {
            return new CompositeFrequencyResponseGenerator();
        }

        /// <summary>
        /// Gets the modifier function for the magnitude
        /// </summary>
        public virtual Func<double, double, double> MagnitudeModifierFunction
        {
            get
            {
                if (!IsGainContributeApplied || Gain == null)
                {
                    // With the gain contribute off, the magnitude passes through unchanged.
                    return (frequency, magnitude) => magnitude;
                }

                var shadingProvider = this as IProvideShading;
                IEditableComponent<double> shading = shadingProvider != null ? shadingProvider.ProvideShading : null;

                // Gain and shading are read when the function is called, not when it is built, so
                // the curve follows later edits. Example: magnitude -3 dB, gain 2 dB, shading -1
                // dB gives -2 dB.
                return shading != null
                    ? (frequency, magnitude) => magnitude + Gain.EditableState + shading.EditableState
                    : (Func<double, double, double>)((frequency, magnitude) => magnitude + Gain.EditableState);
            }
        }

        /// <summary>
        /// Gets the modifier function for the phase 
        /// </summary>
        public virtual Func<double, double, double> PhaseModifierFunction
        {
            get
            {
                // Delay adds a linear phase of -360 times delay times frequency, plus 180 degrees
                // when polarity is reversed. Example: a delay of 0.001 at 1000 Hz gives -360
                // degrees; with polarity reversed the total is -180.
                return IsPhaseReverseContributeApplied && IsDelayContributeApplied && Delay != null && Polarity != null
                    ? (Func<double, double, double>)
                    ((frequency, phase) => ((-360) * Delay.EditableState * frequency) + phase + (Polarity.EditableState ? 180 : 0))
                    : IsPhaseReverseContributeApplied && Polarity != null
                        ? (frequency, phase) => phase + (Polarity.EditableState ? 180 : 0)
                        : IsDelayContributeApplied && Delay != null
                            ? (Func<double, double, double>)((frequency, phase) => ((-360) * Delay.EditableState * frequency) + phase)
                            : (frequency, phase) => phase;
            }
        }

        IEditableComponent<double> IProvideDelay.ProvideDelay
        {
            get
            {
                return Delay;
            }
        }

        IEditableComponent<double> IProvideGain.ProvideGain
        {
            get
            {
                return Gain;
            }
        }

        #endregion

        /// <summary>
        /// Reset method
        /// </summary>
        /// <!-- Reviewed -->
        public virtual void Reset()
        {
            if (Gain != null && Gain.StateDetails != null)
            {
                Gain.EditableState = Gain.StateDetails.Default;
            }
            if (Delay != null && Delay.StateDetails != null)
            {
                Delay.EditableState = Delay.StateDetails.Default;
            }
            if (DelayEnable != null && DelayEnable.StateDetails != null)
            {
                DelayEnable.EditableState = DelayEnable.StateDetails.Default;
            }
            if (Polarity != null && Polarity.StateDetails != null)
            {
                Polarity.EditableState = Polarity.StateDetails.Default;
            }

            ResetAllLayers();
        }

        /// <summary>
        /// Resets a specific layer
        /// </summary>
        /// <param name="layer">The layer to reset</param>
        public virtual void ResetLayer(ILayer layer)
        {
            layer.Reset();
        }

        /// <summary>
        /// Resets all layers 
        /// </summary>
        public virtual void ResetAllLayers()
        {
            foreach (ILayer layer in Layers)
            {
                ResetLayer(layer);
            }
        }

        /// <summary>
        /// Synchs the current equalizer on a basedOn equalizer
        /// </summary>
        /// <param name="basedOn">The equalizer to copy</param>
        /// <param name="synchOnlyFilters">If equalizer must change the gain and delay values</param>
        public void Synch(IEqualizer basedOn, bool synchOnlyFilters)
        {
            // A null or rejected source leaves this equalizer unchanged.
            if (basedOn == null || !CanSynchFrom(basedOn))
            {
                return;
            }

            if (!synchOnlyFilters)
            {
                var gain = basedOn as IProvideGain;
                if (gain != null && Gain != null && gain.ProvideGain != null)
                {
                    // Gain and Delay are copied only when both this equalizer and the source
                    // provide them.
                    Gain.EditableState = gain.ProvideGain.EditableState;
                }

                var delay = basedOn as IProvideDelay;
                if (delay != null && Delay != null && delay.ProvideDelay != null)
                {
                    Delay.EditableState = delay.ProvideDelay.EditableState;
                }
            }

            // Read-only layers are skipped on both sides, and the remaining layers are paired by
            // position.
            var cFiltersList = Layers.Where(x => !(x is IReadOnlyLayer)).ToList();
            var aFiltersList = basedOn.Layers.Where(x => !(x is IReadOnlyLayer)).ToList();

            // When the layer counts differ, no layer is synced, but the gain and delay copied
            // above stay applied.
            if (cFiltersList.Count != aFiltersList.Count)
            {
                return;
            }

            for (int i = 0; i < cFiltersList.Count; i++)
            {
                ILayer cLayer = cFiltersList[i];
                ILayer aLayer = aFiltersList[i];

                cLayer.Synch(aLayer);
            }
        }

        /// <summary>
        /// Is processing equal.
        /// This function compares only the processing capabilities of the two equalizers.
        /// E.g.: Filters, Gain, Delay and dynamic equalizers' states.
        /// </summary>
        /// <param name="otherEqualizer">The other equalizer.</param>
        /// <param name="checkOnlyFilters">True to check only the filters belonging to the equalizer.</param>
        /// <returns>True if the two equalizers are equal, false otherwise.</returns>
        public bool IsProcessingEqual(IEqualizer otherEqualizer, bool checkOnlyFilters)
        {
            if (otherEqualizer == null)
            {
                return false;
            }

            if (!checkOnlyFilters)
            {
                var otherGain = otherEqualizer as IProvideGain;
                // An other equalizer without gain or delay never counts as equal when those are
                // compared.
                if (otherGain == null ||
                    (Gain == null) != (otherGain.ProvideGain == null) ||
                    (Gain != null && Gain.EditableState != otherGain.ProvideGain.EditableState))
                {
                    return false;
                }

                var delay = otherEqualizer as IProvideDelay;

                if (delay == null ||
                    (Delay == null) != (delay.ProvideDelay == null) ||
                    (Delay != null && Delay.EditableState != delay.ProvideDelay.EditableState))
                {
                    return false;
                }
            }

            // Layers are compared by position, read-only layers excluded; a different count means
            // not equal.
            var cFiltersList = Layers.Where(x => !(x is IReadOnlyLayer)).ToList();
            var aFiltersList = otherEqualizer.Layers.Where(x => !(x is IReadOnlyLayer)).ToList();

            if (cFiltersList.Count != aFiltersList.Count)
            {
                return false;
            }

            for (int i = 0; i < cFiltersList.Count; i++)
            {
                ILayer cLayer = cFiltersList[i];
                ILayer aLayer = aFiltersList[i];

                if (!cLayer.IsProcessingEqual(aLayer))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Cans synch from.
        /// </summary>
        /// <param name="equalizer">The equalizer.</param>
        /// <returns><c>True if syncing is possible, False otherwise</c></returns>
        protected virtual bool CanSynchFrom(IEqualizer equalizer)
        {
            return true;
        }

        /// <summary>
        /// Called when Level viewer monitoring is started
        /// </summary>
        public virtual void OnMonitoringStarted()
        {
            OnPropertyChanged("FrequencyResponseGenerator");
            OnPropertyChanged("MonitorStarted");
        }

        /// <summary>
        /// Called when Level viewer monitoring is stopped
        /// </summary>
        public virtual void OnMonitoringStopped()
        {
            OnPropertyChanged("FrequencyResponseGenerator");
            OnPropertyChanged("MonitorStopped");
        }
    }
}
