/*
 * Models an audio zone: it owns the collection of zoned entities (sources, speakers and other
 * zoneables), up to 26 sub zones kept both in a thread-safe list and as blocks of the wrapper, and
 * a two-slot priority list whose highest non-empty slot decides the active source. Every write to
 * the priority slots goes through SetActiveSourceByPriority, which recomputes the active source
 * and hands it to the installation-system command helper. GetStatus writes the saved status and
 * InnerSetStatus reads it back; active-source ids that match no zoned source yet are parked in
 * fields and resolved by the Zoned collection-changed handler as sources arrive. A second pair of
 * status methods converts gain, limits, mute, filters and active sources between this entity's dB
 * values and the linear values of the install-system status objects.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Equalizers.Helpers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.InstallSys;
using DalroVio.Audio.Common.InstallSys.Commands;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Entities.InstallSys;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Audio.Entities.Wrappers;
using DalroVio.Audio.Entities.Wrappers.Interfaces;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Common.Windows.Zones.SubZones;
using DalroVio.Audio.Models.Zones.Blocks;
using DalroVio.Collections;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Enums;
using DalroVio.Entities.Extensions;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Interfaces;
using DalroVio.Mathematics;
using DalroVio.MVVM.Windows.Collections;
using DalroVio.Threading;
using DalroVio.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DalroVio.Audio.Models.Zones
{
    /// <summary>
    /// Zone
    /// </summary>
    
    public class Zone : NotRemoteableEntity.BlockBased<ZoneWrapper>, IZone, I4221SyncrhonizableEntity
    {
        #region Fields

        /// <summary>
        /// Fixed-size list of two slots whose index is the priority; a non-null entry at a higher
        /// index overrides the lower ones when the active source is computed. It is only written
        /// inside SetActiveSourceByPriority, under its write lock.
        /// </summary>
        private readonly ThreadSafeObservableCollection<ISourceEntity> m_activeSourceByPriority;
        /// <summary>
        /// Holds exactly one wrapper around this zone's own equalizer, built in the constructor and
        /// exposed through MainInputEqualizers.
        /// </summary>
        private readonly List<EqualizerComponentWrapper> m_mainInputEqualizer;
        private readonly ThreadSafeObservableCollection<ISubZone> m_subZones;
        /// <summary>
        /// Cached result of the last priority recomputation; only the callback passed in
        /// SetActiveSourceByPriority assigns it.
        /// </summary>
        private ISourceEntity m_activeSource;
        private uint m_index;
        private bool m_isActiveSourceBlocked;
        private bool m_isActiveSourceChanging;
        private bool m_isAssigned;
        private bool m_isGainBlocked;
        private string m_name;

        /// <summary>
        /// Pending single active-source id from a status that holds no priority list; cleared once
        /// a matching source joins Zoned.
        /// </summary>
        private Guid? m_toActivateSourceId;
        /// <summary>
        /// Pending priority list read from a status; each entry is set to null once its source has
        /// been placed, so an id is applied at most once.
        /// </summary>
        private List<Guid?> m_toActivateSourceIdPriorities;

        #endregion

        #region Constructors

        /// <summary>
        /// Subscribes to Zoned first so that sources added later fire the handler that resolves
        /// pending active-source ids.
        /// </summary>
        public Zone(IEntityModel model, Guid? id) : base(model, id)
        {
            Zoned = new ZoneableCollection(this);
            Zoned.CollectionChanged += Zoned_CollectionChanged;

            // Seeded with a two-element array so both priority slots exist from the start and are
            // null; SetActiveSourceByPriority ignores any priority of 2 or more.
            m_activeSourceByPriority = new ThreadSafeObservableCollection<ISourceEntity>(new ISourceEntity[2]);
            ActiveSourceByPriority = m_activeSourceByPriority.AsReadOnly();

            m_subZones = new ThreadSafeObservableCollection<ISubZone>();
            SubZones = m_subZones.AsReadOnly();
            SubZonesBindable = m_subZones.AsReadOnlyBindable();

            IsSyncronizingFrom4221 = new ThreadSafe<bool>(false);

            // The first dash-separated group of the id's string form is eight hex digits, so it
            // supplies the four bytes BitConverter.ToUInt32 needs; the result is then made unique
            // among zone ids.
            ZoneId = InstSysUniqueIdHelper.EnsureUniqueZoneId(BitConverter.ToUInt32(id.ToString()!.Split('-')[0].FromHexStringToByteArray()));
            // Asking for number 0 lets the helper choose the number, and Index starts out equal to
            // it.
            ZoneGlobalNumber = InstSysUniqueIdHelper.EnsureUniqueZoneNumber(0);
            Index = ZoneGlobalNumber;

            // Mute, gain and each parametric filter setting report editable-state changes to the
            // same scene handler, so edits to any of them reach the installation system manager.
            Wrapper.Mute.ExecuteOnEditableStateChanged(InstallationSystemManager.SceneDependentComponent_EditableStateChanged);
            Wrapper.Gain.ExecuteOnEditableStateChanged(InstallationSystemManager.SceneDependentComponent_EditableStateChanged);

            // Only filters that implement IParametricFilter are hooked; filters of other types in
            // the layers get no handler.
            foreach (var filter in Equalizer.Layers.SelectMany(x => x.Filters).OfType<IParametricFilter>())
            {
                filter.Enable.ExecuteOnEditableStateChanged(InstallationSystemManager.SceneDependentComponent_EditableStateChanged);
                filter.Gain.ExecuteOnEditableStateChanged(InstallationSystemManager.SceneDependentComponent_EditableStateChanged);
                filter.Q.ExecuteOnEditableStateChanged(InstallationSystemManager.SceneDependentComponent_EditableStateChanged);
                filter.Type.ExecuteOnEditableStateChanged(InstallationSystemManager.SceneDependentComponent_EditableStateChanged);
                filter.Frequency.ExecuteOnEditableStateChanged(InstallationSystemManager.SceneDependentComponent_EditableStateChanged);
                filter.Slope.ExecuteOnEditableStateChanged(InstallationSystemManager.SceneDependentComponent_EditableStateChanged);
            }
            ((DalroVio.Audio.Common.Equalizers.Equalizer)Equalizer).MonitorManager.RegisterMonitor(Id.ToString());
            // The wrapper's ItemsToSelect is this zone alone, wrapped as a one-item enumerable.
            m_mainInputEqualizer =
                [new EqualizerComponentWrapper(Equalizer, Equalizer.GlobalIndex) { ItemsToSelect = this.ToEnumerable() }];
        }

        #endregion

        #region Properties

        public ThreadSafe<bool> IsSyncronizingFrom4221 { get; }

        /// <summary>
        /// Plain flag raised with a property change; when the system is deployed it stops
        /// SetInstallSysSceneStatus from overwriting the gain.
        /// </summary>
        public bool IsGainBlocked
        {
            get => m_isGainBlocked;
            set
            {
                if (m_isGainBlocked == value)
                {
                    return;
                }

                m_isGainBlocked = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region IZone Members

        /// <summary>
        /// Gets or sets the name of the zone. If it is null or white spaces is set to the model name.
        /// </summary>
        /// <value>The name.</value>
        public override string Name
        {
            // Falls back to the model name only while no name has been set; after any set m_name
            // is non-null, so later model renames no longer show through.
            get => m_name ?? Model.Name;
            set
            {
                if (m_name == value)
                {
                    return;
                }
                // A null, empty or whitespace value stores the model name at that moment instead
                // of the value itself.
                m_name = string.IsNullOrWhiteSpace(value) ? Model.Name : value;
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// Gets or sets a value indicating whether this instance is global.
        /// </summary>
        /// <value><c>true</c> if this instance is global; otherwise, <c>false</c>.</value>
        public bool IsGlobal { get; set; }

        #endregion

        #region IProvideGain Members

        public IEditableComponent<double> ProvideGain => Wrapper.Gain;

        #endregion

        #region IProvideMainInputEqualizers Members

        public IReadOnlyList<EqualizerComponentWrapper> MainInputEqualizers => m_mainInputEqualizer;

        public int MainInputEqualizersCount => m_mainInputEqualizer.Count;

        #endregion

        #region IProvideRbMute Members

        public IEditableComponent<bool> ProvideMute => Wrapper.Mute;

        #endregion

        #region IProvideWaysCount Members

        /// <summary>
        /// A zone always reports a single way.
        /// </summary>
        public int WayCount => 1;

        #endregion

        #region ISupportGainLimits Members

        public IEditableComponent<double> MaxGainLimit => Wrapper.MaxGainLimit;

        public bool CanChangeMaxGainLimit => Wrapper.CanChangeMaxGainLimit;

        public IEditableComponent<double> MinGainLimit => Wrapper.MinGainLimit;

        public IEditableComponent<bool> GainLimitsEnable => Wrapper.GainLimitsEnable;

        #endregion

        /// <summary>
        /// Gets or sets the activeSource.
        /// </summary>
        /// <value>The activeSource.</value>
        public ISourceEntity ActiveSource
        {
            get => m_activeSource;
            // Writing here drives priority slot 0, so a source held in slot 1 still wins the
            // active-source computation.
            set
            {
                SetActiveSourceByPriority(value, 0);

                // While deployed, the lower-priority slots are kept; otherwise they are cleared so
                // the given source is the only one left.
                if (InstallationSystemManager.Instance.IsDeployed)
                {
                    return;
                }

                // Starts at 1 because slot 0 was just set above.
                for (var i = 1; i < m_activeSourceByPriority.Count; i++)
                {
                    SetActiveSourceByPriority(null, i);
                }
            }
        }

        /// <summary>
        /// Gets the active source by priority.
        /// </summary>
        /// <value>The active source by priority.</value>
        public IThreadSafeReadOnlyObservableList<ISourceEntity> ActiveSourceByPriority { get; }

        /// <summary>
        /// Gets the equalizer.
        /// </summary>
        /// <value>The equalizer.</value>
        public IZoneEqualizer Equalizer => Wrapper.Equalizer;

        /// <summary>
        /// Gets the zoned entities.
        /// </summary>
        /// <value>The zoned entities.</value>
        public ZoneableCollection Zoned { get; }
        /// <summary>
        /// Gets the sub zones.
        /// </summary>
        /// <value>The sub zones.</value>
        public IThreadSafeReadOnlyObservableList<ISubZone> SubZones { get; }

        /// <summary>
        /// Gets the zone id (4221).
        /// </summary>
        /// <value>The zone id.</value>
        public uint ZoneId { get; private set; }
        /// <summary>
        /// Gets the zone global number (4237).
        /// </summary>
        /// <value>The zone global number.</value>
        public uint ZoneGlobalNumber { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is assigned.
        /// </summary>
        /// <value><c>true</c> if this instance is assigned; otherwise, <c>false</c>.</value>
        public bool IsAssigned
        {
            get => m_isAssigned;
            private set
            {
                if (m_isAssigned == value)
                {
                    return;
                }

                m_isAssigned = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Gets a value indicating whether this instance is relinking.
        /// </summary>
        /// <value><c>true</c> if this instance is relinking; otherwise, <c>false</c>.</value>
        public bool IsRelinking { get; private set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is active source blocked.
        /// </summary>
        /// <value><c>true</c> if this instance is active source blocked; otherwise, <c>false</c>.</value>
        public bool IsActiveSourceBlocked
        {
            get => m_isActiveSourceBlocked;
            set
            {
                if (m_isActiveSourceBlocked == value)
                {
                    return;
                }
                m_isActiveSourceBlocked = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is active source changing.
        /// </summary>
        /// <value><c>true</c> if this instance is active source changing; otherwise, <c>false</c>.</value>
        public bool IsActiveSourceChanging
        {
            // Set true only while SetActiveSourceByPriority hands a new active source to the
            // installation system, so bindings can see the switch in progress.
            get => m_isActiveSourceChanging;
            private set
            {
                if (m_isActiveSourceChanging == value)
                {
                    return;
                }

                m_isActiveSourceChanging = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        /// <value>The index.</value>
        public uint Index
        {
            get => m_index;
            set
            {
                if (value == m_index)
                {
                    return;
                }
                m_index = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets the max number of subzones.
        /// </summary>
        /// <value>The max number of subzones.</value>
        public int MaxNumberOfSubzones => 0x1A;


        /// <summary>
        /// Gets the sub zones.
        /// </summary>
        /// <value>The sub zones.</value>
        public IReadOnlyBindableList<ISubZone> SubZonesBindable { get; } 

        /// <summary>
        /// Warns once for all zoned items that report they should notify of out-of-flow, building
        /// one message that lists their names.
        /// </summary>
        public void CheckForOutOfFlows()
        {
            var componentsOutOfFlow = Zoned.OfType<ICanGoOutOfFlows>()
                .Where(x => x.ShouldNotifyOutOfFlows()).ToList();
            if (componentsOutOfFlow.Count == 0)
            {
                return;
            }
            // Each name comes from the item's root entity, or from the root element of a component
            // container when that is an IEntity, and otherwise from its zoneable name; Distinct
            // keeps an entity with several flagged components from being listed twice.
            var names = componentsOutOfFlow.Select(x => ((x is IHaveRootEntity rootEntityHolder ? rootEntityHolder.RootEntity : (x as IComponentContainer)?.RootElement() as IEntity)?.Name
                    ?? ((IZoneable)x).ZoneableName)).Distinct().ToList();

            var title = LocalizationManager.GetResource<string>(AudioCommonTextKeys.PossibleOverflow);
            // The singular or plural text is chosen by name count, and the names are joined with
            // ", " into its placeholder; for example two devices A and B give "A, B".
            var message = string.Format(names.Count == 1
                ? LocalizationManager.GetResource<string>(AudioCommonTextKeys.PossibleOverflow_OneDevice)
                : LocalizationManager.GetResource<string>(AudioCommonTextKeys.PossibleOverflow_MultiDevices), string.Join(", ", names));
            
            PIoC.Get<INotificationProvider>().ShowNotification(title, message, NotificationType.Warning, true);
        }

        /// <summary>
        /// Ensures the unique sub zone number.
        /// </summary>
        /// <param name="num">The num.</param>
        /// <returns></returns>
        public uint EnsureUniqueSubZoneNumber(uint num)
        {
            // A read lock keeps the set of numbers stable while the free one is chosen.
            using (var token = SubZones.Lock.CreateReadToken())
            {
                token.Acquire();
                // Returns the requested number when it is non-zero and unused; otherwise returns
                // the smallest free number starting at 1.
                var nums = SubZones.Select(x => x.SubZoneNumber).ToList();
                
                if (nums.Count == 0)
                {
                    // With no sub zones any non-zero number is free, and 0 becomes 1.
                    return num == 0 ? 1 : num;
                }

                if (!nums.Contains(num) && num != 0)
                {
                    return num;
                }

                // Searching 1 to max+1 always finds a gap, since max+1 is not in the list; for
                // used numbers {1, 2, 4} and a request of 0 the loop returns 3, and for {1, 2, 3}
                // it returns 4.
                var max = nums.Max();
                for (uint i = 1; i < max + 2; i++)
                {
                    if (!nums.Contains(i))
                    {
                        num = i;
                        break;
                    }
                }

                return num;
            }
        }

        /// <summary>
        /// Relinks this zone.
        /// </summary>
        public void Relink()
        {
            // IsRelinking is set without a property change, so only code that reads it during the
            // call sees it true.
            IsRelinking = true;

            // Iterates a snapshot because Remove and TryAdd change Zoned while the loop runs.
            foreach (var zoned in Zoned.ToList())
            {
                // Removing first makes the collection-changed handler clear any priority slot held
                // by a removed source. The TryAdd that follows raises the add path again, and the
                // slot the source held is then given back when the add succeeds.
                var priority = zoned is ISourceEntity source ? m_activeSourceByPriority.IndexOf(source) : -1;
                Zoned.Remove(zoned);
                // If TryAdd fails the entity stays out of the zone, and the handler has already
                // cleared any slot it held.
                if (Zoned.TryAdd(zoned) && priority >= 0)
                {
                    SetActiveSourceByPriority((ISourceEntity)zoned, priority);
                }
            }

            IsRelinking = false;
        }

        /// <summary>
        /// Relinks the specified zoneable.
        /// </summary>
        /// <param name="zoneable">The zoneable.</param>
        public void Relink(IZoneable zoneable)
        {
            // A null zoneable does nothing and leaves IsRelinking unchanged.
            if (zoneable == null)
            {
                return;
            }

            IsRelinking = true;

            // Same steps as the full Relink, for one entity: the slot it held is recorded, cleared
            // by the remove, and given back only if re-adding succeeds.
            var priority = zoneable is ISourceEntity source ? m_activeSourceByPriority.IndexOf(source) : -1;
            Zoned.Remove(zoneable);
            if (Zoned.TryAdd(zoneable) && priority >= 0)
            {
                SetActiveSourceByPriority((ISourceEntity)zoneable, priority);
            }

            IsRelinking = false;
        }

        /// <summary>
        /// Removes the sub zone.
        /// </summary>
        /// <param name="subZone">The sub zone.</param>
        /// <returns></returns>
        public bool RemoveSubZone(ISubZone subZone)
        {
            // Returns false, with no other effect, when the sub zone is not in this zone.
            if (!m_subZones.Remove(subZone))
            {
                return false;
            }

            // Only the concrete SubZone type was registered as a wrapper block, so only that type
            // is removed from the wrapper.
            if (subZone is SubZone subzone)
            {
                Wrapper.RemoveBlock(subzone);
            }

            // The sub zone's members are cleared before it is disposed so it holds no entities
            // afterwards.
            subZone.SubZoned.Clear();

            if (subZone is IDisposable disp)
            {
                disp.Dispose();
            }

            return true;
        }

        /// <summary>
        /// Adds the new sub zone.
        /// </summary>
        /// <returns></returns>
        public ISubZone AddNewSubZone(string name = null)
        {
            // Returns null instead of throwing once 26 sub zones exist.
            if (m_subZones.Count >= MaxNumberOfSubzones)
            {
                return null;
            }

            // Passing 0 always yields the lowest free sub-zone number.
            var subZoneNumber = EnsureUniqueSubZoneNumber(0);
            var subZoneId = InstSysUniqueIdHelper.EnsureUniqueSubZoneId(1);
            // The key "subzones.{id}" is the same prefix InnerSetStatus looks for when it rebuilds
            // sub zones from a saved status.
            var subZone = new SubZone($"subzones.{subZoneId}", Wrapper, subZoneNumber, subZoneId) { Name = name };
           
            // The sub zone goes into both the list and the wrapper blocks; RemoveSubZone undoes
            // both.
            m_subZones.Add(subZone);
            Wrapper.AddBlock(subZone);

            return subZone;
        }

        /// <summary>
        /// Checks whether the zoneable can be assigned: a source is accepted only
        /// while the zone holds no more than 16 sources.
        /// </summary>
        /// <returns></returns>
        public bool CanBeAssignedTo(IZoneable zoneable)
        {
            if (zoneable == null)
            {
                return false;
            }

            // Entities that are not sources are always accepted; only sources are limited by
            // count.
            return zoneable is not ISourceEntity || Zoned.OfType<ISourceEntity>().CountLesserOrEqualThan(16);
        }

        /// <summary>
        /// Writes the zone's own state into the registry returned by the base status; the priority
        /// list is saved as strings, with an empty string for an empty slot.
        /// </summary>
        public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.None)
        {
            //base status
            var status = base.GetStatus(operation);
            //active source id
            if (ActiveSource != null)
            {
                // ActiveSource is still written as a single id next to the priority list, which
                // InnerSetStatus reads when no priority list is present.
                status.Registry.Add(nameof(ActiveSource), ActiveSource.Id);
            }
            //active source per priority
            status.Registry[nameof(ActiveSourceByPriority)] = ActiveSourceByPriority.Select(x => x?.Id.ToString() ?? string.Empty).ToList();
            //is global
            status.Registry[nameof(IsGlobal)] = IsGlobal;
            //zone id
            if (operation is StatusOperation.SceneLoad or StatusOperation.ExportRestore or StatusOperation.OverwriteId)
            {
                // Zone id and global number are saved only for scene load, export restore and id
                // overwrite, the same operations in which identities need carrying over.
                status.Registry[nameof(ZoneId)] = ZoneId;
                //zone global number
                status.Registry[nameof(ZoneGlobalNumber)] = ZoneGlobalNumber;
            }
            //is gain blocked
            status.Registry[nameof(IsGainBlocked)] = IsGainBlocked;
            //is Active Source blocked
            status.Registry[nameof(IsActiveSourceBlocked)] = IsActiveSourceBlocked;
            //index
            status.Registry[nameof(Index)] = Index;
            //done
            return status;
        }
        protected override string GetContainerName() => nameof(Zone);

        protected override ZoneWrapper GetWrapper() => new ZoneWrapper("zone", this);

        /// <summary>
        /// Marks the root entity of every zoned component as setting status before the base
        /// handling runs; Distinct marks a root shared by several components only once.
        /// </summary>
        protected override void OnSetStatusBegan()
        {
            foreach (var zoned in Zoned.OfType<IComponentContainer>().Select(x => x.RootElement()).Distinct()
                .OfType<IHandleIsSettingStatus>())
            {
                zoned.SetIsSettingStatus();
            }
            base.OnSetStatusBegan();
        }

        /// <summary>
        /// Mirror of OnSetStatusBegan, clearing the flag on the same roots after the status has
        /// been set.
        /// </summary>
        protected override void OnSetStatusEnded()
        {
            foreach (var zoned in Zoned.OfType<IComponentContainer>().Select(x => x.RootElement()).Distinct()
                .OfType<IHandleIsSettingStatus>())
            {
                zoned.SetIsSettingStatus(false);
            }
            base.OnSetStatusEnded();
        }

        

        /// <summary>
        /// Rebuilds sub zones, identities and active sources from a saved status for scene load and
        /// id overwrite; every other operation only clears the priority slots.
        /// </summary>
        protected override void InnerSetStatus(BaseStatus status, StatusOperation operation = StatusOperation.None)
        {

            // Pending ids from an earlier load are dropped so the collection-changed handler does
            // not apply stale ones.
            m_toActivateSourceIdPriorities = null;
            m_toActivateSourceId = null;

            if (operation is StatusOperation.SceneLoad or StatusOperation.OverwriteId)
            {
                // Sub zones are created and added as wrapper blocks before the base call processes
                // the status; ToList is needed because an id overwrite edits the registry inside
                // this loop.
                foreach (var subZoneStatus in status.Registry.Where(x => x.Key.StartsWith("subzones."))
                    .ToList())
                {
                    // An entry lacking a sub zone id or number is skipped and gets no sub zone.
                    if (subZoneStatus.Value is BaseStatus subZoneStatusBase &&
                        subZoneStatusBase.Registry.TryGetValue("SubZoneId", out uint id) &&
                        subZoneStatusBase.Registry.TryGetValue("SubZoneNumber", out uint number))
                    {
                        var key = subZoneStatus.Key;

                        if (operation is StatusOperation.OverwriteId)
                        {
                            uint uniqueId = InstSysUniqueIdHelper.EnsureUniqueSubZoneId(id);

                            // When the id is already in use, the status entry moves to the new key
                            // so the saved status stays under the key the new sub zone uses.
                            if (uniqueId != id)
                            {
                                id = uniqueId;
                                status.Registry.Remove(key);
                                key = $"subzones.{id}";
                                status.Registry[key] = subZoneStatusBase;
                            }
                        }

                        var subZone = new SubZone(key, Wrapper, number, id);
                        m_subZones.Add(subZone);
                        Wrapper.AddBlock(subZone);
                    }
                }
            }

            base.InnerSetStatus(status, operation);

            if (operation is StatusOperation.SceneLoad or StatusOperation.OverwriteId)
            {
                if (status.Registry.TryGetValue(nameof(ZoneId), out uint zoneId))
                {
                    // Scene load keeps the saved id; an id overwrite makes it unique first, and so
                    // does the global number below.
                    ZoneId = operation is StatusOperation.OverwriteId ? InstSysUniqueIdHelper.EnsureUniqueZoneId(zoneId) : zoneId;
                }

                //Zone global number
                if (status.Registry.TryGetValue(nameof(ZoneGlobalNumber), out uint zoneGlobalNumber))
                {
                    ZoneGlobalNumber =
                        operation is StatusOperation.OverwriteId ? InstSysUniqueIdHelper.EnsureUniqueZoneNumber(zoneGlobalNumber) :
                        zoneGlobalNumber;
                }


                //Active sources
                if (ActivateSources(out var toActivateSourceIdPriorities, status))
                {
                    // Kept in the field so that sources joining Zoned later can still claim their
                    // saved slot in the collection-changed handler.
                    m_toActivateSourceIdPriorities = toActivateSourceIdPriorities;

                    // Sources already in the zone are placed now; each matched entry is set to
                    // null so the handler will not place it again.
                    foreach (var source in Zoned.OfType<ISourceEntity>())
                    {
                        var index = toActivateSourceIdPriorities.IndexOf(source.Id);
                        if (index >= 0)
                        {
                            SetActiveSourceByPriority(source, index);
                            toActivateSourceIdPriorities[index] = null;
                        }
                    }
                }
                else if (status.Registry.TryGetValue(nameof(ActiveSource), out Guid activeSourceId))
                {
                    // Fallback for a status with only a single active source: the id is parked for
                    // later arrival and applied to slot 0 now if the source is present.
                    m_toActivateSourceId = activeSourceId;
                    var source = Zoned.OfType<ISourceEntity>().FirstOrDefault(x => x.Id == activeSourceId);
                    
                    if (source != null)
                    {
                        SetActiveSourceByPriority(source, 0);
                    }
                }
                //Is gain blocked
                if (status.Registry.TryGetValue(nameof(IsGainBlocked), out bool isGainBlocked))
                {
                    IsGainBlocked = isGainBlocked;
                }

                //Is Active Source blocked
                if (status.Registry.TryGetValue(nameof(IsActiveSourceBlocked), out bool isActiveSourceBlocked))
                {
                    IsActiveSourceBlocked = isActiveSourceBlocked;
                }

                //Index
                if (status.Registry.TryGetValue(nameof(Index), out uint indexValue))
                {
                    Index = indexValue;
                }
            }
            else
            {
                //Clear Active sources
                for (var i = 0; i < ActiveSourceByPriority.Count; i++)
                {
                    // Other operations leave the zone with no active source at all.
                    SetActiveSourceByPriority(null, i);
                }
            }

            //Done
        }
        
        /// <summary>
        /// Sets one priority slot and recomputes the active source as the non-null entry with the
        /// highest index; for slots [A, B] B is active, and for [A, null] A is active. A priority
        /// of 2 or more is ignored.
        /// </summary>
        public void SetActiveSourceByPriority(ISourceEntity source, int priority)
        {
            if (m_activeSourceByPriority.Count <= priority)
            {
                return;
            }

            // Cheap check outside the lock; it is repeated after the lock is taken because another
            // thread may have written the slot in between.
            if (m_activeSourceByPriority[priority] == source)
            {
                return;
            }

            ISourceEntity activeSource = null;

            using (var token = m_activeSourceByPriority.Lock.CreateWriteToken())
            {
                //Token Acquired
                token.Acquire();

                if (m_activeSourceByPriority[priority] == source)
                {
                    return;
                }

                m_activeSourceByPriority[priority] = source;

                // Scans from the top down so the first non-null entry found is the highest
                // priority; with both slots empty activeSource stays null.
                for (int i = m_activeSourceByPriority.Count - 1; i >= 0; i--)
                {
                    if (m_activeSourceByPriority[i] == null)
                    {
                        continue;
                    }
                    activeSource = m_activeSourceByPriority[i];
                    break;
                }
                //Token Released
            }

            // The command is sent only when the computed active source actually differs from the
            // cached one.
            if (m_activeSource != activeSource)
            {
                IsActiveSourceChanging = true;
                // The first lambda sends the zone id with the source's SourceId, or 0 when there
                // is none, and the second updates the cached active source and raises its change.
                activeSource.SetInstSysParameter(this, x => _ = InstallationSystemCommandsHelper.SetZoneActiveSource(ZoneId, x?.SourceId ?? 0), x =>
                {
                    // Switching directly between two sources first raises a change with null, so
                    // listeners see the old source leave before the new one arrives.
                    if (x != null && m_activeSource != null)
                    {
                        m_activeSource = null;
                        OnPropertyChanged(nameof(ActiveSource));
                    }
                    m_activeSource = x;
                    OnPropertyChanged(nameof(ActiveSource));
                    return true;
                });
                IsActiveSourceChanging = false;
            }

            // Outside deployment any slot write marks the active scene modified, even when the
            // active source itself did not change.
            if (!InstallationSystemManager.Instance.IsDeployed)
            {
                InstallationSystemManager.Instance.IsActiveSceneModified = true;
            }
        }

        /// <summary>
        /// Accepts the saved priority list either as Guid? values or as the strings GetStatus
        /// writes; returns false when neither form is present.
        /// </summary>
        private static bool ActivateSources(out List<Guid?> pr, BaseStatus status)
        {
            if (!status.Registry.TryGetValue(nameof(ActiveSourceByPriority), out List<Guid?> list))
            {
                if (!status.Registry.TryGetValue(nameof(ActiveSourceByPriority), out List<string> stringList))
                {
                    pr = null;
                    return false;
                }

                // Strings that do not parse, such as the empty string saved for an empty slot,
                // become null; ["guid-text", ""] gives [that Guid, null].
                pr = stringList.Select(x => Guid.TryParse(x, out var result) ? result : (Guid?)null).ToList();
            }
            else
            {
                pr = list;
            }

            return true;
        }

        /// <summary>
        /// Gets the install sys status.
        /// </summary>
        /// <returns></returns>
        public ZoneStatus GetInstallSysStatus()
        {
            // Gain limits are kept in dB on this entity and converted to linear values for the
            // status.
            return new ZoneStatus
            {
                Id = ZoneId,
                Name = Name,
                AvailableSources = Zoned.OfType<ISourceEntity>().Select(x => x.SourceId).ToList(),
                Speakers = Zoned.OfType<ISpeaker>().Select(x => x.SpeakerId).ToList(),
                MaxGainLimit = MaxGainLimit.EditableState.DbToLinear(),
                MinGainLimit = MinGainLimit.EditableState.DbToLinear(),
                GainLimitsEnable = GainLimitsEnable.EditableState,
                SubZones = m_subZones.Select(x => x.SubZoneId).ToList()
            };
        }

        /// <summary>
        /// Sets the install sys status.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <returns></returns>
        public bool SetInstallSysStatus(ZoneStatus status)
        {
            // A blank name falls back to the model name through the Name setter; the limits are
            // converted back from linear to dB.
            Name = status.Name;
            MaxGainLimit.EditableState = status.MaxGainLimit.LinearToDB();
            MinGainLimit.EditableState = status.MinGainLimit.LinearToDB();
            GainLimitsEnable.EditableState = status.GainLimitsEnable;

            return true;
        }

        /// <summary>
        /// Gets the install sys scene status.
        /// </summary>
        /// <returns></returns>
        public ZoneSceneStatus GetInstallSysSceneStatus()
        {
            // Empty priority slots and a missing active source are both sent as source id 0.
            var zoneSceneStatus = new ZoneSceneStatus
            {
                ZoneId = ZoneId,
                ActiveSource = ActiveSource?.SourceId ?? 0,
                Mute = ProvideMute.EditableState,
                Gain = ProvideGain.EditableState.DbToLinear(),
                Filters = EqualizerInstSysHelper.GetIirFilterStatuses(Equalizer),
                ActiveSourceByPriority = ActiveSourceByPriority.Select(x => x?.SourceId ?? 0).ToList()
            };

            return zoneSceneStatus;
        }

        /// <summary>
        /// Sets the install sys scene status.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <returns></returns>
        public bool SetInstallSysSceneStatus(ZoneSceneStatus status)
        {
            // Gain is skipped only when it is blocked and the system is deployed; mute below is
            // always applied.
            if (!IsGainBlocked || !InstallationSystemManager.Instance.IsDeployed)
            {
                ProvideGain.EditableState = status.Gain.LinearToDB();
            }
            ProvideMute.EditableState = status.Mute;

            // While deployed with the active source blocked, slot 0 is protected and only slots
            // from 1 upward are written.
            var firstForcedPriority = !IsActiveSourceBlocked || !InstallationSystemManager.Instance.IsDeployed ? 0 : 1;
            if (status.ActiveSourceByPriority != null)
            {
                // Walks the slots from the last down to firstForcedPriority; a source id that
                // matches no zoned source sets null and so clears that slot, and entries past the
                // second slot are ignored by SetActiveSourceByPriority.
                for (var i = status.ActiveSourceByPriority.Count - 1; i >= firstForcedPriority; i--)
                {
                    var src = status.ActiveSourceByPriority[i];
                    var source = Zoned.OfType<ISourceEntity>().FirstOrDefault(x => x.SourceId == src);
                    SetActiveSourceByPriority(source, i);
                }
            }
            else
            {
                // Without a priority list only slot 0 could change, so a protected slot 0 leaves
                // just the filters to apply.
                if (firstForcedPriority > 0)
                {
                    return EqualizerInstSysHelper.SetIirFilterStatuses(Equalizer, status.Filters);
                }

                // An id with no matching zoned source clears slot 0.
                var source = Zoned.OfType<ISourceEntity>().FirstOrDefault(x => x.SourceId == status.ActiveSource);
                SetActiveSourceByPriority(source, 0);
            }

            // The return value is the result of applying the equalizer filter statuses.
            return EqualizerInstSysHelper.SetIirFilterStatuses(Equalizer, status.Filters);
        }

        #region Private Methods

        /// <summary>
        /// Keeps IsAssigned, pending active-source ids and priority slots in step with the
        /// membership of Zoned, then schedules the out-of-flow check.
        /// </summary>
        private void Zoned_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            IsAssigned = Zoned.Count > 0;

            if (e.NewItems != null)
            {
                // A pending priority list takes precedence over a pending single id, matching the
                // order InnerSetStatus tried them.
                if (m_toActivateSourceIdPriorities != null)
                {
                    foreach (var source in e.NewItems.OfType<ISourceEntity>())
                    {
                        var index = m_toActivateSourceIdPriorities.IndexOf(source.Id);
                        if (index >= 0)
                        {
                            SetActiveSourceByPriority(source, index);
                            // The entry is set to null so the same source arriving again does not
                            // reclaim the slot.
                            m_toActivateSourceIdPriorities[index] = null;
                        }
                    }
                }
                else if (m_toActivateSourceId != null)
                {
                    var source = e.NewItems.OfType<ISourceEntity>().FirstOrDefault(x => x.Id == m_toActivateSourceId);
                    if (source != null)
                    {
                        SetActiveSourceByPriority(source, 0);
                        m_toActivateSourceId = null;
                    }
                }
            }

            // A removed source gives up any slot it held, which can change the active source;
            // Relink relies on this before it restores the slot.
            if (e.OldItems != null)
            {
                foreach (var source in e.OldItems.OfType<ISourceEntity>())
                {
                    var index = m_activeSourceByPriority.IndexOf(source);
                    if (index >= 0)
                    {
                        SetActiveSourceByPriority(null, index);
                    }
                }
            }

            // The out-of-flow check is started through the task factory rather than run inline on
            // every collection change.
            Task.Factory.StartNewCollective(CheckForOutOfFlows, 200, false, RecursiveInvokeContextKey);
        } 
        #endregion
    }
}
