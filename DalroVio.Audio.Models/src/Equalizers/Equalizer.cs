/*
 * Models an equalizer as a container of layers whose frequency response is the layers' combined
 * magnitude and phase, with a global gain and delay (and optional phase reversal) applied on top.
 * The constructor builds the composite generator; Initialize(parent) must then run before layers
 * are added, because it creates the layer list, the gain and delay components and the root-entity
 * subscription. Add, Insert and Remove keep the layer list, the component hierarchy, the merged
 * generators and the enabled-filter total in step. The contribute flags and the gain and delay
 * change callbacks decide which modifier functions the composite generator uses.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Audio.Entities.Features;
using DalroVio.Collections.LinqOverrides;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Extensions;
using DalroVio.Security;

namespace DalroVio.Audio.Models.Equalizers
{
   public abstract class Equalizer :
        FeatureableDynamicComponentContainer,
        IEqualizer,
        IProvideCompositePointGenerator,
        ISupportGlobalIndex,
        IAccessManagedObject,
        IHaveDspLoadLimitations

    {
        #region Fields

        /// <summary>
        /// Delay and phase-reverse contributions are kept equal by their property setters; the
        /// constructor sets all three contribute flags to true.
        /// </summary>
        private bool m_isDelayContributeApplied;

        private bool m_isEnabled;
        private bool m_isGainContributeApplied;
        private bool m_isPhaseReverseContributeApplied;
        private bool m_limitDspLoad;

        /// <summary>
        /// Guards only the mutations of m_layers in Add, Insert and Remove; reads elsewhere do not
        /// take it.
        /// </summary>
        private readonly object m_syncRoot = new object();
        /// <summary>
        /// Stays null until Initialize(parent) runs, so layer operations and counts before that
        /// point fail.
        /// </summary>
        private ThreadSafeObservableCollection<ILayer> m_layers;
        private int m_enabledFiltersCount;
        private bool m_isReadable = true;
        private bool m_isWriteable = true;

        #endregion

        #region Properties

        #region Public Properties

        /// <summary>
        /// Sum of the layers' EnabledFiltersCount, refreshed by updateEnabledFiltersCount whenever
        /// a layer reports that property or the layer set changes.
        /// </summary>
        public int EnabledFiltersCount
        {
            get { return m_enabledFiltersCount; }
            private set
            {
                if (m_enabledFiltersCount == value)
                {
                    return;
                }

                m_enabledFiltersCount = value;
                OnPropertyChanged(nameof(EnabledFiltersCount));
            }
        }

        public bool IsWriteable
        {
            get { return m_isWriteable; }
            protected set
            {
                if (m_isWriteable == value)
                {
                    return;
                }

                m_isWriteable = value;
                OnPropertyChanged(nameof(IsWriteable));
            }
        }

        /// <summary>
        /// Read-only view over m_layers, created in Initialize(parent) so callers can observe but
        /// not edit the list.
        /// </summary>
        public SimpleReadOnlyObservableCollection<ILayer> Layers { get; private set; }

        /// <summary>
        /// Recomputed from the parent chain at the end of Initialize(parent) and whenever the root
        /// entity's Id changes.
        /// </summary>
        public string UniqueId { get; private set; }

        public bool IsReadable
        {
            get { return m_isReadable; }
            protected set
            {
                if (m_isReadable == value)
                {
                    return;
                }

                m_isReadable = value;
                OnPropertyChanged(nameof(IsReadable));
            }
        }

        /// <summary>
        /// Raises a notification carrying the old and new values, only on a real change.
        /// </summary>
        public bool IsEnabled
        {
            get { return m_isEnabled; }
            set
            {
                if (m_isEnabled != value)
                {
                    m_isEnabled = value;
                    OnPropertyChanged(nameof(IsEnabled), !value, value);
                }
            }
        }

        public CompositeFrequencyResponseGenerator FrequencyResponseGenerator { get; private set; }

        /// <summary>
        /// Returns a fresh generator each call, separate from the one held in
        /// FrequencyResponseGenerator.
        /// </summary>
        public CompositeFrequencyResponseGenerator CreateCompositeResponseGenerator()
        {
            return new EqualizerResponseGenerator(this);
        }

        /// <summary>
        /// Each read builds a new function from the current contribute flags rather than returning
        /// a cached one.
        /// </summary>
        public Func<double, double, double> MagnitudeModifierFunction => CreateMagnitudeModifierFunction();

        public Func<double, double, double> PhaseModifierFunction => CreatePhaseModifierFunction();

        #endregion

        #region Protected Properties

        #region Public Properties

        /// <summary>
        /// Gets the Gain component for the global volume
        /// </summary>
        public IEditableComponent<double> Gain { get; private set; }

        /// <summary>
        /// Gets the Delay component for the global delay
        /// </summary>
        public IEditableComponent<double> Delay { get; private set; }

        /// <summary>
        /// Besides notifying, the setter installs a new magnitude modifier so the composite output
        /// gains or loses the global gain term at once.
        /// </summary>
        public bool IsGainContributeApplied
        {
            get { return m_isGainContributeApplied; }
            set
            {
                if (m_isGainContributeApplied == value)
                {
                    return;
                }

                m_isGainContributeApplied = value;
                OnPropertyChanged(nameof(IsGainContributeApplied), !value, value);

                ((CompositePointGenerator)FrequencyResponseGenerator.Magnitude).ModifierFunction = CreateMagnitudeModifierFunction();
            }
        }

        /// <summary>
        /// Setting this also sets IsPhaseReverseContributeApplied to the same value; that setter
        /// calls back here, but the early return ends the cycle once both flags match.
        /// </summary>
        public bool IsDelayContributeApplied
        {
            get { return m_isDelayContributeApplied; }
            set
            {
                if (m_isDelayContributeApplied == value)
                {
                    return;
                }

                m_isDelayContributeApplied = value;
                // Runs before this property's own notification, so listeners see the phase-reverse
                // change first.
                IsPhaseReverseContributeApplied = value;
                OnPropertyChanged(nameof(IsDelayContributeApplied), !value, value);

                ((CompositePointGenerator)FrequencyResponseGenerator.Phase).ModifierFunction = CreatePhaseModifierFunction();
            }
        }

        /// <summary>
        /// Mirror of IsDelayContributeApplied: each setter drives the other, and the equality check
        /// stops the mutual recursion after one round.
        /// </summary>
        public bool IsPhaseReverseContributeApplied
        {
            get { return m_isPhaseReverseContributeApplied; }
            set
            {
                if (m_isPhaseReverseContributeApplied == value)
                {
                    return;
                }

                m_isPhaseReverseContributeApplied = value;
                IsDelayContributeApplied = value;
                OnPropertyChanged(nameof(IsPhaseReverseContributeApplied), !value, value);

                ((CompositePointGenerator)FrequencyResponseGenerator.Phase).ModifierFunction = CreatePhaseModifierFunction();
            }
        }

        #endregion

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Fields are assigned directly instead of through the properties so no notifications fire
        /// and no modifier functions are built during construction.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Usage",
            "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected Equalizer() : base(null, null, null)
        {
            // Created before any layer can be added, because MergeGenerators and the contribute
            // setters cast its Magnitude and Phase parts.
            FrequencyResponseGenerator = new EqualizerResponseGenerator(this);
            m_isGainContributeApplied = true;
            m_isDelayContributeApplied = true;
            m_isPhaseReverseContributeApplied = true;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Layers raise a property with the same name as this one; any such change triggers a full
        /// recount.
        /// </summary>
        private void layer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(EnabledFiltersCount))
            {
                updateEnabledFiltersCount();
            }
        }

        private void updateEnabledFiltersCount()
        {
            // An empty list gives 0; for example, layers with 2 and 3 enabled filters give 5.
            EnabledFiltersCount = m_layers.Count <= 0 ? 0 : m_layers.Sum(x => x.EnabledFiltersCount);
        }

        #endregion

        #region Public methods

        #region IEqualizer Members

        /// <summary>
        /// Order matters: the parent is set first so FindParent can walk up, the list exists before
        /// InitializeChildren runs, and the unique id is built last once the parent chain is in
        /// place.
        /// </summary>
        public void Initialize(IComponentContainer parent)
        {
            if (null == parent)
            {
                throw new ArgumentNullException(nameof(parent));
            }
            SetParent(parent);

            m_layers = new ThreadSafeObservableCollection<ILayer>();
            Layers = m_layers.AsReadOnlyObservable<ILayer>();
            // Assigned to the field so no change notification fires during setup.
            m_isEnabled = true; //default for new equalizers

            Initialize();
            InitializeComponents();
            InitializeChildren();

            var rootEntity = this.FindParent<IEntity>();
            if (null != rootEntity)
            {
                // Removing before adding keeps a single subscription if Initialize is called more
                // than once.
                rootEntity.PropertyChanged -= RootEntity_PropertyChanged;
                rootEntity.PropertyChanged += RootEntity_PropertyChanged;
            }

            UniqueId = GenerateEqualizerUniqueId();
        }

        private void RootEntity_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Keeps the id tied to the device: it is regenerated whenever the root entity's
            // Id changes.
            if (e.PropertyName.Equals(nameof(IEntity.Id)))
            {
                UpdateUniqueId();
            }
        }

        protected virtual string GetEqualizerName() => "Equalizer";

        /// <summary>
        /// Uses the parent's one-based user index when the parent supports a global index,
        /// otherwise channel 1.
        /// </summary>
        protected virtual int GetChannelNumber()
        {
            if (((IComponentContainer)this).Parent is ISupportGlobalIndex indexableComponentContainer)
            {
                return indexableComponentContainer.GlobalIndexForUser;
            }

            return 1;
        }

        /// <summary>
        /// Format is "Name.Channel." followed by each container name up to and including the first
        /// IEntity, then that entity's Id. Example: "Equalizer.1.Device.42" for a direct
        /// entity parent with id 42. With no entity in the chain, the id ends with a dot.
        /// </summary>
        protected string GenerateEqualizerUniqueId()
        {
            // For example, name "Equalizer" and channel 1 produce the prefix "Equalizer.1.".
            var uniqueId = String.Format("{0}.{1}.", GetEqualizerName(), GetChannelNumber());

            IComponentContainer parent = ((IComponentContainer)this).Parent; // get the device
            while (parent != null)
            {
                uniqueId += parent.ContainerName + ".";
                if (parent is IEntity)
                {
                    uniqueId += (parent as IEntity).Id;
                    break;
                }

                parent = parent.Parent;
            }

            return uniqueId;
        }

        public void UpdateUniqueId()
        {
            UniqueId = GenerateEqualizerUniqueId();
        }

        #endregion

        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Usage",
            "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected virtual void Initialize()
        {
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Usage",
            "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected virtual void InitializeComponents()
        {
            // Gain and Delay come from the abstract factories; each callback below reads the
            // contribute flag at the time of the change, so disabling a contribution stops further
            // updates.
            Gain = CreateGainComponent();
            Delay = CreateDelayComponent();

            //Modifying the FrequencyResponse.MagnitudePoints and PhasePoints when
            //Gain or Delay changes
            Gain.ExecuteOnEditableStateChanged((s, e) =>
            {
                if (m_isGainContributeApplied)
                {
                    ((CompositePointGenerator)FrequencyResponseGenerator.Magnitude).ModifierFunction = CreateMagnitudeModifierFunction();
                }
            });
            Delay.ExecuteOnEditableStateChanged((s, e) =>
            {
                if (m_isDelayContributeApplied)
                {
                    ((CompositePointGenerator)FrequencyResponseGenerator.Phase).ModifierFunction = CreatePhaseModifierFunction();
                }
            });
            // Registered after the callbacks are attached, so the components join the container
            // already wired.
            AddComponent(Gain);
            AddComponent(Delay);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Usage",
            "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected virtual void InitializeChildren()
        {
            // Each layer already in the list is cast to the concrete Layer type and initialized
            // with this equalizer.
            foreach (var layer in m_layers)
            {
                ((Layer)layer)._Initialize(this);
            }
        }

        /// <summary>
        /// Any exception from GetStateDetails is swallowed and reported as false with a default
        /// value.
        /// </summary>
        public bool TryGetStateDetails<T>(StateDescriptor descriptor, out T details) where T : IStateDetails
        {
            try
            {
                T res = GetStateDetails<T>(descriptor);
                details = res;
                return true;
            }
            catch (System.Exception)
            {
                details = default(T);
                return false;
            }
        }

        public abstract T GetStateDetails<T>(StateDescriptor descriptor) where T : IStateDetails;

        /// <summary>
        /// Rejects a layer that already has an equalizer or is already listed; on success the layer
        /// is initialized, listed, attached as a child, merged into the response, notified and
        /// watched for filter count changes, in that order.
        /// </summary>
        protected void Add(Layer layer)
        {
            if (null != layer.Equalizer)
            {
                throw new InvalidOperationException("The layer is already owned by another equalizer");
            }
            if (m_layers.Contains(layer))
            {
                throw new InvalidOperationException("The layer is already present");
            }

            // Initialized before being listed, so observers of Layers never see an uninitialized
            // layer.
            layer._Initialize(this);

            lock (m_syncRoot)
            {
                m_layers.Add(layer);
            }

            // attach the layer into the component  hierarchy
            AddChild(layer);

            // merges the generators
            MergeGenerators(layer);

            OnAdded(layer);
            layer._Added();

            // Subscribed last, then the total is recomputed to include the new layer's count.
            layer.PropertyChanged += layer_PropertyChanged;
            updateEnabledFiltersCount();
        }

        /// <summary>
        /// Same checks and steps as Add, but the layer goes at the given position; an out-of-range
        /// index is left to the collection to reject.
        /// </summary>
        protected void Insert(int index, Layer layer)
        {
            if (null != layer.Equalizer)
            {
                throw new InvalidOperationException("The layer is already owned by another equalizer");
            }
            if (m_layers.Contains(layer))
            {
                throw new InvalidOperationException("The layer is already present");
            }

            layer._Initialize(this);

            lock (m_syncRoot)
            {
                m_layers.Insert(index, layer);
            }

            // attach the layer into the component  hierarchy
            AddChild(layer);

            // merges the generators
            MergeGenerators(layer);

            OnAdded(layer);
            layer._Added();

            layer.PropertyChanged += layer_PropertyChanged;
            updateEnabledFiltersCount();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Usage",
            "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected virtual void OnAdded(Layer layer)
        {
        }

        /// <summary>
        /// The layer's magnitude and phase generators become inputs of the equalizer's composite
        /// ones, so its response is combined with the others.
        /// </summary>
        private void MergeGenerators(Layer layer)
        {
            ((CompositePointGenerator)FrequencyResponseGenerator.Magnitude).Add(layer.FrequencyResponseGenerator.Magnitude);
            ((CompositePointGenerator)FrequencyResponseGenerator.Phase).Add(layer.FrequencyResponseGenerator.Phase);
        }

        /// <summary>
        /// Returns false, with no other effect than dropping the handler, when the layer is not in
        /// the list; otherwise undoes Add in roughly reverse order.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Usage",
            "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected virtual bool Remove(Layer layer)
        {
            bool removed;
            lock (m_syncRoot)
            {
                removed = m_layers.Remove(layer);
            }
            // Unsubscribed even when the layer was not present, which is harmless because removing
            // an absent handler does nothing.
            layer.PropertyChanged -= layer_PropertyChanged;

            if (!removed)
            {
                return false;
            }

            UnmergeGenerators(layer);

            OnRemoved(layer);

            RemoveChild(layer);
            // Called after the layer is detached from the hierarchy, as the final notification to
            // the layer.
            layer._Removed();

            updateEnabledFiltersCount();

            return true;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Usage",
            "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected virtual void OnRemoved(Layer layer)
        {
        }

        private void UnmergeGenerators(Layer layer)
        {
            ((CompositePointGenerator)FrequencyResponseGenerator.Magnitude).Remove(
                layer.FrequencyResponseGenerator.Magnitude);
            ((CompositePointGenerator)FrequencyResponseGenerator.Phase).Remove(
                layer.FrequencyResponseGenerator.Phase);
        }

        /// <summary>
        /// Throws on a null predicate; returns the first match in layer order, then filter order
        /// within each layer.
        /// </summary>
        public bool TryGetFilter<T>(Predicate<T> predicate, out T filter)
            where T : IFilter
        {
            if (predicate == null)
            {
                throw new ArgumentNullException(nameof(predicate));
            }

            // search in the layers
            filter = m_layers.SelectMany(layer => layer.Filters.OfType<T>().Where(f => predicate(f))).FirstOrDefault();

            return null != filter;
        }

        /// <summary>
        /// Counts every filter in every layer, enabled or not.
        /// </summary>
        public int GetFiltersCount()
        {
            var tot = 0;
            foreach (var layer in m_layers)
            {
                tot += layer.Filters.Count;
            }
            return tot;
        }

        #endregion

        #region Protected Methods

        #region ComponentContainer members
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Usage",
            "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected override void DisposeComponents()
        {
            // The generator is disposed first, then the root-entity and layer handlers are
            // detached so those objects stop calling back into this one, and finally the base
            // disposal runs.
            FrequencyResponseGenerator.Dispose();

            var rootEntity = this.FindParent<IEntity>();
            if (null != rootEntity)
            {
                rootEntity.PropertyChanged -= RootEntity_PropertyChanged;
            }

            foreach (var layer in m_layers)
            {
                layer.PropertyChanged -= layer_PropertyChanged;
            }

            base.DisposeComponents();
        }

        protected abstract IEditableComponent<double> CreateGainComponent();

        protected abstract IEditableComponent<double> CreateDelayComponent();

        /// <summary>
        /// The lambda reads Gain's current state on each call, so a magnitude of -3 with a gain of
        /// 2 yields -1.
        /// </summary>
        protected virtual Func<double, double, double> CreateMagnitudeModifierFunction()
        {
            if (m_isGainContributeApplied)
            {
                return (frequency, magnitude) => magnitude + Gain.EditableState;
            }
            return (frequency, magnitude) => magnitude;
        }

        /// <summary>
        /// The delay term is -360 times delay times frequency; for example, a delay state of 0.001
        /// at frequency 1000 subtracts 360 from the phase, and an active phase reverse adds 180.
        /// </summary>
        protected virtual Func<double, double, double> CreatePhaseModifierFunction()
        {
            if (m_isPhaseReverseContributeApplied && IsDelayContributeApplied)
            {
                return (frequency, phase) => (-360 * Delay.EditableState * frequency) + phase +
                                             (GetPhaseReverseStatus() ? 180 : 0);
            }
            if (m_isPhaseReverseContributeApplied)
            {
                return (frequency, phase) => (phase + (GetPhaseReverseStatus() ? 180 : 0));
            }
            if (m_isDelayContributeApplied)
            {
                return (frequency, phase) => (-360 * Delay.EditableState * frequency) + phase;
            }
            return (frequency, phase) => phase;
        }

        /// <summary>
        /// The base equalizer never reverses phase; overrides supply the real state.
        /// </summary>
        protected virtual bool GetPhaseReverseStatus()
        {
            return false;
        }
        protected override string GetContainerName() => "Equalizer";

        protected override string GetContainerDescription() => "The equalizer";

        #endregion

        #region IAccessManagedObject members        

        /// <summary>
        /// Both the ACL id and description use the container name, so they match unless
        /// GetContainerName is overridden.
        /// </summary>
        public string AclObjectId => GetContainerName();

        public string ObjectDescription => GetContainerName();

        /// <summary>
        /// Null when the parent does not take part in access management.
        /// </summary>
        public IAccessManagedObject AclParent => ((IComponentContainer)this).Parent as IAccessManagedObject;

        /// <summary>
        /// Passes the Write access mode to the Check extension for this object.
        /// </summary>
        public bool IsEditable => this.Check((int)AccessModes.Write);

        #endregion

        /// <summary>
        /// Notifies only when the value actually changes.
        /// </summary>
        public bool LimitDspLoad
        {
            get { return m_limitDspLoad; }
            set
            {
                if (value == m_limitDspLoad)
                {
                    return;
                }

                m_limitDspLoad = value;
                OnPropertyChanged(nameof(LimitDspLoad));
            }
        }

        #region EndProduct specific

        public virtual int GlobalIndex { get; set; }

        /// <summary>
        /// One-based form of GlobalIndex; an index of 0 is shown to users as 1, and
        /// GetChannelNumber of a child equalizer reads this value.
        /// </summary>
        public int GlobalIndexForUser => GlobalIndex + 1;

        /// <summary>
        /// Gain and delay return to their declared defaults before the layers are reset.
        /// </summary>
        public virtual void Reset()
        {
            Gain.EditableState = Gain.StateDetails.Default;
            Delay.EditableState = Delay.StateDetails.Default;

            ResetAllLayers();
        }

        public virtual void ResetLayer(ILayer layer)
        {
            layer.Reset();
        }

        public virtual void ResetAllLayers()
        {
            // Goes through the virtual ResetLayer so overrides can change how each layer is reset.
            foreach (var layer in Layers)
            {
                ResetLayer(layer);
            }
        }

        /// <summary>
        /// Gets if the processing of this equalizer is the same as the other one: gain and delay
        /// (unless checkOnlyFilters), then the editable layers matched by position.
        /// </summary>
        public bool IsProcessingEqual(IEqualizer otherEqualizer, bool checkOnlyFilters)
        {
            // A null equalizer is never equal.
            if (otherEqualizer == null)
            {
                return false;
            }
            if (!checkOnlyFilters)
            {
                // When the other object is not an Equalizer, its gain and delay read as null, so
                // the check fails unless this equalizer's Gain and Delay are also null.
                var other = otherEqualizer as Equalizer;
                if (!Equals(Gain?.EditableState, other?.Gain?.EditableState) ||
                    !Equals(Delay?.EditableState, other?.Delay?.EditableState))
                {
                    return false;
                }
            }
            // Read-only layers are excluded from both sides before layers are paired by position.
            var ourLayers = Layers.Where(x => !(x is IReadOnlyLayer)).ToList();
            var otherLayers = otherEqualizer.Layers.Where(x => !(x is IReadOnlyLayer)).ToList();
            if (ourLayers.Count != otherLayers.Count)
            {
                return false;
            }
            for (int i = 0; i < ourLayers.Count; i++)
            {
                if (!ourLayers[i].IsProcessingEqual(otherLayers[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Synchronizes this equalizer on the given one: gain and delay (unless synchOnlyFilters),
        /// then the editable layers, only when their counts match.
        /// </summary>
        public void Sync(IEqualizer basedOn, bool synchOnlyFilters)
        {
            // A null source leaves this equalizer unchanged.
            if (basedOn == null)
            {
                return;
            }
            var other = basedOn as Equalizer;
            // Gain and delay are only copied from another Equalizer; any other IEqualizer only
            // supplies layers.
            if (!synchOnlyFilters && other != null)
            {
                if (Gain != null && other.Gain != null)
                {
                    Gain.EditableState = other.Gain.EditableState;
                }
                if (Delay != null && other.Delay != null)
                {
                    Delay.EditableState = other.Delay.EditableState;
                }
            }
            var ourLayers = Layers.Where(x => !(x is IReadOnlyLayer)).ToList();
            var theirLayers = basedOn.Layers.Where(x => !(x is IReadOnlyLayer)).ToList();
            // A count mismatch leaves all layers untouched, though gain and delay may already have
            // been copied above.
            if (ourLayers.Count != theirLayers.Count)
            {
                return;
            }
            for (int i = 0; i < ourLayers.Count; i++)
            {
                ourLayers[i].Sync(theirLayers[i]);
            }
        }

        #endregion

        #endregion
    }
}
