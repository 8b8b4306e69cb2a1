/*
 * Manages one equalizer layer: a capped set of filters that are both child blocks of the layer and
 * items of a thread-safe observable collection, kept in step through Add, Remove and the block and
 * collection callbacks. Filters are created through the parent equalizer and given free
 * "filters.N" ids. A dual raised-cosine shelf filter is removed again once both of its flag states
 * are zero. Mode, second-status and selection components are created only during initialization,
 * so mode switching and loading graphical filters need an initialized layer. The layer also syncs
 * and compares its filters with another layer and offers subclass hooks around adding, removing
 * and main-block initialization.
 */
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Equalizers.Filters.Components;
using DalroVio.Audio.Common.Equalizers.Helpers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using IDualRaisedCosineShelfFilter = DalroVio.Audio.Common.Equalizers.Interfaces.IDualRaisedCosineShelfFilter;
using ILayer = DalroVio.Audio.Common.Equalizers.Interfaces.ILayer;
using IFilter = DalroVio.Audio.Common.Equalizers.Interfaces.IFilter;
using IEqualizer = DalroVio.Audio.Common.Equalizers.Interfaces.IEqualizer;
using IAdvancedLayer = DalroVio.Audio.Common.Equalizers.Interfaces.IAdvancedLayer;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Collections;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities.Components.Generic;
using DalroVio.Extensions;
using IComponent = DalroVio.Entities.Components.IComponent;

namespace DalroVio.Audio.Common.Equalizers
{
    public class Layer : LockableBlockBase, IAdvancedLayer, IProvideCompositePointGenerator
    {
        #region Enums

        /// <summary>
        /// Key passed to the equalizer's GetStateDetails when the Mode component is built.
        /// </summary>
        public enum StateDetailsEnum
        {
            LayerMode
        }

        #endregion

        #region || m_*() ||

        readonly string m_description;
        /// <summary>
        /// Backing store for Filters. Its CollectionChanged handler turns direct additions and
        /// removals into full Add and Remove calls, so the collection and the child blocks stay
        /// matched.
        /// </summary>
        readonly ThreadSafeObservableCollection<IFilter> m_filters;
        /// <summary>
        /// Cached result of the last updateEnabledFiltersCount; the setter compares against it so
        /// PropertyChanged fires only on a real change.
        /// </summary>
        int m_enabledFiltersCount;
        /// <summary>
        /// Non-null only during the AddBlock call in Add(Filter). The collection-changed handler
        /// uses it to tell the filter that OnBlockAdded pushes in from a filter added to the
        /// collection directly, so the first is not added a second time.
        /// </summary>
        Filter m_filterBeingAdded;

        #endregion

        #region || Properties ||

        #region Mode

        public IReadOnlyComponent<LayerMode> Mode { get; private set; }

        #endregion

        #region Description

        public override string Description
        {
            get { return m_description; }
        }
        #endregion

        #region EnabledFiltersCount

        public int EnabledFiltersCount
        {
            get { return m_enabledFiltersCount; }
            private set
            {
                if (m_enabledFiltersCount == value)
                    return;

                m_enabledFiltersCount = value;
                OnPropertyChanged("EnabledFiltersCount");
            }
        }
        #endregion

        #region Equalizer

        /// <summary>
        /// Casts Parent, so a parent that does not implement IEqualizer makes this throw. Many
        /// members below cast further to the concrete Equalizer class to reach its generator,
        /// capability and state-detail methods.
        /// </summary>
        public IEqualizer Equalizer
        {
            get { return (IEqualizer)Parent; }
        }

        #endregion

        #region Filters

        public SimpleReadOnlyObservableCollection<IFilter> Filters { get; }

        #endregion

        #region IsSelectedSecondStatus

        public IEditableComponent<bool> IsSelectedSecondStatus { get; private set; }

        #endregion

        #region LayerIndex

        public int LayerIndex
        {
            get { return Index; }
        }

        #endregion

