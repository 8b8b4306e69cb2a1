/*
 * Base equalizer block that holds an ordered list of layers, each with filters, plus optional
 * gain, delay, delay-enable and polarity components that only the four-argument constructor sets.
 * Layers come and go only through Add and Remove, which attach the layer to the block tree and
 * keep the summed enabled-filter count current through each layer's change notifications.
 * InnerInitialize lets derived classes build components and children and then builds UniqueId from
 * the parent chain; AfterInnerInitialize mirrors the locking state into IsReadable and
 * IsWriteable. The magnitude and phase modifier functions fold gain, shading, delay and polarity
 * into a value, while Sync, IsProcessingEqual and Reset act on those components and on the
 * non-read-only layers in order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using IReadOnlyLayer = DalroVio.Audio.Common.Equalizers.Interfaces.IReadOnlyLayer;
using ILayer = DalroVio.Audio.Common.Equalizers.Interfaces.ILayer;
using IFilter = DalroVio.Audio.Common.Equalizers.Interfaces.IFilter;
using IEqualizer = DalroVio.Audio.Common.Equalizers.Interfaces.IEqualizer;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.BaseImplementations;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using DalroVio.Extensions;
using IComponent = DalroVio.Entities.Components.IComponent;

namespace DalroVio.Audio.Common.Equalizers
{
    public abstract class Equalizer : LockableBlockBase, ISupportCopyPaste, ISupportImportExport, IProvideContextTag,
        IEqualizer, IProvideCompositePointGenerator, IProvideGain, IProvideDelay, IProvidePolarity,
        IMonitoringAware, IProvideCustomFirLibrary
    {
        #region Nested Types

        /// <summary>
        /// Capability keys a caller can pass to GetCapabilityInfo; the base implementation answers
        /// only Filters, and any other key is reported unavailable unless a derived equalizer
        /// overrides the method.
        /// </summary>
        public enum CapabilitiesEnum
        {
            /// <summary>
            /// Has filters
            /// </summary>
            Filters,

            /// <summary>
            /// Can be set in graphic mode (opposed to raw mode)
            /// </summary>
            GraphicModeAvailable,

            GraphicModeFilters,
            MaxFiltersReachable,
            LinkAble,
            CancelAvailable,
            ADMemory,
            DspMemory,
            CustomFIRLen255,
            MaxMainFilterPerLayer
        }

        #endregion Nested Types

        #region Constructors

        protected Equalizer(string blockId, IComponentContainer parent)
            : this(blockId, new List<IComponent>(), parent)
        {
        }

        protected Equalizer(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
            : base(blockId, components, parent, null, null)
        {
            // Layers is built as a read-only view over m_layers, so outside code sees every Add
            // and Remove but can change the list only through those two methods.
            m_customFIRWrappers = new List<CustomFIRWrapper>();
            m_layers = new ThreadSafeObservableCollection<ILayer>();
            Layers = m_layers.AsReadOnlyObservable();

            // The monitor manager is given this instance and supplies the
            // FrequencyResponseGenerator property, so it is created in the constructor before any
            // caller can read it.
            MonitorManager = new EqualizerMonitorManager(this);
            m_isReadable = true;
            m_isWriteable = true;
        }

        protected Equalizer(string blockId, IComponentContainer parent, IEditableComponent<double> gain,
                            IEditableComponent<double> delay, IEditableComponent<bool> delayEnable,
                            IEditableComponent<bool> polarity)
            : this(blockId, new List<IComponent>(), parent)
        {
            // These get-only components can only be set in a constructor; the other two
            // constructors leave all four null, which is why every use of Gain, Delay, DelayEnable
            // and Polarity checks for null first.
            Gain = gain;
            Delay = delay;
            DelayEnable = delayEnable;
            Polarity = polarity;
        }

        #endregion Constructors

        #region Fields

        /// <summary>
        /// Library of custom FIR wrappers for this equalizer; entries are unique by Equals, because
        /// AddCustomFIRWrapperToLibrary rejects duplicates.
        /// </summary>
        private readonly List<CustomFIRWrapper> m_customFIRWrappers;
        /// <summary>
        /// The only writable layer store; Add and Remove are the only code that changes it.
        /// </summary>
        private readonly ThreadSafeObservableCollection<ILayer> m_layers;
        private int m_enabledFiltersCount;
        /// <summary>
        /// The three contribute flags start true and are kept equal by the coupled setters of
        /// IsDelayContributeApplied and IsPhaseReverseContributeApplied.
        /// </summary>
        private bool m_isDelayContributeApplied = true;
        private bool m_isGainContributeApplied = true;
        private bool m_isPhaseReverseContributeApplied = true;
        private bool m_isReadable;
        private bool m_isWriteable;

        #endregion Fields

        #region Abstract Methods

        public abstract Filter GenerateFilter(string filterId, Layer layer);

        public abstract SimpleObservableCollection<EqualizerWrapper> GetOthersEq();

        #endregion Abstract Methods

        #region Properties

        /// <summary>
        /// Sum of the layers' EnabledFiltersCount values, recomputed by updateEnabledFiltersCount
        /// after Add, after Remove and whenever a layer reports a change to its own count; it
        /// raises a notification only when the value changes.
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
                OnPropertyChanged("EnabledFiltersCount");
            }
        }

        /// <summary>
        /// Returns true when the delay should be applied in all transfer functions, false otherwise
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

                // Delay and polarity are switched together: setting one sets the other, and the
                // equality check at the top ends the mutual call once both hold the new value.
                m_isDelayContributeApplied = value;
                IsPhaseReverseContributeApplied = value;
                OnPropertyChanged("IsDelayContributeApplied");
            }
        }

        /// <summary>
        /// Returns true when the gain should be applied in all transfer functions, false otherwise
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
                OnPropertyChanged("IsGainContributeApplied");
            }
        }

        /// <summary>
        /// Returns true when the polarity reverse should be applied in all transfer functions, false otherwise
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
                // Mirrors the delay setter; the early return in each setter stops the two from
                // calling each other forever.
                IsDelayContributeApplied = value;
                OnPropertyChanged("IsPhaseReverseContributeApplied");
            }
        }

        public bool IsReadable
        {
            get { return m_isReadable; }
            private set
            {
                if (m_isReadable == value)
                {
                    return;
                }

                m_isReadable = value;
                OnPropertyChanged("IsReadable");
            }
        }

        public bool IsWriteable
        {
            get { return m_isWriteable; }
            private set
            {
                if (m_isWriteable == value)
                {
                    return;
                }

                m_isWriteable = value;
                OnPropertyChanged("IsWriteable");
            }
        }

        public SimpleReadOnlyObservableCollection<ILayer> Layers { get; }

        public CompositeFrequencyResponseGenerator FrequencyResponseGenerator => MonitorManager.ResponseGenerator;

        /// <summary>
        /// The returned lambda reads Gain and shading when it is invoked, not when the property is
        /// read, so later edits to them show up in a function that was fetched earlier. Example:
        /// magnitude 3, gain 2, shading -1 gives 4; when the gain contribution is switched off or
        /// Gain is null, the magnitude comes back unchanged and shading is ignored as well.
        /// </summary>
        public virtual Func<double, double, double> MagnitudeModifierFunction
        {
            get
            {
                if (IsGainContributeApplied && Gain != null)
                {
                    var shadingProvider = this as IProvideShading;
                    if (shadingProvider != null)
                    {
                        var shading = shadingProvider.ProvideShading;
                        if (shading != null)
                        {
                            return ((frequency, magnitude) => magnitude + Gain.EditableState + shading.EditableState);
                        }
                    }

                    return ((frequency, magnitude) => magnitude + Gain.EditableState);
                }
                return ((frequency, magnitude) => magnitude);
            }
        }

        /// <summary>
        /// Adds the phase of a pure delay, -360 × delay × frequency, and 180 when polarity is
        /// reversed. Example: delay 0.001, frequency 250, phase 10, polarity reversed gives -90 +
        /// 10 + 180 = 100. The two flags are kept equal, so the second and third branches are
        /// reached only when Delay or Polarity is null.
        /// </summary>
        public virtual Func<double, double, double> PhaseModifierFunction
        {
            get
            {
                if (IsPhaseReverseContributeApplied && IsDelayContributeApplied && Delay != null &&
                    Polarity != null)
                {
                    return ((frequency, phase) => -360.0 * Delay.EditableState * frequency + phase +
                                                  (Polarity.EditableState ? 180.0 : 0));
                }

                if (IsPhaseReverseContributeApplied && Polarity != null)
                {
                    return ((frequency, phase) => phase + (Polarity.EditableState ? 180.0 : 0.0));
                }

                if (IsDelayContributeApplied && Delay != null)
                {
                    return ((frequency, phase) => -360.0 * Delay.EditableState * frequency + phase);
                }

                return ((frequency, phase) => phase);
            }
        }

        /// <summary>
        /// Text tag that identifies the context of this equalizer; only this class and derived
        /// classes can set it.
        /// </summary>
        public string ContextTag { get; protected set; }

        IEditableComponent<double> IProvideDelay.ProvideDelay => Delay;

        IEditableComponent<double> IProvideGain.ProvideGain => Gain;

        public IEditableComponent<bool> Polarity { get; }

        /// <summary>
        /// Set only by UpdateUniqueId, which InnerInitialize calls and which runs again whenever
        /// the root entity reports a change to its UniqueId.
        /// </summary>
        public string UniqueId { get; private set; }

        public IEditableComponent<double> Delay { get; }

        public IEditableComponent<bool> DelayEnable { get; }

        public IEditableComponent<double> Gain { get; }

        public bool IsGroupEqualizer { get; set; }

        public EqualizerMonitorManager MonitorManager { get; }

        #endregion Properties

        #region Eventhandlers

        /// <summary>
        /// Forwards a layer's change in its own enabled-filter count to this equalizer's total; no
        /// other layer property triggers a recount.
        /// </summary>
        private void Layer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EnabledFiltersCount")
            {
                updateEnabledFiltersCount();
            }
        }

        /// <summary>
        /// Runs on every locking-state property change, whatever the property name: a Hidden lock
        /// makes the equalizer unreadable, and it stays writable only while the lock is Unlocked or
        /// Partial_IO.
        /// </summary>
        private void lockingState_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var lockedEq = this as ISupportLockProcessArea;
            if (lockedEq != null)
            {
                IsReadable = lockedEq.LockingState.EditableLocking != LockingType.Hidden;
                IsWriteable =
                    lockedEq.LockingState.EditableLocking == LockingType.Unlocked ||
                    lockedEq.LockingState.EditableLocking == LockingType.Partial_IO;
            }
        }

        private void RootEntity_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "UniqueId")
            {
                UpdateUniqueId();
            }
        }

        #endregion Eventhandlers

        #region Methods

        /// <summary>
        /// What the equalizer can do for the given capability (<see cref="CapabilitiesEnum"/> or a
        /// model's own): here it has filters when a layer holds any; every other capability is
        /// unavailable until a model's equalizer declares it in an override.
        /// </summary>
        public virtual ICapabilityBag GetCapabilityInfo(Enum capabilityType)
        {
            // The constant pattern matches only a boxed CapabilitiesEnum.Filters, so a value of
            // another enum type with the same number is not taken for it; Filters counts as
            // available when at least one layer holds a filter.
            var available = capabilityType is CapabilitiesEnum.Filters && Layers.Any(layer => layer.Filters.Count > 0);
            return new CapabilityBag { Type = capabilityType, Available = available };
        }

        /// <summary>
        /// Returns the first free "suffix.N", counting N up from 0. The loop tries Count + 1
        /// candidates and at most Count are taken, so a free one is always found. Example: existing
        /// ids "L.0" and "L.2" with suffix "L" give "L.1".
        /// </summary>
        protected string GenerateLayerIdentifier(string suffix)
        {
            var ids = new List<string>();
            foreach (Layer layer in Layers)
            {
                ids.Add(layer.Id);
            }
            ids.Sort();
            string toReturn = null;
            for (int index = 0; index <= ids.Count; index++)
            {
                string tmp = suffix + "." + index;
                if (!ids.Contains(tmp))
                {
                    toReturn = tmp;
                    break;
                }
            }
            return toReturn;
        }

        /// <summary>
        /// Parent is set before the layer joins the collection and the block tree, so collection
        /// observers and OnAdded see a layer that is already attached; the recount comes after
        /// subscribing, so the new layer's filters are included.
        /// </summary>
        protected void Add(Layer layer)
        {
            layer.SetParent(this);
            m_layers.Add(layer);

            AddBlock(layer);
            OnAdded(layer);
            layer._Added();
            layer.PropertyChanged += Layer_PropertyChanged;
            updateEnabledFiltersCount();
        }

        protected override void AfterInnerInitialize()
        {
            base.AfterInnerInitialize();
            var eqWithLockingState = this as ISupportLockProcessArea;
            if (eqWithLockingState != null)
            {
                // Removing the handler before adding it keeps a single subscription if
                // initialization runs more than once.
                eqWithLockingState.LockingState.PropertyChanged -= lockingState_PropertyChanged;
                eqWithLockingState.LockingState.PropertyChanged += lockingState_PropertyChanged;
                IsReadable = eqWithLockingState.LockingState.EditableLocking != LockingType.Hidden;
                IsWriteable =
                    eqWithLockingState.LockingState.EditableLocking == LockingType.Unlocked ||
                    eqWithLockingState.LockingState.EditableLocking == LockingType.Partial_IO;
            }
        }

        /// <summary>
        /// Hook that Sync checks before copying anything; the base accepts every source equalizer.
        /// </summary>
        protected virtual bool CanSynchFrom(IEqualizer equalizer)
        {
            return true;
        }

        /// <summary>
        /// Detaches from the root entity and locking state so they no longer call into this
        /// instance, then disposes the monitor manager before base disposal.
        /// </summary>
        protected override void DisposeComponents()
        {
            var rootEntity = RootEntity;
            if (rootEntity != null)
            {
                rootEntity.PropertyChanged -= RootEntity_PropertyChanged;
            }

            var eqWithLockingState = this as ISupportLockProcessArea;
            if (eqWithLockingState != null)
            {
                eqWithLockingState.LockingState.PropertyChanged -= lockingState_PropertyChanged;
            }
            MonitorManager.Dispose();
            base.DisposeComponents();
        }

        /// <summary>
        /// Builds name.channel. and then walks up the parents, appending each container name. It
        /// stops at the first IEntity and appends that entity's Id. If no IEntity is found,
        /// the id ends with a trailing dot.
        /// </summary>
        protected string GenerateEqualizerUniqueId()
        {
            // Example: with name "Equalizer", channel 1, a parent container named "Out" that is
            // not an entity, and above it an entity container named "Amp" with Id "7", the result
            // is "Equalizer.1.Out.Amp.7".
            string tmp = GetEqualizerName() + "." + GetChannelNumber().ToString() + ".";
            IComponentContainer unihpuParent = Parent;
            while (unihpuParent != null)
            {
                tmp = tmp + unihpuParent.ContainerName + ".";
                var container = unihpuParent as IEntity;
                if (container != null)
                {
                    tmp += container.Id;
                    break;
                }
                unihpuParent = unihpuParent.Parent;
            }
            return tmp;
        }

        /// <summary>
        /// Uses the user-facing global index of the parent when the parent provides one; otherwise
        /// the channel is 1.
        /// </summary>
        protected virtual int GetChannelNumber()
        {
            var blockProvidingGlobalIndex = Parent as ISupportGlobalIndex;
            if (blockProvidingGlobalIndex != null)
            {
                return blockProvidingGlobalIndex.GlobalIndexForUser;
            }
            return 1;
        }

        protected virtual string GetEqualizerName()
        {
            return "Equalizer";
        }

        protected virtual void InitializeChildren()
        {
        }

        protected virtual void InitializeComponents()
        {
        }

        /// <summary>
        /// Components are built before children, and the unique id is computed last, once the
        /// parent chain is in place.
        /// </summary>
        protected override void InnerInitialize()
        {
            base.InnerInitialize();
            InitializeComponents();
            InitializeChildren();
            var rootEntity = RootEntity;
            if (rootEntity != null)
            {
                // Unsubscribing first keeps repeated initialization from adding the root-entity
                // handler twice.
                rootEntity.PropertyChanged -= RootEntity_PropertyChanged;
                rootEntity.PropertyChanged += RootEntity_PropertyChanged;
            }

            UpdateUniqueId();
        }

        protected virtual void OnAdded(Layer layer)
        {
        }

        protected virtual void OnRemoved(Layer layer)
        {
        }

        /// <summary>
        /// Undoes Add in roughly reverse order and recounts enabled filters afterwards; the result
        /// is true in every case, so it does not tell whether the layer was present.
        /// </summary>
        protected virtual bool Remove(Layer layer)
        {
            m_layers.Remove(layer);
            RemoveBlock(layer);
            OnRemoved(layer);
            layer._Removed();
            layer.PropertyChanged -= Layer_PropertyChanged;
            updateEnabledFiltersCount();
            return true;
        }

        /// <summary>
        /// Only Gain's editable value is reset to its default; Reset calls this first, and derived
        /// classes may override it.
        /// </summary>
        protected virtual void resetGain()
        {
            if (Gain?.StateDetails != null)
            {
                Gain.EditableState = Gain.StateDetails.Default;
            }
        }

        protected virtual void syncGain(IProvideGain provideGain)
        {
            // Copied only when both this equalizer and the source have a gain component.
            if (provideGain?.ProvideGain != null && Gain != null)
            {
                Gain.EditableState = provideGain.ProvideGain.EditableState;
            }
        }

        /// <summary>
        /// The sum covers read-only layers too, and an empty list gives 0.
        /// </summary>
        private void updateEnabledFiltersCount()
        {
            EnabledFiltersCount = m_layers.Count > 0 ? m_layers.Sum(x => x.EnabledFiltersCount) : 0;
        }

        #endregion Methods

        #region IProvideCustomFirLibrary

        /// <summary>
        /// Uses Equals to detect a wrapper that is already present and returns false without adding
        /// it again.
        /// </summary>
        public virtual bool AddCustomFIRWrapperToLibrary(CustomFIRWrapper wrapper)
        {
            if (m_customFIRWrappers.Contains(wrapper))
            {
                return false;
            }

            m_customFIRWrappers.Add(wrapper);
            return true;
        }

        public IEnumerable<CustomFIRWrapper> GetCustomFIRWrappersLibrary()
        {
            // Returns a read-only wrapper around the live list, so later additions and removals
            // are visible through it.
            return m_customFIRWrappers.AsReadOnly();
        }

        public bool RemoveCustomFIRWrapperFromLibrary(CustomFIRWrapper wrapper)
        {
            // False when the wrapper is not in the library.
            return m_customFIRWrappers.Remove(wrapper);
        }

        #endregion IProvideCustomFirLibrary

        #region IProvideLayeredEqualizerComponents

        public void UpdateUniqueId()
        {
            UniqueId = GenerateEqualizerUniqueId();
        }
        #endregion IProvideLayeredEqualizerComponents

        #region IProvideCustomEqualizer

        /// <summary>
        /// Counts every filter in every layer, including disabled ones and those in read-only
        /// layers, unlike EnabledFiltersCount.
        /// </summary>
        public int GetFiltersCount()
        {
            int count = 0;
            foreach (ILayer layer in m_layers)
            {
                count += layer.Filters.Count;
            }
            return count;
        }

        /// <summary>
        /// Gets if the processing of current equalizer is the same of the other given
        /// </summary>
        /// <param name="otherEqualizer">The other equalizer</param>
        /// <param name="checkOnlyFilters">When true, gain and delay are not compared</param>
        /// <returns><value>true</value> if the two equalizers are the same, <value>false</value> otherwise</returns>
        public bool IsProcessingEqual(IEqualizer otherEqualizer, bool checkOnlyFilters)
        {
            if (otherEqualizer == null)
            {
                return false;
            }
            if (!checkOnlyFilters)
            {
                // Equals on nullable doubles treats two missing components as equal, so two
                // equalizers without a gain match, while one with a gain and one without do not.
                double? gain = Gain?.EditableState;
                double? otherGain = (otherEqualizer as IProvideGain)?.ProvideGain?.EditableState;
                if (!Equals(gain, otherGain))
                {
                    return false;
                }
                double? delay = Delay?.EditableState;
                double? otherDelay = (otherEqualizer as IProvideDelay)?.ProvideDelay?.EditableState;
                if (!Equals(delay, otherDelay))
                {
                    return false;
                }
            }
            // Read-only layers are left out on both sides, and the remaining layers are paired by
            // position, so the same layers in a different order compare as different.
            List<ILayer> ourLayers = Layers.Where(x => !(x is IReadOnlyLayer)).ToList();
            List<ILayer> otherLayers = otherEqualizer.Layers.Where(x => !(x is IReadOnlyLayer)).ToList();
            if (ourLayers.Count != otherLayers.Count)
            {
                return false;
            }
            for (int i = 0; i < ourLayers.Count; i++)
            {
                ILayer ourLayer = ourLayers[i];
                ILayer otherLayer = otherLayers[i];
                if (!ourLayer.IsProcessingEqual(otherLayer))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Gain, delay, delay enable and polarity go back to their state defaults where both
        /// component and details exist, and then every layer, read-only ones included, is reset
        /// through ResetLayer.
        /// </summary>
        public virtual void Reset()
        {
            resetGain();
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

        public virtual void ResetAllLayers()
        {
            foreach (ILayer layer in Layers)
            {
                ResetLayer(layer);
            }
        }

        /// <summary>
        /// Resets the given layer
        /// </summary>
        /// <param name="layer"></param>
        public virtual void ResetLayer(ILayer layer)
        {
            layer.Reset();
        }

        /// <summary>  
        /// Synchronizes current equalizer based on given one
        /// </summary>
        public void Sync(IEqualizer basedOn, bool synchOnlyFilters)
        {
            if (basedOn == null)
            {
                return;
            }
            if (!CanSynchFrom(basedOn))
            {
                return;
            }
            // Gain and delay are copied before the layer counts are compared, so a source whose
            // layer count differs still changes them even though no layer is synced.
            if (!synchOnlyFilters)
            {
                syncGain(basedOn as IProvideGain);
                IProvideDelay provideDelay = basedOn as IProvideDelay;
                if (provideDelay?.ProvideDelay != null && Delay != null)
                {
                    // DelayEnable and Polarity are not copied.
                    Delay.EditableState = provideDelay.ProvideDelay.EditableState;
                }
            }
            // Layers are paired by position after read-only layers are dropped; each of our layers
            // copies its partner only when both sides have the same number of layers.
            List<ILayer> ourLayers = Layers.Where(x => !(x is IReadOnlyLayer)).ToList();
            List<ILayer> theirLayers = basedOn.Layers.Where(x => !(x is IReadOnlyLayer)).ToList();
            if (ourLayers.Count != theirLayers.Count)
            {
                return;
            }
            for (int i = 0; i < ourLayers.Count; i++)
            {
                ILayer ourLayer = ourLayers[i];
                ILayer theirLayer = theirLayers[i];
                ourLayer.Sync(theirLayer);
            }
        }

        #endregion IProvideCustomEqualizer

        #region IProvideFilter

        /// <summary>
        /// Searches layers in collection order and then filters in layer order, read-only layers
        /// included, and returns the first filter of type T that matches; when nothing matches,
        /// filter is the default for T.
        /// </summary>
        public bool TryGetFilter<T>(Predicate<T> predicate, out T filter) where T : IFilter
        {
            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }
            filter = m_layers.SelectMany(layer => layer.Filters.OfType<T>().Where(f => predicate(f))).FirstOrDefault();
            return filter != null;
        }

        #endregion IProvideFilter

        #region IMonitoringAware
        /// <summary>
        /// Returns a new generator bound to this equalizer on every call.
        /// </summary>
        public virtual CompositeFrequencyResponseGenerator CreateCompositeResponseGenerator()
        {
            return new EqualizerResponseGenerator(this);
        }

        public virtual void OnMonitoringStarted()
        {
            // Raising FrequencyResponseGenerator lets listeners read the generator again from the
            // monitor manager when monitoring starts and when it stops.
            OnPropertyChanged("FrequencyResponseGenerator");
            OnPropertyChanged("MonitorStarted");
        }

        public virtual void OnMonitoringStopped()
        {
            OnPropertyChanged("FrequencyResponseGenerator");
            OnPropertyChanged("MonitorStopped");
        }

        #endregion IMonitoringAware
    }
}