        #region MaxFiltersNumber

        public int MaxFiltersNumber { get; }
        #endregion

        #region SecondStatus

        public IEditableComponent<BaseStatus> SecondStatus { get; private set; }

        #endregion

        #region Title

        /// <summary>
        /// Base layers have no title; subclasses supply one.
        /// </summary>
        public virtual string Title
        {
            get { return null; }
        }
        #endregion

        #region FrequencyResponseGenerator

        public CompositeFrequencyResponseGenerator FrequencyResponseGenerator
        {
            get
            {
                CompositeFrequencyResponseGenerator response;
                // The chart generator keeps one composite generator per layer, keyed by Index. A
                // layer without an entry gets null, not a new generator.
                if (!((Equalizer)Equalizer).MonitorManager.ChartGenerator.LayerGenerators.TryGetValue(Index, out response))
                    return null;

                return response;
            }
        }
        #endregion

        #region MagnitudeModifierFunction

        /// <summary>
        /// Both modifiers default to CompositePointGenerator.DefaultModifier; subclasses override
        /// them to change this layer's magnitude or phase handling.
        /// </summary>
        public virtual Func<double, double, double> MagnitudeModifierFunction
        {
            get { return CompositePointGenerator.DefaultModifier; }
        }
        #endregion

        #region PhaseModifierFunction

        public virtual Func<double, double, double> PhaseModifierFunction
        {
            get { return CompositePointGenerator.DefaultModifier; }
        }
        #endregion

        #region ContextTag

        public string ContextTag
        {
            get { return (Equalizer as IProvideContextTag)?.ContextTag; }
        }
        #endregion

        #region IsGroupLayer

        public bool IsGroupLayer
        {
            get { return ((Equalizer)Equalizer).IsGroupEqualizer; }
        }

        #endregion

        #endregion

        #region || Constructor ||
        protected Layer(string blockDesc, string blockId, IEnumerable<IComponent> components, int filterPerLayer, IComponentContainer parent)
            : this(blockDesc, blockId, null, components, filterPerLayer, parent)
        {
        }

        protected Layer(string blockDesc, string blockId, int filterPerLayer, IComponentContainer parent)
            : this(blockDesc, blockId, null, null, filterPerLayer, parent)
        {
        }

        public Layer(string blockDesc, string blockId, int? id, int filterPerLayer, IComponentContainer parent)
            : this(blockDesc, blockId, id, null, filterPerLayer, parent)
        {
        }

        /// <summary>
        /// Guards ToggleSwitchAB only; no other member takes this lock.
        /// </summary>
        readonly object m_switchABLock = new object();

        /// <summary>
        /// The other constructors delegate here. The numeric id is appended to blockId as it is,
        /// but shown one-based in the description. With blockId "eq", blockDesc "Layer " and id 2,
        /// the id becomes "eq2" and the description "Layer 3". A null id adds no suffix to either.
        /// </summary>
        public Layer(string blockDesc, string blockId, int? id, IEnumerable<IComponent> components, int filterPerLayer, IComponentContainer parent)
            : base($"{blockId}{(id == null ? "" : id.ToString())}", components, parent)
        {
            MaxFiltersNumber = filterPerLayer;

            m_description = $"{blockDesc}{(id == null ? "" : (id + 1).ToString())}";
            m_filters = new ThreadSafeObservableCollection<IFilter>();
            // Subscribed before any filter exists, so every later change to the collection passes
            // through OnFiltersCollectionChanged.
            m_filters.CollectionChanged += OnFiltersCollectionChanged;

            Filters = m_filters.AsReadOnlyObservable();
        }
        #endregion

        #region || Methods ||

        #region private

        /// <summary>
        /// Keeps EnabledFiltersCount current whenever a filter reports a change of IsEnabled; other
        /// property changes are ignored.
        /// </summary>
        private void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IFilter.IsEnabled))
                updateEnabledFiltersCount();
        }

        /// <summary>
        /// Reacts only to the two flag states that CheckFilter compares. The filter is the flags'
        /// parent; a parent that is not a dual shelf filter becomes null, and CheckFilter ignores
        /// null.
        /// </summary>
        private void Flags_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(Flags.RemoteState) && e.PropertyName != nameof(Flags.EditableState))
                return;

            var flags = sender as Flags;
            if (flags == null)
                return;

            var filter = flags.Parent as DualRaisedCosineShelfFilter;
            CheckFilter(filter);
        }

        /// <summary>
        /// Routes changes made to m_filters into the layer's block bookkeeping. Each item is cast
        /// to Filter, so the collection must hold only Filter instances. Added items go through Add
        /// unless Add itself is placing them. Replaced items are removed and their replacements
        /// added. Removed items go through Remove, whose containment check makes a repeated call
        /// for a filter already taken out return false. Moves change nothing.
        /// </summary>
        private void OnFiltersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    if (e.NewItems != null)
                        foreach (Filter item in e.NewItems)
                            if (item != m_filterBeingAdded)
                                Add(item);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    if (e.OldItems != null)
                        foreach (Filter item in e.OldItems)
                            Remove(item);
                    if (e.NewItems != null)
                        foreach (Filter item in e.NewItems)
                            Add(item);
                    break;
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Reset:
                    if (e.OldItems != null)
                        foreach (Filter item in e.OldItems)
                            Remove(item);
                    break;
                case NotifyCollectionChangedAction.Move:
                    break;
            }
        }

        /// <summary>
        /// Only Graphical mode preloads filters, taken from the equalizer's graphic-mode
        /// capability; other modes start empty.
        /// </summary>
        private void InitializeLayerByMode()
        {
            if (Mode.EditableState == LayerMode.Graphical)
            {
                foreach (var filter in GetGraphicalEQFilters())
                    Add(filter);
            }
        }

        /// <summary>
        /// The equalizer creates the filter with this layer as owner. It is attached through Add
        /// before its Type is set, so the type change lands on a filter that is already parented,
        /// initialized and counted.
        /// </summary>
        private DualRaisedCosineShelfFilter InnerAdd(string id, DualRaisedCosineShelfType type)
        {
            var filter = (DualRaisedCosineShelfFilter)((Equalizer)Equalizer).GenerateFilter(id, this);
            Add(filter);
            filter.Type.EditableState = type;
            return filter;
        }

        /// <summary>
        /// Counts filters with IsEnabled set; the setter raises a notification only when the count
        /// differs from the cached one.
        /// </summary>
        private void updateEnabledFiltersCount()
        {
            EnabledFiltersCount = m_filters.Count > 0 ? m_filters.Count(filter => filter.IsEnabled) : 0;
        }
        #endregion

        #region internal

        /// <summary>
        /// Raises a GlobalIndex change before running the OnAdded hook.
        /// </summary>
        internal void _Added()
        {
            OnPropertyChanged("GlobalIndex");
            OnAdded();
        }

        /// <summary>
        /// OnRemoved removes every filter before Dispose runs DisposeComponents, so the filters are
        /// detached while the collection handler is still subscribed.
        /// </summary>
        internal void _Removed()
        {
            OnPropertyChanged("GlobalIndex");
            OnRemoved();
            Dispose();
        }
        #endregion

        #region protected

        /// <summary>
        /// Attaches a filter to this layer. A filter owned by another layer is refused; one already
        /// owned by this layer passes the check. After the block is added, the subclass hook runs,
        /// then the filter is initialized and told it was added. The layer then subscribes to its
        /// property changes and refreshes the enabled count.
        /// </summary>
        protected void Add(Filter filter)
        {
            if (filter.Layer != null && filter.Layer != this)
                throw new InvalidOperationException("The filter is already owned by another layer");

            // The parent is set before AddBlock, because OnBlockAdded pushes the filter into
            // m_filters; the collection-changed handler skips the filter being added here.
            filter.SetParent(this);
            m_filterBeingAdded = filter;
            // The finally clears the marker even if AddBlock throws, so a later direct addition of
            // the same filter is not skipped.
            try { AddBlock(filter); }
            finally { m_filterBeingAdded = null; }
            OnAdded(filter);
            filter.Initialize();
            filter._Added();
            filter.PropertyChanged += Filter_PropertyChanged;
            OnPropertyChanged("Filters");

            updateEnabledFiltersCount();
        }
        protected override bool CanAddBlock(IBlock b)
        {
            return base.CanAddBlock(b);
        }

        /// <summary>
        /// By default syncing needs equal filter counts. This leaves the trimming and adding steps
        /// in Sync idle unless a subclass relaxes the check.
        /// </summary>
        protected virtual bool CanSyncFrom(ILayer layer)
        {
            return layer.Filters.Count == Filters.Count;
        }

        protected virtual EditableComponent<bool> CreateIsSelectedSecondStatusComponent()
        {
            var component = new EditableComponent<bool>(this, new StateDetails<bool>(false))
            {
                Name = nameof(IsSelectedSecondStatus)
            };
            return component;
        }

        /// <summary>
        /// The state details come from the equalizer under the LayerMode key. The component is
        /// read-only, so SetMode writes through its ReferenceComponent.
        /// </summary>
        protected virtual IReadOnlyComponent<LayerMode> CreateModeComponent()
        {
            return new ReadOnlyComponent<LayerMode>(this, ((Equalizer)Equalizer).GetStateDetails<LayerMode>(StateDetailsEnum.LayerMode))
            {
                Name = nameof(Mode)
            };
        }

        /// <summary>
        /// Starts out holding null.
        /// </summary>
        protected virtual EditableComponent<BaseStatus> CreateSecondStatusComponent()
        {
            var component = new EditableComponent<BaseStatus>(this, new StateDetails<BaseStatus>(null))
            {
                Name = nameof(SecondStatus)
            };
            return component;
        }

        /// <summary>
        /// The collection handler is dropped first, so collection changes during base teardown no
        /// longer route back into Add or Remove. Flag handlers are then detached from the dual
        /// filters still held.
        /// </summary>
        protected override void DisposeComponents()
        {
            m_filters.CollectionChanged -= OnFiltersCollectionChanged;
            foreach (var flag in m_filters.OfType<DualRaisedCosineShelfFilter>())
                flag.Flags.PropertyChanged -= Flags_PropertyChanged;

            base.DisposeComponents();
        }

        /// <summary>
        /// Returns the lowest "filters.N" id not used by a dual shelf filter of this layer. The
        /// loop tries Count + 1 candidates against at most Count taken ids, so one is always free.
        /// With ids filters.0 and filters.2 it rejects filters.0 and returns filters.1; with
        /// filters.0 and filters.1 it returns filters.2. Ids of other filter types are not checked.
        /// </summary>
        protected string GenerateFilterId()
        {
            string id;
            var releasedId = new List<string>();

            GetIndex();

            foreach (var control in Filters.OfType<DualRaisedCosineShelfFilter>())
                releasedId.Add(GetId(control));
            releasedId.Sort();

            id = null;
            for (int i = 0; i <= releasedId.Count; i++)
            {
                string idToFind = "filters." + i;
                if (!releasedId.Contains(idToFind))
                {
                    id = idToFind;
                    break;
                }
            }

            return id;
        }

        /// <summary>
        /// A lazy iterator, so nothing is read until it is enumerated. When the capability is
        /// unavailable it yields nothing. Otherwise each element of the capability's "filters"
        /// parameter is cast to Filter and yielded in order.
        /// </summary>
        protected virtual IEnumerable<Filter> GetGraphicalEQFilters()
        {
            var capabilityInfo = ((Equalizer)Equalizer).GetCapabilityInfo(DalroVio.Audio.Common.Equalizers.Equalizer.CapabilitiesEnum.GraphicModeFilters);
            if (!capabilityInfo.Available)
            {
                yield break;
            }

            var filtersParameter = (System.Collections.IEnumerable)capabilityInfo.Parameters["filters"];
            foreach (Filter filter in filtersParameter)
            {
                yield return filter;
            }
        }

        protected string GetId(Filter filter)
        {
            return filter.Id;
        }

        /// <summary>
        /// The position of this layer in the equalizer's Layers sequence, matched by reference, or
        /// -1 if it is not there.
        /// </summary>
        protected int GetIndex()
        {
            int index = 0;
            foreach (var layer in Equalizer.Layers)
            {
                if (layer == this)
                    return index;
                index++;
            }

            return -1;
        }

        /// <summary>
        /// Initializes the filters already in the collection when the layer initializes; filters
        /// added later are initialized by Add.
        /// </summary>
        protected virtual void InitializeChildren()
        {
            foreach (Filter filter in m_filters)
            {
                filter.Initialize();
            }
        }

        /// <summary>
        /// The shown code assigns Mode, IsSelectedSecondStatus and SecondStatus only here, called
        /// from InnerInitialize. Members that read Mode, such as SetMode, need this to have run.
        /// </summary>
        protected virtual void InitializeComponents()
        {
            Mode = CreateModeComponent();
            AddComponent(Mode);

            IsSelectedSecondStatus = CreateIsSelectedSecondStatusComponent();
            AddComponent(IsSelectedSecondStatus);

            SecondStatus = CreateSecondStatusComponent();
            AddComponent(SecondStatus);
        }

        /// <summary>
        /// Base initialization runs first, then the components, then the filters already present.
        /// </summary>
        protected override void InnerInitialize()
        {
            base.InnerInitialize();

            InitializeComponents();
            InitializeChildren();
        }

        protected virtual void OnAdded(Filter filter)
        {
        }

        protected virtual void OnAdded()
        {
        }

        /// <summary>
        /// Puts every Filter block added to the layer into m_filters. During Add(Filter) the
        /// resulting collection event is skipped through m_filterBeingAdded.
        /// </summary>
        protected override void OnBlockAdded(IBlock b)
        {
            if (b is Filter filter)
                m_filters.Add(filter);
            base.OnBlockAdded(b);
        }

        /// <summary>
        /// A Filter block removed by any route goes through Remove. When Remove itself caused this
        /// through RemoveBlock, the filter is already out of m_filters and the nested call returns
        /// false.
        /// </summary>
        protected override void OnBlockRemoved(IBlock b)
        {
            if (b is Filter filter)
                Remove(filter);
            base.OnBlockRemoved(b);
        }

        protected virtual void OnRemoved(Filter filter)
        {
        }

        /// <summary>
        /// Removes every filter while holding the collection's write token. The array snapshot
        /// keeps the loop valid while Remove changes the collection.
        /// </summary>
        protected virtual void OnRemoved()
        {
            using (var token = m_filters.Lock.CreateWriteToken())
            {
                token.Acquire();
                foreach (var filter in m_filters.ToArray())
                    Remove((Filter)filter);
            }
        }

        /// <summary>
        /// Returns false when the mode is unchanged, or when Graphical is requested but the
        /// equalizer lacks the capability. The filters are snapshotted first. With initialize they
        /// are all removed; in either case each one that is IDisposable is disposed. The new mode
        /// is written through the read-only component's reference, and with initialize the new
        /// mode's filters are loaded.
        /// </summary>
        protected bool SetMode(LayerMode value, bool initialize)
        {
            if (Mode.EditableState != value)
            {
                if (value == LayerMode.Graphical && !CanBeGraphical())
                    return false;

                var filters = Filters.ToArray();
                if (initialize)
                    RemoveAllFilters();

                foreach (var filter in filters.OfType<IDisposable>())
                    filter.Dispose();

                ((ReadOnlyComponent<LayerMode>)Mode).ReferenceComponent.EditableState = value;

                if (initialize)
                    InitializeLayerByMode();

                return true;
            }

            return false;
        }
        #endregion

        #region public

        /// <summary>
        /// Adds a filter under the next free id, or returns null when CanAddFilter refuses. For
        /// example, with MaxFiltersNumber 8 and eight filters present it returns null. The new
        /// filter's flags are watched so CheckFilter can drop it once both flag states are zero.
        /// </summary>
        public DualRaisedCosineShelfFilter Add(DualRaisedCosineShelfType type)
        {
            if (CanAddFilter(type))
            {
                string id = GenerateFilterId();
                var filter = InnerAdd(id, type);
                filter.Flags.PropertyChanged += Flags_PropertyChanged;

                return filter;
            }

            return null;
        }

        /// <summary>
        /// Works like the other overload but uses the caller's id without checking it against
        /// existing ones.
        /// </summary>
        public DualRaisedCosineShelfFilter Add(string id, DualRaisedCosineShelfType type)
        {
            if (CanAddFilter(type))
            {
                var filter = InnerAdd(id, type);

                ((Component<int>)filter.Flags).PropertyChanged += Flags_PropertyChanged;

                return filter;
            }

            return null;
        }

        /// <summary>
        /// Adds straight to the collection. The collection-changed handler then runs Add(Filter)
        /// for the item, so it is also parented and attached as a block.
        /// </summary>
        public void AddFilterToCollection(IFilter filter)
        {
            m_filters.Add(filter);
        }

        /// <summary>
        /// The base rule ignores the type and only caps the count at MaxFiltersNumber.
        /// </summary>
        public virtual bool CanAddFilter(DualRaisedCosineShelfType type)
        {
            return Filters.Count < MaxFiltersNumber;
        }
        /// <summary>
        /// Removes the filter only when RemoteState and EditableState are both zero; a nonzero
        /// remote state, or any difference between the two, keeps it. For example, remote 0 and
        /// editable 0 removes it, remote 0 and editable 3 keeps it, and remote 5 and editable 5
        /// keeps it. The flags handler is detached before removal.
        /// </summary>
        public void CheckFilter(DualRaisedCosineShelfFilter filter)
        {
            if (filter == null) return;

            if (filter.Flags.RemoteState != 0 || filter.Flags.RemoteState != filter.Flags.EditableState)
                return;

            filter.Flags.PropertyChanged -= Flags_PropertyChanged;
            Remove(filter);
        }

        /// <summary>
        /// Iterates a snapshot because CheckFilter may remove filters. Filters that are not dual
        /// shelf filters become null and are skipped.
        /// </summary>
        public void ClearInvalidFilters()
        {
            foreach (var filter in Filters.ToList())
                CheckFilter(filter as DualRaisedCosineShelfFilter);
        }
        /// <summary>
        /// Resolves a sub-item path to a filter block, creating the block when it is missing. A
        /// path with more than one dot loses its last segment, then a leading dot is dropped. The
        /// part after the first dot must parse as an integer, or null is returned. For example,
        /// "filters.12.gain" becomes "filters.12", giving step 12. A step at or past
        /// MaxFiltersNumber picks another layer: with 10 filters per layer, step 12 looks in layer
        /// 1. Any exception is swallowed and yields null.
        /// </summary>
        public override object GetDefaultSubItem(string subItemPath, params object[] pp)
        {
            try
            {
                var realPath = subItemPath.LastIndexOf('.') == subItemPath.IndexOf('.') ? subItemPath : subItemPath.Substring(0, subItemPath.LastIndexOf('.'));
                realPath = realPath.StartsWith(".") ? realPath.Substring(1, realPath.Length - 1) : realPath;
                var step = -1;
                if (int.TryParse(realPath.Substring(realPath.IndexOf('.') + 1), out step))
                {
                    Layer layerToLookUp = null;
                    if (step >= MaxFiltersNumber)
                    {
                        var layerStart = step / MaxFiltersNumber;
                        layerToLookUp = Equalizer.Layers[layerStart] as Layer;
                    }
                    else { layerToLookUp = this; }
                    // The match requires the exact id, so "filters.1" does not match a block with
                    // the id "filters.12".
                    var block = layerToLookUp.Blocks.FirstOrDefault(x => x.Id == realPath);
                    if (block == null)
                    {
                        // A missing block is created on demand. It is generated with the looked-up
                        // layer as owner and added to that same layer.
                        block = ((Equalizer)Equalizer).GenerateFilter(realPath, layerToLookUp);
                        if (block is DualRaisedCosineShelfFilter flag)
                            flag.Flags.PropertyChanged += layerToLookUp.Flags_PropertyChanged;
                        // Adding the block to the looked-up layer runs that layer's OnBlockAdded,
                        // which puts the filter into that layer's collection.
                        layerToLookUp.AddBlock(block);
                    }
                    return block;
                }
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Searches dual shelf filters only; other filter types are never returned, and an unknown
        /// id gives null.
        /// </summary>
        public Filter GetFilterById(string filterId)
        {
            return Filters.OfType<DualRaisedCosineShelfFilter>().FirstOrDefault(p => p.Id == filterId);
        }

        /// <summary>
        /// After base handling, filters whose flag states are both zero are dropped before the
        /// main-block hook runs.
        /// </summary>
        public override void OnInitializationSucceeded(InitializationSucceededEventArgs args)
        {
            base.OnInitializationSucceeded(args);
            ClearInvalidFilters();
            OnMainBlockInitializationsCompleted();
        }

        /// <summary>
        /// Runs each time the main block (the device entity) has completed its initialization, when
        /// the blocks beside the layer exist (the speaker or way whose name titles it): layers hook to
        /// them here, and may be called more than once.
        /// </summary>
        public virtual void OnMainBlockInitializationsCompleted()
        {
        }
        /// <summary>
        /// Dual filters are refreshed before the base class completes the succeeding step.
        /// </summary>
        public override void OnInitializationSucceeding(Operation operation)
        {
            RefreshFiltersCollection();
            base.OnInitializationSucceeding(operation);
        }

        public void RefreshFiltersCollection()
        {
            foreach (var filter in Filters.ToList())
            {
                if (filter is DualRaisedCosineShelfFilter dualFilter)
                    dualFilter?.RefreshFilter();
            }
        }

        /// <summary>
        /// Detaches a filter in a fixed order. The collection check and removal happen under the
        /// write token. A filter not in the collection returns false and nothing else happens, so a
        /// repeated call for the same filter, such as the one from OnBlockRemoved after
        /// RemoveBlock, skips a second teardown. Outside the lock, handlers are detached,
        /// components unlinked, _Removing called, the block removed, the hook run and the filter
        /// told it was removed.
        /// </summary>
        public bool Remove(Filter filter)
        {
            using (var token = m_filters.Lock.CreateWriteToken())
            {
                token.Acquire();
                if (m_filters.Contains(filter))
                {
                    if (!m_filters.Remove(filter))
                        return false;
                }
                else
                    return false;
            }

            if (filter is DualRaisedCosineShelfFilter dualFilter)
            {
                dualFilter.Flags.PropertyChanged -= Flags_PropertyChanged;
            }
            filter.UnlinksComponents();
            filter._Removing();

            RemoveBlock(filter);
            OnRemoved(filter);
            filter._Removed();
            filter.PropertyChanged -= Filter_PropertyChanged;
            OnPropertyChanged("Filters");

            updateEnabledFiltersCount();

            return true;
        }

        /// <summary>
        /// Returns how many filters were actually removed; the array snapshot lets Remove change
        /// the collection during the loop.
        /// </summary>
        public int RemoveAllFilters()
        {
            int removed = 0;
            foreach (var filter in Filters.ToArray())
                removed += Remove((Filter)filter) ? 1 : 0;

            return removed;
        }

        /// <summary>
        /// Graphical mode is allowed only when the equalizer reports the GraphicModeAvailable
        /// capability.
        /// </summary>
        public virtual bool CanBeGraphical()
        {
            return ((Equalizer)Equalizer).GetCapabilityInfo(DalroVio.Audio.Common.Equalizers.Equalizer.CapabilitiesEnum.GraphicModeAvailable).Available;
        }

        /// <summary>
        /// The public form always reinitializes: filters are cleared and, for Graphical, reloaded.
        /// </summary>
        public bool SetMode(LayerMode value)
        {
            return SetMode(value, true);
        }
        public bool AreStatusesInConflict()
        {
            return LayerHelper.AreStatusesInConflict(this);
        }

        public void CopyCurrentToSecondStatus()
        {
            LayerHelper.CopyCurrentToSecondStatus(this);
        }

        /// <summary>
        /// Each IsEnabled change a filter reports reaches Filter_PropertyChanged, which recounts
        /// the enabled filters.
        /// </summary>
        public virtual void DisableAllFilters()
        {
            foreach (var filter in Filters)
                filter.IsEnabled = false;
        }

        /// <summary>
        /// Equal only when both layers hold the same number of filters and each pair at the same
        /// index reports equal processing. Order matters, and a null layer is never equal.
        /// </summary>
        public bool IsProcessingEqual(ILayer otherLayer)
        {
            if (otherLayer == null || Filters.Count != otherLayer.Filters.Count) return false;

            for (int filterInd = 0; filterInd < otherLayer.Filters.Count; filterInd++)
            {
                var filter = otherLayer.Filters[filterInd];
                if (!(Filters[filterInd] as IFilter).IsProcessingEqual(filter as IFilter))
                    return false;
            }
            return true;
        }

        public virtual void Reset()
        {
            ResetAllFilters();
        }

        public virtual void ResetAllFilters()
        {
            foreach (var filter in Filters)
                ResetFilter(filter);
        }
        /// <summary>
        /// Subclasses can override this to change how a single filter is reset, since
        /// ResetAllFilters and Reset go through it.
        /// </summary>
        public virtual void ResetFilter(IFilter filter)
        {
            filter.Reset();
        }
        /// <summary>
        /// Copies another layer's filters into this one under the write token. Extra filters are
        /// removed from the end, and missing dual shelf filters are added with the source's type.
        /// Each filter then syncs from its counterpart at the same index. With the default
        /// CanSyncFrom the counts already match, so only the per-filter sync runs.
        /// </summary>
        public void Sync(ILayer basedOn)
        {
            if (basedOn == null || !CanSyncFrom(basedOn)) return;

            using (var token = m_filters.Lock.CreateWriteToken())
            {
                token.Acquire();
                while (Filters.Count > basedOn.Filters.Count)
                {
                    var filter = Filters.LastOrDefault();
                    if (filter == null)
                        break;

                    Remove((Filter)filter);
                }

                for (int filterInd = 0; filterInd < basedOn.Filters.Count; filterInd++)
                {
                    var filter = basedOn.Filters[filterInd];
                    if (Filters.Count <= filterInd && filter is IDualRaisedCosineShelfFilter dualFilter)
                        Add(dualFilter.Type.EditableState);
                    Filters[filterInd].Sync(filter);
                }
            }
        }

        /// <summary>
        /// The lock serializes A/B toggles on this layer, so two concurrent calls cannot interleave
        /// inside LayerHelper.ToggleSwitchAB.
        /// </summary>
        public void ToggleSwitchAB()
        {
            lock (m_switchABLock)
            {
                LayerHelper.ToggleSwitchAB(this);
            }
        }
        /// <summary>
        /// Factory for the layer's composite response generator; the base class returns an empty
        /// one.
        /// </summary>
        public virtual CompositeFrequencyResponseGenerator CreateCompositeResponseGenerator()
        {
            return new CompositeFrequencyResponseGenerator();
        }

        #endregion

        #endregion
    }
}
