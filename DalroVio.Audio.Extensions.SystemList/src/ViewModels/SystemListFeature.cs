/*
 * Drives the system list pane. It sorts wrapped remote devices into amplifier, active-speaker and
 * discovered lists, keeps a selection per list, and turns each selection into enable flags for the
 * firmware update and standby commands. Wrappers come from an entity wrapper manager and a
 * speaker-mate manager, and collection and property events re-sort them so each wrapper sits in
 * one of the three lists. A threading timer applies scheduled power tasks, while an auto-discovery
 * timer re-probes disconnected devices of the visible tab, running only between
 * AttachWrapperEvents and DetachWrapperEvents. Firmware download manager events supply
 * latest-firmware info and a progress bar, and removing a device whose update is in progress is
 * cancelled with a warning.
 */
using Armonia.UI.Shell;
using Armonia.UI.Workspace;
using Armonia.UI.ViewModels.Shell;
using Caliburn.Micro;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Extensions.SystemList.Localization;
using DalroVio.Audio.Extensions.SystemList.Models;
using DalroVio.Audio.Windows.Wrappers;
using DalroVio.Audio.Windows;
using DalroVio.BaseImplementations;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;
using DalroVio.Entities.ActiveSpeakers;
using DalroVio.Entities.Firmware;
using DalroVio.Events;
using DalroVio.Extensions;
using DalroVio.FirmwareUpdate;
using DalroVio.FirmwareUpdate.EventsArgs;
using DalroVio.FirmwareUpdate.Model;
using DalroVio.Globalization;
using DalroVio.Globalization.Extensions;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Collections;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.MVVM.Windows.MessageBoxes;
using DalroVio.Network;
using DalroVio.Network.EventArguments;
using DalroVio.Plugins;
using DalroVio.Security;
using DalroVio.Versioning;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;

namespace DalroVio.Audio.Extensions.SystemList.ViewModels
{
    /// <summary>
    /// Exported for MEF composition; the host builds it through the importing constructor below.
    /// </summary>
    [Export]
    public class SystemListFeature : ShellPane, ISystemStatus
    {
        /// <summary>
        /// Period of the scheduler tick, and also the minimum gap between two non-forced Discovery
        /// calls: with 10000 ms, a non-forced call 4 s after the previous discovery is dropped.
        /// </summary>
        private const int REFRESH_INTERVAL_MILLISECONDS = 10000;

        /// <summary>
        /// Interval of the auto-discovery timer; each elapse runs a forced Discovery, so the
        /// throttle in Discovery does not block it.
        /// </summary>
        private const int AUTODISCOVERY_INTERVAL_MILLISECONDS = 10000;

        /// <summary>
        /// Backing lists for the three tabs, exposed read-only through ActiveSpeakers, Amplifiers
        /// and Discovered; only addItem and removeItem change their contents.
        /// </summary>
        private readonly ObservableCollection<SystemListWrapper> m_activeSpeakers;

        private readonly ObservableCollection<SystemListWrapper> m_amplifiers;

        /// <summary>
        /// Raises Elapsed on a pool thread; started by AttachWrapperEvents and Refresh, stopped by
        /// DetachWrapperEvents and at the start of Refresh.
        /// </summary>
        private readonly System.Timers.Timer m_automaticDiscovery;

        private readonly ObservableCollection<SystemListBaseWrapper> m_discovered;

        /// <summary>
        /// Source of SystemListWrapper items; its Items collection is watched by
        /// Items_CollectionChanged and is the set searched for permissions, scheduled tasks and
        /// remove cancelling.
        /// </summary>
        private readonly RemoteRemoteableEntityWrapperManager<SystemListWrapper> m_entityWrapperManager;

        /// <summary>
        /// Drives onTick; scheduled with no initial delay in the constructor and disposed in
        /// Dispose.
        /// </summary>
        private readonly System.Threading.Timer m_timer;

        private bool m_anyEntityDiscovered;

        private bool m_canStandByActiveSpeakers;

        private bool m_canStandByAmpli;

        private bool m_canUpdateActiveSpeakers;

        private bool m_canUpdateAmpli;

        private bool m_canUpdateDiscovered;

        private bool m_isRefreshActiveSpeakers;

        private bool m_isRefreshAmplifiers;

        private bool m_isRefreshDiscovered;

        /// <summary>
        /// Time of the last Discovery call that got past the throttle; it starts at
        /// DateTime.MinValue, so the first non-forced call runs.
        /// </summary>
        private DateTime m_lastDiscovery;

        /// <summary>
        /// Time the remove-cancel warning was last shown, so it appears at most once per two
        /// seconds.
        /// </summary>
        private DateTime m_lastReportCancel;

        /// <summary>
        /// Set while onTick walks the task list, so a tick arriving during a long pass returns at
        /// once.
        /// </summary>
        private bool m_schedulerBusy;

        /// <summary>
        /// Selections bound from the view; each setter moves the CollectionChanged handler to the
        /// new instance and recomputes the matching Can flags.
        /// </summary>
        private ObservableCollection<object> m_selectedActiveSpeakers;

        private ObservableCollection<object> m_selectedAmplifiers;

        private ObservableCollection<object> m_selectedDiscovered;

        /// <summary>
        /// 0 is the amplifier tab, 1 the active-speaker tab and 2 the discovered tab, as read by
        /// Discovery and Show.
        /// </summary>
        private int m_selectedTabIndex;

        private int m_totalDownloadPercentage;

        private string m_totalDownloadText;

        private bool m_viewLoaded;

        public PluginConfiguration Configuration { get; internal set; }

        public AudioSystem AudioSystem { get; private set; }

        /// <summary>
        /// Resolved from the IoC container on each read, not cached; FpspkUpdater below works the
        /// same way.
        /// </summary>
        public IShell Shell
        {
            get
            {
                return IoC.Get<IShell>();
            }
        }

        public IFpspkUpdater FpspkUpdater
        {
            get
            {
                return IoC.Get<IFpspkUpdater>();
            }
        }

        /// <summary>
        /// True when at least one wrapper from the entity wrapper manager has a RemoteEntity;
        /// recomputed by evaluateAnyEntityDiscovered when a wrapper's RemoteEntity changes.
        /// </summary>
        public bool AnyEntityDiscovered
        {
            get
            {
                return this.m_anyEntityDiscovered;
            }

            private set
            {
                // Equal values return early so bound views get no redundant change notice; the
                // other setters follow the same pattern.
                if (this.m_anyEntityDiscovered == value)
                {
                    return;
                }

                this.m_anyEntityDiscovered = value;
                this.NotifyOfPropertyChange(() => this.AnyEntityDiscovered);
            }
        }

        protected IAudioPluginHost Host { get; private set; }

        /// <summary>
        /// Bindable view of all entity wrapper manager items, without the split into tabs and
        /// without speaker mates.
        /// </summary>
        public ReadOnlyBindableCollection<SystemListWrapper> EntitiesChannels { get; private set; }

        public ReadOnlyBindableCollection<SystemListWrapper> Amplifiers { get; private set; }

        public ReadOnlyBindableCollection<SystemListWrapper> ActiveSpeakers { get; private set; }

        public ReadOnlyBindableCollection<SystemListBaseWrapper> Discovered { get; private set; }

        public ObservableCollection<object> SelectedAmplifiers
        {
            get
            {
                return this.m_selectedAmplifiers;
            }

            set
            {
                if (this.m_selectedAmplifiers == value)
                {
                    return;
                }

                // Unhook the old collection first, so edits to a replaced selection no longer
                // change the flags.
                if (this.m_selectedAmplifiers != null)
                {
                    this.m_selectedAmplifiers.CollectionChanged -= this.SelectedAmplifiers_CollectionChanged;
                }

                this.m_selectedAmplifiers = value;
                if (this.m_selectedAmplifiers != null)
                {
                    this.m_selectedAmplifiers.CollectionChanged += this.SelectedAmplifiers_CollectionChanged;
                }

                // Recompute the flags at once, since the new collection may already hold items; a
                // null value sets both amplifier flags to false.
                this.updateSelectedAmplifiersRelatedProperties();
                this.NotifyOfPropertyChange(() => this.SelectedAmplifiers);
            }
        }

        public ObservableCollection<object> SelectedActiveSpeakers
        {
            get
            {
                return this.m_selectedActiveSpeakers;
            }

            set
            {
                if (this.m_selectedActiveSpeakers == value)
                {
                    return;
                }

                if (this.m_selectedActiveSpeakers != null)
                {
                    this.m_selectedActiveSpeakers.CollectionChanged -= this.SelectedActiveSpeakers_OnCollectionChanged;
                }

                this.m_selectedActiveSpeakers = value;
                if (this.m_selectedActiveSpeakers != null)
                {
                    this.m_selectedActiveSpeakers.CollectionChanged += this.SelectedActiveSpeakers_OnCollectionChanged;
                }

                // A null value clears both active-speaker flags.
                this.updateSelectedActiveSpeakersRelatedProperties();
                this.NotifyOfPropertyChange(() => this.SelectedActiveSpeakers);
            }
        }

        public ObservableCollection<object> SelectedDiscovered
        {
            get
            {
                return this.m_selectedDiscovered;
            }

            set
            {
                if (this.m_selectedDiscovered == value)
                {
                    return;
                }

                if (this.m_selectedDiscovered != null)
                {
                    this.m_selectedDiscovered.CollectionChanged -= this.SelectedDiscovered_OnCollectionChanged;
                }

                this.m_selectedDiscovered = value;
                if (this.m_selectedDiscovered != null)
                {
                    this.m_selectedDiscovered.CollectionChanged += this.SelectedDiscovered_OnCollectionChanged;
                }

                this.updateSelectedDiscoveredRelatedProperties();
                this.NotifyOfPropertyChange(() => this.SelectedDiscovered);
            }
        }

        /// <summary>
        /// Whether the logged-in user may modify all listed devices; onEntityAddedd can only lower
        /// it, and refreshMayModifyStatus recomputes it in full.
        /// </summary>
        public bool MayModifyStatus
        {
            get
            {
                return this.m_mayModifyStatus;
            }

            private set
            {
                if (this.m_mayModifyStatus == value)
                {
                    return;
                }

                this.m_mayModifyStatus = value;
                this.NotifyOfPropertyChange(() => this.MayModifyStatus);
            }
        }

        /// <summary>
        /// Set from download progress events and reset to 0 when downloads start.
        /// </summary>
        public int TotalDownloadPercentage
        {
            get
            {
                return this.m_totalDownloadPercentage;
            }

            set
            {
                if (this.m_totalDownloadPercentage == value)
                {
                    return;
                }

                this.m_totalDownloadPercentage = value;
                this.NotifyOfPropertyChange(() => this.TotalDownloadPercentage);
            }
        }

        public int SelectedTabIndex
        {
            get
            {
                return this.m_selectedTabIndex;
            }

            set
            {
                if (this.m_selectedTabIndex == value)
                {
                    return;
                }

                this.m_selectedTabIndex = value;
                this.NotifyOfPropertyChange(() => this.SelectedTabIndex);
                // Opening the discovered tab while its list is empty starts a discovery on a
                // background task, forced so the 10000 ms throttle cannot skip it, and kept off
                // the thread that set the index.
                if (this.SelectedTabIndex == 2 && this.m_discovered.Count == 0)
                {
                    Task.Factory.StartNew(() =>
                    {
                        this.Discovery(true);
                    });
                }
            }
        }

        public string TotalDownloadText
        {
            get
            {
                return this.m_totalDownloadText;
            }

            set
            {
                if (this.m_totalDownloadText == value)
                {
                    return;
                }

                this.m_totalDownloadText = value;
                this.NotifyOfPropertyChange(() => this.TotalDownloadText);
            }
        }

        /// <summary>
        /// Source of the power tasks read by onTick and GetTaskFromUniqueId; while it is null,
        /// onTick does nothing and the lookup returns null.
        /// </summary>
        public Scheduler.Scheduler ScheduledTasks { get; set; }

        /// <summary>
        /// The five Can flags have public setters but are recomputed from the selections by the
        /// update…RelatedProperties methods whenever a selection changes.
        /// </summary>
        public bool CanUpdateAmpli
        {
            get
            {
                return this.m_canUpdateAmpli;
            }

            set
            {
                if (this.m_canUpdateAmpli == value)
                {
                    return;
                }

                this.m_canUpdateAmpli = value;
                this.NotifyOfPropertyChange(() => this.CanUpdateAmpli);
            }
        }

        public bool CanStandByAmpli
        {
            get
            {
                return this.m_canStandByAmpli;
            }

            set
            {
                if (this.m_canStandByAmpli == value)
                {
                    return;
                }

                this.m_canStandByAmpli = value;
                this.NotifyOfPropertyChange(() => this.CanStandByAmpli);
            }
        }

        public bool CanUpdateActiveSpeakers
        {
            get
            {
                return this.m_canUpdateActiveSpeakers;
            }

            set
            {
                if (this.m_canUpdateActiveSpeakers == value)
                {
                    return;
                }

                this.m_canUpdateActiveSpeakers = value;
                this.NotifyOfPropertyChange(() => this.CanUpdateActiveSpeakers);
            }
        }

        public bool CanStandByActiveSpeakers
        {
            get
            {
                return this.m_canStandByActiveSpeakers;
            }

            set
            {
                if (this.m_canStandByActiveSpeakers == value)
                {
                    return;
                }

                this.m_canStandByActiveSpeakers = value;
                this.NotifyOfPropertyChange(() => this.CanStandByActiveSpeakers);
            }
        }

        public bool CanUpdateDiscovered
        {
            get
            {
                return this.m_canUpdateDiscovered;
            }

            set
            {
                if (this.m_canUpdateDiscovered == value)
                {
                    return;
                }

                this.m_canUpdateDiscovered = value;
                this.NotifyOfPropertyChange(() => this.CanUpdateDiscovered);
            }
        }

        /// <summary>
        /// Busy indicators for the three Refresh commands; each is raised by Refresh and lowered
        /// about five seconds later by a delayed continuation, not when the refresh work ends.
        /// </summary>
        public bool IsRefreshAmplifiers
        {
            get
            {
                return this.m_isRefreshAmplifiers;
            }

            private set
            {
                if (this.m_isRefreshAmplifiers == value)
                {
                    return;
                }

                this.m_isRefreshAmplifiers = value;
                this.NotifyOfPropertyChange(() => this.IsRefreshAmplifiers);
            }
        }

        public bool IsRefreshActiveSpeakers
        {
            get
            {
                return this.m_isRefreshActiveSpeakers;
            }

            private set
            {
                if (this.m_isRefreshActiveSpeakers == value)
                {
                    return;
                }

                this.m_isRefreshActiveSpeakers = value;
                this.NotifyOfPropertyChange(() => this.IsRefreshActiveSpeakers);
            }
        }

        public bool IsRefreshDiscovered
        {
            get
            {
                return this.m_isRefreshDiscovered;
            }

            private set
            {
                if (this.m_isRefreshDiscovered == value)
                {
                    return;
                }

                this.m_isRefreshDiscovered = value;
                this.NotifyOfPropertyChange(() => this.IsRefreshDiscovered);
            }
        }

        /// <summary>
        /// Used by MEF; reads the plugin Guid from the PluginInformationAttribute on
        /// SystemListFeaturePlugin and chains to the internal constructor, which does not take the
        /// shell.
        /// </summary>
        [ImportingConstructor]
        public SystemListFeature(IAudioPluginHost host, IShell shell)
            : this(typeof(SystemListFeaturePlugin).GetAttributeValue((PluginInformationAttribute attribute) => attribute.Guid), host)
        {
        }

        /// <summary>
        /// Builds the lists, wires every event source and starts the scheduler timer; the
        /// auto-discovery timer is only created here and is started later by AttachWrapperEvents.
        /// </summary>
        internal SystemListFeature(Guid guid, IAudioPluginHost host)
            : base(guid, false)
        {
            this.Priority = 5;

            this.Host = host;
            this.AudioSystem = host.AudioSystem;

            // Both managers must exist before the loops below, which sort their current items into
            // the tab lists.
            this.m_entityWrapperManager = new RemoteRemoteableEntityWrapperManager<SystemListWrapper>(this.Host);
            this.m_speakerMatesManager = new SpeakerMateListManager();
            this.EntitiesChannels = this.m_entityWrapperManager.Items.AsBindable();

            this.m_amplifiers = new ObservableCollection<SystemListWrapper>();
            this.m_activeSpeakers = new ObservableCollection<SystemListWrapper>();
            this.m_discovered = new ObservableCollection<SystemListBaseWrapper>();
            this.Amplifiers = this.m_amplifiers.AsReadOnlyBindable();
            this.ActiveSpeakers = this.m_activeSpeakers.AsReadOnlyBindable();
            this.Discovered = this.m_discovered.AsReadOnlyBindable();
            // Items already present raise no CollectionChanged, so they are hooked and sorted
            // here; their InitializeWrapper call is left to AttachWrapperEvents.
            foreach (var item in this.m_entityWrapperManager.Items)
            {
                item.PropertyChanged += this.Item_OnPropertyChanged;
                this.addItem(item);
            }

            foreach (var mate in this.m_speakerMatesManager.Items)
            {
                mate.PropertyChanged += this.Item_OnPropertyChanged;
                this.addItem(mate);
            }

            // Later additions and removals in either manager flow through these handlers.
            this.m_entityWrapperManager.Items.CollectionChanged += this.Items_CollectionChanged;
            this.m_speakerMatesManager.Items.CollectionChanged += this.mates_CollectionChanged;

            // A new login can change device permissions, so it triggers refreshMayModifyStatus.
            AccessManager.Instance.OnUserLoggedIn += this.AccessManager_OnUserLoggedIn;

            // A due time of 0 runs the first tick at once on a pool thread, then every 10000 ms.
            this.m_timer = new System.Threading.Timer(this.onTick);
            this.m_timer.Change(0, REFRESH_INTERVAL_MILLISECONDS);

            this.m_automaticDiscovery = new System.Timers.Timer(AUTODISCOVERY_INTERVAL_MILLISECONDS);
            this.m_automaticDiscovery.Elapsed += this.m_automaticDiscovery_Elapsed;

            this.TotalDownloadText = "";

            // These subscriptions feed latest-firmware info, the progress bar and re-checks;
            // Dispose removes them.
            FirmwareDownloadManager.Istance.FeedFileLoaded += this.FirmwareDownloadManager_FeedFileLoaded;
            FirmwareDownloadManager.Istance.FirmwareDownloadsStarted += this.FirmwareDownloadManager_FirmwareDownloadStarted;
            FirmwareDownloadManager.Istance.FirmwareDownloadsProgress += this.FirmwareDownloadManager_FirmwareDownloadProgress;
            FirmwareDownloadManager.Istance.FirmwareDownloadsCompleted += this.FirmwareDownloadManager_FirmwareDownloadCompleted;
            FirmwareDownloadManager.Istance.PropertyChanged += this.FirmwareDownloadManager_PropertyChanged;

            // Lets CommunicationManager_RemoteEntityRemoving veto the removal of a device under
            // update; each added remote wrapper can trigger an update check.
            this.AudioSystem.CommunicationManager.RemoteEntityRemoving += this.CommunicationManager_RemoteEntityRemoving;
            this.AudioSystem.RemoteEntityWrapperAdded += this.onRemoteEntityAdded;

            // Only hosts that support plugin automations raise the ready event that initializes
            // the firmware download manager.
            if (this.Host is IPluginHostSupportPluginsAutomations pluginHost)
            {
                pluginHost.OnPluginsAutomationsReady += this.host_OnPluginsAutomationsReady;
            }

            // Assigned through the setters so the selection handlers are attached and every Can
            // flag starts at false for the empty selections.
            this.SelectedDiscovered = new ObservableCollection<object>();
            this.SelectedAmplifiers = new ObservableCollection<object>();
            this.SelectedActiveSpeakers = new ObservableCollection<object>();
        }

        /// <summary>
        /// Mirrors Items_CollectionChanged for speaker mates, which addItem puts in the discovered
        /// list, and also requests an update check when mates arrive.
        /// </summary>
        private void mates_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                // Only wrappers of the mate type are handled; other items in the event args are
                // ignored.
                foreach (var oldItem in e.OldItems.OfType<SystemListSpeakerMateWrapper>())
                {
                    oldItem.PropertyChanged -= this.Item_OnPropertyChanged;

                    // Wrappers are initialized only while the view is loaded, so detaching is
                    // skipped otherwise as well.
                    if (this.m_viewLoaded)
                    {
                        oldItem.DetachEventsWrapper();
                    }

                    this.removeItem(oldItem);
                }
            }

            if (e.NewItems != null)
            {
                foreach (var newItem in e.NewItems.OfType<SystemListSpeakerMateWrapper>())
                {
                    // Removing before adding leaves a single subscription when the same wrapper is
                    // added again.
                    newItem.PropertyChanged -= this.Item_OnPropertyChanged;
                    newItem.PropertyChanged += this.Item_OnPropertyChanged;

                    if (this.m_viewLoaded)
                    {
                        newItem.InitializeWrapper();
                    }

                    this.addItem(newItem);
                }

                // New mates bring firmware models that have not been checked yet.
                this.SignalCheckUpdates();
            }
        }

        /// <summary>
        /// A change of FirmwareUpdateVersionType changes which firmware counts as latest, so
        /// availability is checked again.
        /// </summary>
        private void FirmwareDownloadManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(FirmwareDownloadManager.FirmwareUpdateVersionType))
            {
                this.SignalCheckUpdates();
            }
        }

        /// <summary>
        /// Runs on a timer thread; it is skipped while firmware updates run and is forced because
        /// the timer interval already spaces the calls.
        /// </summary>
        private void m_automaticDiscovery_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (FirmwareUpdater.Istance.IsUpdatesRunning)
            {
                return;
            }

            this.Discovery(true);
        }

        /// <summary>
        /// Any add, remove or clear in a selection recomputes that selection's flags; the two
        /// handlers below do the same for their lists.
        /// </summary>
        private void SelectedDiscovered_OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.updateSelectedDiscoveredRelatedProperties();
        }

        private void SelectedActiveSpeakers_OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.updateSelectedActiveSpeakersRelatedProperties();
        }

        private void SelectedAmplifiers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.updateSelectedAmplifiersRelatedProperties();
        }

        /// <summary>
        /// Keeps the tab lists in step with the entity wrapper manager: removed wrappers are
        /// unhooked and taken out, and new ones are hooked, initialized if the view is loaded, and
        /// sorted into a tab.
        /// </summary>
        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (var oldItem in e.OldItems.OfType<SystemListWrapper>())
                {
                    oldItem.PropertyChanged -= this.Item_OnPropertyChanged;

                    if (this.m_viewLoaded)
                    {
                        oldItem.DetachEventsWrapper();
                    }

                    this.removeItem(oldItem);
                }
            }

            if (e.NewItems != null)
            {
                foreach (var newItem in e.NewItems.OfType<SystemListWrapper>())
                {
                    newItem.PropertyChanged -= this.Item_OnPropertyChanged;
                    newItem.PropertyChanged += this.Item_OnPropertyChanged;

                    if (this.m_viewLoaded)
                    {
                        newItem.InitializeWrapper();
                    }

                    this.addItem(newItem);
                }
            }

            // For the WS and H_Plus version types, the three tab lists together must hold as many
            // wrappers as both managers; a mismatch throws out of this handler.
            if (VersionHandler.IsAny(VersionType.WS, VersionType.H_Plus))
            {
                if ((m_entityWrapperManager.Items.Count + m_speakerMatesManager.Items.Count) != (this.m_amplifiers.Count + this.m_activeSpeakers.Count + this.m_discovered.Count))
                {
                    throw new Exception("SystemList is showing less or more entities than WS or H+, see issue #14155");
                }
            }
        }

        /// <summary>
        /// A new RemoteableEntity can change the wrapper's tab, so it is re-sorted; a new
        /// RemoteEntity also re-sorts it and then recomputes AnyEntityDiscovered.
        /// </summary>
        private void Item_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SystemListWrapper.RemoteableEntity))
            {
                this.onItemWrapperChange(sender);
                return;
            }

            if (e.PropertyName == nameof(SystemListWrapper.RemoteEntity))
            {
                this.onItemWrapperChange(sender);
                this.evaluateAnyEntityDiscovered();
            }
        }

        private void AccessManager_OnUserLoggedIn(object sender, EventArgs e)
        {
            this.refreshMayModifyStatus();
        }

        /// <summary>
        /// After downloads finish, every firmware-capable wrapper and mate gets fresh
        /// latest-version info, with no model filter.
        /// </summary>
        private void FirmwareDownloadManager_FirmwareDownloadCompleted(object sender, System.EventArgs e)
        {
            this.updateRemoteEntitiesLatestFwInfo();
        }

        /// <summary>
        /// Progress is cast to int before it is stored.
        /// </summary>
        private void FirmwareDownloadManager_FirmwareDownloadProgress(object sender, FirmwareDownloadProgressEventArgs e)
        {
            this.TotalDownloadPercentage = (int)e.Progress;
        }

        private void FirmwareDownloadManager_FirmwareDownloadStarted(object sender, FirmwareDownloadStartedEventArgs e)
        {
            this.TotalDownloadPercentage = 0;
            this.TotalDownloadText = LocalizationManager.GetResource<string>(TextKeysSysList.DownloadingFirmware);
        }

        /// <summary>
        /// A loaded feed file refreshes only wrappers whose firmware model identifier equals
        /// e.Model; a null or empty model refreshes all of them.
        /// </summary>
        private void FirmwareDownloadManager_FeedFileLoaded(object sender, FeedFileLoadedEventArgs e)
        {
            this.updateRemoteEntitiesLatestFwInfo(e.Model);
        }

        private void host_OnPluginsAutomationsReady(object sender, PluginHostPluginsAutomationsReadyEventArgs e)
        {
            // we initialize here in order to have all plugins automations ready to be used
            FirmwareDownloadManager.Istance.Initialize();
        }

        /// <summary>
        /// Only models that implement IFirmwareUpdatableModel need an availability check.
        /// </summary>
        private void onRemoteEntityAdded(object sender, RemoteEntityWrapperAddedEventArgs e)
        {
            if (!(e.Wrapper.Model is IFirmwareUpdatableModel))
            {
                return;
            }

            this.SignalCheckUpdates();
        }

        /// <summary>
        /// Cancels removal of a remote entity while a wrapper with the same communication address
        /// has an update in progress; addresses are compared by their string form.
        /// </summary>
        private void CommunicationManager_RemoteEntityRemoving(object sender, RemoteEntityRemovingEventArgs e)
        {
            // not busy, return
            if (!this.m_entityWrapperManager.Items.Select(x => x.RemoteWrap).Where(x => x != null).Any(p => p.Entity.CommunicationAddress.ToString().Equals(e.Entity.CommunicationAddress.ToString()) && p.IsUpdateInProgress))
            {
                return;
            }

            // The user is told why through a warning that reportRemoveCancel rate-limits.
            e.CancelRemoveOperation();
            this.reportRemoveCancel();
        }

        /// <summary>
        /// Hooked only between AttachWrapperEvents and DetachWrapperEvents; only RemoteableEntity
        /// instances are passed on.
        /// </summary>
        private void systemEntityRemoved(object sender, EntityRemovedEventArgs args)
        {
            if (args.Entity is RemoteableEntity entity)
            {
                this.onEntityRemoved(entity);
            }
        }

        /// <summary>
        /// Each added device can lower MayModifyStatus through onEntityAddedd.
        /// </summary>
        private void systemEntityAdded(object sender, EntityAddedEventArgs args)
        {
            if (args.Entity is RemoteableEntity entity)
            {
                this.onEntityAddedd(entity);
            }
        }

        /// <summary>
        /// Sorts one wrapper into a tab. Speaker mates go to discovered; SystemListWrapper items go
        /// by their RemoteableEntity, with IActiveSpeaker tested before IEntity, so an entity that
        /// is both lands among the active speakers.
        /// </summary>
        private void addItem(SystemListBaseWrapper item)
        {
            if (item is SystemListSpeakerMateWrapper mate)
            {
                this.m_discovered.Add(mate);
                return;
            }

            if (item is SystemListWrapper wrapper)
            {
                switch (item.RemoteableEntity)
                {
                    case IActiveSpeaker _:
                        {
                            this.m_activeSpeakers.Add(wrapper);
                            break;
                        }

                    case IEntity _:
                        {
                            this.m_amplifiers.Add(wrapper);
                            break;
                        }

                    // A null RemoteableEntity matches neither type pattern and falls here, into
                    // discovered.
                    default:
                        {
                            this.m_discovered.Add(item);
                            break;
                        }
                }
            }
            else
            {
                this.m_discovered.Add(item);
            }
        }

        /// <summary>
        /// Looks only at the entity wrapper manager, not at speaker mates.
        /// </summary>
        private void evaluateAnyEntityDiscovered()
        {
            this.AnyEntityDiscovered = this.m_entityWrapperManager.Items.Any(x => x.RemoteEntity != null);
        }

        /// <summary>
        /// Can only turn MayModifyStatus from true to false; it becomes true again only when
        /// refreshMayModifyStatus recomputes it from the device serials.
        /// </summary>
        private void onEntityAddedd(IRemoteableEntity entity)
        {
            this.MayModifyStatus &= AccessManager.Instance.Check("ARMONIA.DEVICES." + entity.Serial, 2, "");
        }

        /// <summary>
        /// Recomputes permissions only when a wrapper still holds an entity with the removed
        /// entity's Id; otherwise it returns with no change.
        /// </summary>
        private void onEntityRemoved(IEntity entity)
        {
            var otherEntity = this.m_entityWrapperManager.Items.Select(x => x.RemoteableEntity).Where(x => x != null).FirstOrDefault(e => entity.Id == e.Id);
            if (otherEntity == null)
            {
                return;
            }

            this.refreshMayModifyStatus();
        }

        /// <summary>
        /// Re-sorting is a remove followed by an add, so a wrapper whose entity type changed moves
        /// to the matching tab; other sender types are ignored.
        /// </summary>
        private void onItemWrapperChange(object sender)
        {
            if (sender is SystemListWrapper wrapper)
            {
                this.removeItem(wrapper);
                this.addItem(wrapper);
            }
        }

        /// <summary>
        /// For each active scheduled task, finds the wrapper whose RemoteableEntity.LinkId equals
        /// the task's UniqueId and sets its OnOff to the task's power-on flag; an active task with
        /// power-on false sets OnOff to false.
        /// </summary>
        private void onTick(object arg)
        {
            if (this.m_schedulerBusy)
            {
                return;
            }

            // The busy flag is set before the scheduler is read, so the null-scheduler path must
            // clear it itself; the finally block clears it on all other paths.
            this.m_schedulerBusy = true;
            var scheduler = this.ScheduledTasks;
            if (scheduler == null)
            {
                this.m_schedulerBusy = false;
                return;
            }

            try
            {
                // checking automatic tasks
                foreach (var task in scheduler.TaskList)
                {
                    if (!task.IsTaskActive())
                    {
                        continue;
                    }

                    var entity = this.GetEntityFromUniqueId(task.UniqueId);
                    if (entity != null)
                    {
                        entity.OnOff = task.IsPowerOnActive();
                    }
                }
            }
            finally
            {
                this.m_schedulerBusy = false;
            }
        }

        /// <summary>
        /// Grants modify status only if the user passes the device check for every wrapped entity
        /// and stops at the first denial; with no entities the result is true.
        /// </summary>
        private void refreshMayModifyStatus()
        {
            bool mayModify = true;
            // ToList takes a snapshot of the entities before the permission calls run.
            foreach (var remEnt in this.m_entityWrapperManager.Items.Select(x => x.RemoteableEntity).Where(x => x != null).ToList())
            {
                mayModify &= AccessManager.Instance.Check("ARMONIA.DEVICES." + remEnt.Serial, 2, "");

                if (!mayModify)
                {
                    break;
                }
            }

            this.MayModifyStatus = mayModify;
        }

        /// <summary>
        /// A wrapper sits in one list, so removal stops at the first list that held it; a wrapper
        /// found in none is a no-op.
        /// </summary>
        private void removeItem(SystemListBaseWrapper item)
        {
            if (this.m_discovered.Remove(item))
            {
                return;
            }

            if (!(item is SystemListWrapper wrapper))
            {
                return;
            }

            if (this.m_amplifiers.Remove(wrapper))
            {
                return;
            }

            this.m_activeSpeakers.Remove(wrapper);
        }

        /// <summary>
        /// Shows the warning at most once per two seconds: a second cancel 1.5 s after the last
        /// warning is silent, while one at 2.5 s shows it again.
        /// </summary>
        private void reportRemoveCancel()
        {
            if ((DateTime.Now - this.m_lastReportCancel).TotalSeconds < 2)
            {
                return;
            }

            IoC.Get<IWindowManagerEx>().ShowMessageBox(null, LocalizationManager.GetResource<string>(TextKeysSysList.FwUpdateRemEntityRemoveCancelMsg),
                                                       LocalizationManager.GetResource<string>(AudioCommonTextKeys.WarningExclamation), MessageBoxButton.OK,
                                                       MessageBoxImage.Exclamation, MessageBoxResult.OK, null);

            this.m_lastReportCancel = DateTime.Now;
        }

        /// <summary>
        /// Discovered items offer only firmware update, and only while no firmware update is
        /// running; a null selection gives false.
        /// </summary>
        private void updateSelectedDiscoveredRelatedProperties()
        {
            var items = this.SelectedDiscovered?.OfType<SystemListBaseWrapper>().ToList();
            this.CanUpdateDiscovered = items?.Any(x => x.CanBeUpdated && !FirmwareUpdater.Istance.IsUpdatesRunning) ?? false;
        }

        /// <summary>
        /// Update is enabled if any item can take firmware while no update runs, or can update its
        /// presets list; because &amp;&amp; binds before ||, presets alone enable it even during a
        /// firmware update. Standby needs an item that supports on/off and can switch now.
        /// </summary>
        private void updateSelectedActiveSpeakersRelatedProperties()
        {
            var items = this.SelectedActiveSpeakers?.OfType<SystemListWrapper>().ToList();
            if (items != null)
            {
                this.CanUpdateActiveSpeakers = items.Any(x => x.CanBeUpdated && !FirmwareUpdater.Istance.IsUpdatesRunning || x.CanUpdatePresetsList);
                this.CanStandByActiveSpeakers = items.Any(x => x.SupportOnOff && x.CanOnOff);
            }
            else
            {
                this.CanUpdateActiveSpeakers = false;
                this.CanStandByActiveSpeakers = false;
            }
        }

        /// <summary>
        /// Same rules as for active speakers, applied to the amplifier selection.
        /// </summary>
        private void updateSelectedAmplifiersRelatedProperties()
        {
            var items = this.SelectedAmplifiers?.OfType<SystemListWrapper>().ToList();
            if (items != null)
            {
                this.CanUpdateAmpli = items.Any(x => x.CanBeUpdated && !FirmwareUpdater.Istance.IsUpdatesRunning || x.CanUpdatePresetsList);
                this.CanStandByAmpli = items.Any(x => x.SupportOnOff && x.CanOnOff);
            }
            else
            {
                this.CanUpdateAmpli = false;
                this.CanStandByAmpli = false;
            }
        }

        /// <summary>
        /// Pushes the latest downloadable firmware info to firmware-capable wrappers and mates,
        /// iterating a ToList snapshot of the merged managers.
        /// </summary>
        private void updateRemoteEntitiesLatestFwInfo(string modelToSearchFor = null)
        {
            foreach (var remEnt in this.m_entityWrapperManager.Items.Merge<SystemListBaseWrapper>(this.m_speakerMatesManager.Items).Where(x => x.IsFirmwareUpdateSupported).ToList())
            {
                if (!string.IsNullOrEmpty(modelToSearchFor) && !string.Equals(modelToSearchFor, remEnt.FirmwareModelIdentifier))
                {
                    // do not look for info in this RemoteEntity (used when feed file is reloaded and we need to update it only)
                    continue;
                }

                // remote entity can be disposed when this updateRemoteEntitiesLatestFwInfo is called
                if (remEnt.IsDisposedOrDisposing())
                {
                    continue;
                }

                // A wrapper without a firmware model identifier receives null info.
                var downloadableInfo = remEnt.FirmwareModelIdentifier == null
                    ? null
                    : FirmwareDownloadManager.Istance.GetFirmwareInfo(remEnt.FirmwareModelIdentifier);
                remEnt.UpdateLatestFwInfo(downloadableInfo);
            }
        }

        /// <summary>
        /// Called when the view loads. m_viewLoaded is set first so wrappers arriving from now on
        /// are initialized by the collection handlers; then existing wrappers are initialized,
        /// entity add and remove are hooked, permissions are recomputed, and both discovery paths
        /// are started.
        /// </summary>
        internal void AttachWrapperEvents()
        {
            this.m_viewLoaded = true;

            this.m_entityWrapperManager.Items.ForEach(x => x.InitializeWrapper());
            this.m_speakerMatesManager.Items.ForEach(x => x.InitializeWrapper());

            this.AudioSystem.EntityAdded += this.systemEntityAdded;
            this.AudioSystem.EntityRemoved += this.systemEntityRemoved;
            this.refreshMayModifyStatus();
            // Not forced, so it is skipped if a discovery ran within the last 10000 ms.
            Task.Factory.StartNew(this.Discovery);
            this.m_automaticDiscovery.Start();
        }

        /// <summary>
        /// Reverses AttachWrapperEvents; the selections are cleared on the UI thread, which also
        /// resets the Can flags through the selection handlers.
        /// </summary>
        internal void DetachWrapperEvents()
        {
            this.m_viewLoaded = false;
            this.m_automaticDiscovery.Stop();

            this.m_entityWrapperManager.Items.ForEach(x => x.DetachEventsWrapper());
            this.m_speakerMatesManager.Items.ForEach(x => x.DetachEventsWrapper());
            Execute.OnUIThread(() =>
           {
               SelectedDiscovered?.Clear();
               SelectedActiveSpeakers?.Clear();
               SelectedAmplifiers?.Clear();
           });

            this.AudioSystem.EntityAdded -= this.systemEntityAdded;
            this.AudioSystem.EntityRemoved -= this.systemEntityRemoved;
        }

        internal void SelectEntityInWorkspace(IEntity entity)
        {
            if (entity == null)
            {
                return;
            }
            IoC.Get<IWorkspace>().SelectEntityInWorkspace(entity);
        }

        /// <summary>
        /// Detaches wrappers, stops and disposes both timers, removes every subscription made in
        /// the constructor, then disposes both managers.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.DetachWrapperEvents();
                this.m_timer.Dispose();
                this.m_automaticDiscovery.Elapsed -= this.m_automaticDiscovery_Elapsed;
                this.m_automaticDiscovery.Dispose();
                AccessManager.Instance.OnUserLoggedIn -= this.AccessManager_OnUserLoggedIn;

                FirmwareDownloadManager.Istance.FeedFileLoaded -= this.FirmwareDownloadManager_FeedFileLoaded;
                FirmwareDownloadManager.Istance.FirmwareDownloadsStarted -= this.FirmwareDownloadManager_FirmwareDownloadStarted;
                FirmwareDownloadManager.Istance.FirmwareDownloadsProgress -= this.FirmwareDownloadManager_FirmwareDownloadProgress;
                FirmwareDownloadManager.Istance.FirmwareDownloadsCompleted -= this.FirmwareDownloadManager_FirmwareDownloadCompleted;
                FirmwareDownloadManager.Istance.PropertyChanged -= this.FirmwareDownloadManager_PropertyChanged;

                this.Host.AudioSystem.CommunicationManager.RemoteEntityRemoving -= this.CommunicationManager_RemoteEntityRemoving;
                this.Host.AudioSystem.RemoteEntityWrapperAdded -= this.onRemoteEntityAdded;

                if (this.Host is IPluginHostSupportPluginsAutomations pluginHost)
                {
                    pluginHost.OnPluginsAutomationsReady -= this.host_OnPluginsAutomationsReady;
                }

                this.m_entityWrapperManager.Items.CollectionChanged -= this.Items_CollectionChanged;
                this.m_entityWrapperManager.Dispose();

                m_speakerMatesManager.Items.CollectionChanged -= this.mates_CollectionChanged;
                m_speakerMatesManager.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// value names the tab list as Amplifiers, ActiveSpeakers or Discovered, and any other
        /// string does nothing; clearing goes through the UI thread because the selections are
        /// bound to the view.
        /// </summary>
        public void DeselectAll(string value)
        {
            switch (value)
            {
                case "Amplifiers":
                    {
                        Execute.OnUIThread(() =>
                       {
                           this.SelectedAmplifiers?.Clear();
                       });
                        break;
                    }

                case "ActiveSpeakers":
                    {
                        Execute.OnUIThread(() =>
                       {
                           this.SelectedActiveSpeakers?.Clear();
                       });
                        break;
                    }

                case "Discovered":
                    {
                        Execute.OnUIThread(() =>
                       {
                           this.SelectedDiscovered?.Clear();
                       });
                        break;
                    }
            }
        }

        /// <summary>
        /// Parameterless form that fits Task.Factory.StartNew; it is not forced and obeys the
        /// throttle.
        /// </summary>
        public void Discovery()
        {
            this.Discovery(false);
        }

        /// <summary>
        /// Non-forced calls within 10000 ms of the last one return. On the amplifier or
        /// active-speaker tab it asks the communication manager to rediscover known but
        /// disconnected entities; the discovered tab runs a full discovery, and other indexes do
        /// nothing.
        /// </summary>
        public void Discovery(bool force)
        {
            if (!force)
            {
                if ((DateTime.Now - this.m_lastDiscovery).TotalMilliseconds < REFRESH_INTERVAL_MILLISECONDS)
                {
                    return;
                }
            }

            // Stamped before the tab switch, so even a call that ends up doing nothing restarts
            // the throttle window.
            this.m_lastDiscovery = DateTime.Now;
            IEnumerable<SystemListWrapper> list;
            switch (this.SelectedTabIndex)
            {
                case 0:
                    {
                        list = this.m_amplifiers;
                        break;
                    }

                case 1:
                    {
                        list = this.m_activeSpeakers;
                        break;
                    }

                case 2:
                    {
                        this.AudioSystem.CommunicationManager.Discovery();
                        return;
                    }

                default:
                    {
                        return;
                    }
            }

            // Disconnected entities are looked up by their UniqueId through the communication
            // manager; if the list comes out empty, no discovery request is sent.
            var activeDisconnected = list.Select(x => x.RemoteEntity).Where(x => x != null && !x.IsConnected).Select(x => x.UniqueId).SelectWhere<string, RemoteEntity>(this.AudioSystem.CommunicationManager.GetRemoteEntity).ToList();

            if (activeDisconnected.Count == 0)
            {
                return;
            }

            this.AudioSystem.CommunicationManager.Discovery(activeDisconnected);
        }

        /// <summary>
        /// Matches the id against RemoteableEntity.LinkId of entity-manager wrappers, without
        /// searching speaker mates; a null or empty id, or no match, gives null.
        /// </summary>
        public SystemListWrapper GetEntityFromUniqueId(string uniqueId)
        {
            SystemListWrapper entity = null;

            if (!string.IsNullOrEmpty(uniqueId))
            {
                entity = this.m_entityWrapperManager.Items.Select(x => x).FirstOrDefault(e => e.RemoteableEntity != null && uniqueId.Equals(e.RemoteableEntity.LinkId));
            }

            return entity;
        }

        /// <summary>
        /// Returns null for a null or empty id, when no scheduler is set, or when no task has that
        /// UniqueId.
        /// </summary>
        public Scheduler.Task GetTaskFromUniqueId(string uniqueId)
        {
            Scheduler.Task task = null;
            if (!string.IsNullOrEmpty(uniqueId) && this.ScheduledTasks != null)
            {
                task = this.ScheduledTasks.TaskList.FirstOrDefault(t => uniqueId.Equals(t.UniqueId));
            }

            return task;
        }

        /// <summary>
        /// Stops auto-discovery while the chosen tab's wrappers are refreshed, then restarts it,
        /// also for an unknown value. The busy flag is raised on a background task and dropped by a
        /// 5000 ms delay continuation, however long the item refreshes take.
        /// </summary>
        public void Refresh(string value)
        {
            this.m_automaticDiscovery.Stop();
            switch (value)
            {
                case "Amplifiers":
                    {
                        Task.Factory.StartNew(() =>
                        {
                            this.IsRefreshAmplifiers = true;
                            Task.Delay(5000).ContinueWith(t => this.IsRefreshAmplifiers = false);
                        });
                        // The item refreshes run on the calling thread, one wrapper after another.
                        this.m_amplifiers.ForEach(x =>
                        {
                            x.Refresh(this.AudioSystem);
                        });
                        break;
                    }

                case "ActiveSpeakers":
                    {
                        Task.Factory.StartNew(() =>
                        {
                            this.IsRefreshActiveSpeakers = true;
                            Task.Delay(5000).ContinueWith(t => this.IsRefreshActiveSpeakers = false);
                        });

                        this.m_activeSpeakers.ForEach(x =>
                       {
                           x.Refresh(this.AudioSystem);
                       });
                        break;
                    }

                case "Discovered":
                    {
                        Task.Factory.StartNew(() =>
                        {
                            this.IsRefreshDiscovered = true;
                            Task.Delay(5000).ContinueWith(t => this.IsRefreshDiscovered = false);
                        });

                        this.m_discovered.ForEach(x =>
                       {
                           x.Refresh(this.AudioSystem);
                       });
                        break;
                    }
            }

            this.m_automaticDiscovery.Start();
        }

        /// <summary>
        /// Replaces the selection with every item of the tab. The collection is captured before
        /// dispatching, so the UI-thread action fills the instance seen here even if the property
        /// is reassigned meanwhile.
        /// </summary>
        public void SelectAll(string value)
        {
            switch (value)
            {
                case "Amplifiers":
                    {
                        var amplifiers = this.SelectedAmplifiers;
                        if (amplifiers == null)
                        {
                            break;
                        }

                        Execute.OnUIThread(() =>
                       {
                           amplifiers.Clear();

                           this.m_amplifiers.ForEach(x => amplifiers.Add(x));
                       });
                        break;
                    }

                case "ActiveSpeakers":
                    {
                        var activeSpeakers = this.SelectedActiveSpeakers;
                        if (activeSpeakers == null)
                        {
                            break;
                        }

                        Execute.OnUIThread(() =>
                       {
                           activeSpeakers.Clear();

                           this.m_activeSpeakers.ForEach(x => activeSpeakers.Add(x));
                       });
                        break;
                    }

                case "Discovered":
                    {
                        var discovered = this.SelectedDiscovered;
                        if (discovered == null)
                        {
                            break;
                        }

                        Execute.OnUIThread(() =>
                       {
                           discovered.Clear();

                           this.m_discovered.ForEach(x => discovered.Add(x));
                       });
                        break;
                    }
            }
        }

        /// <summary>
        /// Like SelectAll, but keeps only items whose firmware is out of date and that can be
        /// updated; of three amplifiers with one outdated and updatable, only that one ends up
        /// selected.
        /// </summary>
        public void SelectAllOutDated(string value)
        {
            switch (value)
            {
                case "Amplifiers":
                    {
                        var amplifiers = this.SelectedAmplifiers;
                        if (amplifiers == null)
                        {
                            break;
                        }

                        Execute.OnUIThread(() =>
                       {
                           amplifiers.Clear();

                           this.m_amplifiers.ForEach(x =>
                          {
                              if (x.IsFirmwareOutOfDate && x.CanBeUpdated)
                              {
                                  amplifiers.Add(x);
                              }
                          });
                       });
                        break;
                    }

                case "ActiveSpeakers":
                    {
                        var activeSpeakers = this.SelectedActiveSpeakers;
                        if (activeSpeakers == null)
                        {
                            break;
                        }

                        Execute.OnUIThread(() =>
                       {
                           activeSpeakers.Clear();

                           this.m_activeSpeakers.ForEach(x =>
                          {
                              if (x.IsFirmwareOutOfDate && x.CanBeUpdated)
                              {
                                  activeSpeakers.Add(x);
                              }
                          });
                       });
                        break;
                    }

                case "Discovered":
                    {
                        var discovered = this.SelectedDiscovered;
                        if (discovered == null)
                        {
                            break;
                        }

                        Execute.OnUIThread(() =>
                       {
                           discovered.Clear();

                           this.m_discovered.ForEach(x =>
                          {
                              if (x.IsFirmwareOutOfDate && x.CanBeUpdated)
                              {
                                  discovered.Add(x);
                              }
                          });
                       });
                        break;
                    }
            }
        }

        /// <summary>
        /// Gathers the firmware feed info of every wrapper that has a remote model, plus every
        /// speaker mate, and asks the download manager whether updates exist; nothing is checked
        /// while updates run, while checks are not allowed, or while new firmware is downloading.
        /// </summary>
        public void SignalCheckUpdates()
        {
            Task.Factory.StartNewCollective(() =>
            {
                if (FirmwareUpdater.Istance.IsUpdatesRunning || !FirmwareDownloadManager.Istance.CanDoCheck || FirmwareDownloadManager.Istance.IsDownloadingNewFirmwares)
                {
                    return;
                }

                // Wrappers without a RemoteWrap or model are dropped before the merge.
                var systemListWrappers = this.m_entityWrapperManager.Items.Select<SystemListWrapper, IProvideFirmwareFeedInfo>(x => x.RemoteWrap?.Model).Where(x => x != null);
                var items = systemListWrappers.Merge<IProvideFirmwareFeedInfo>(this.m_speakerMatesManager.Items.Select(x => x.GetMate().Model)).ToList();

                FirmwareDownloadManager.Istance.CheckUpdateAvailability(items);
            }, 1000);
        }

        /// <summary>
        /// Opens the standby dialog for the selected amplifiers or active speakers and then clears
        /// that selection; the discovered tab and other values do nothing.
        /// </summary>
        public void StandBy(string value)
        {
            switch (value)
            {
                case "Amplifiers":
                    {
                        var amplifiers = this.SelectedAmplifiers;
                        if (amplifiers == null)
                        {
                            break;
                        }

                        IoC.Get<IWindowManagerEx>().ShowViewFromViewModel(this, new SystemListStanbyDevices(amplifiers.OfType<SystemListWrapper>()));

                        Execute.OnUIThread(() =>
                       {
                           amplifiers.Clear();
                       });
                        break;
                    }

                case "ActiveSpeakers":
                    {
                        var activeSpeakers = this.SelectedActiveSpeakers;
                        if (activeSpeakers == null)
                        {
                            break;
                        }

                        IoC.Get<IWindowManagerEx>().ShowViewFromViewModel(this, new SystemListStanbyDevices(activeSpeakers.OfType<SystemListWrapper>()));

                        Execute.OnUIThread(() =>
                       {
                           activeSpeakers.Clear();
                       });
                        break;
                    }
            }
        }

        /// <summary>
        /// Splits the selection by whether each device has enough PoE to be updated. Devices that
        /// lack it are listed by name in a warning; if others remain, the box asks Yes or No and
        /// only Yes goes on. Example: with three selected and one short of PoE, answering Yes opens
        /// the update dialog for the other two.
        /// </summary>
        public void Update(string value)
        {
            ObservableCollection<object> items;
            switch (value)
            {
                case "Amplifiers":
                    {
                        items = this.SelectedAmplifiers;
                        break;
                    }

                case "ActiveSpeakers":
                    {
                        items = this.SelectedActiveSpeakers;
                        break;
                    }

                case "Discovered":
                    {
                        items = this.SelectedDiscovered;
                        break;
                    }

                default:
                    {
                        items = null;
                        break;
                    }
            }

            if (items == null)
            {
                return;
            }

            List<SystemListBaseWrapper> targets = new List<SystemListBaseWrapper>();
            List<SystemListBaseWrapper> invalidTargets = new List<SystemListBaseWrapper>();
            foreach (var x in items.OfType<SystemListBaseWrapper>())
            {
                if (x.HasEnoughPoEToBeUpdated())
                {
                    targets.Add(x);
                }
                else
                {
                    invalidTargets.Add(x);
                }
            }

            if (invalidTargets.Count > 0)
            {
                var text = string.Format(DalroVio.Audio.Extensions.SystemList.Localization.TextKeysSysList.DevicesCantUpdateDueToPoeFormat.GetString(),
                    string.Join(", ", invalidTargets.Select(x => x.Name)));
                MessageBoxButton buttons;

                if (targets.Count > 0)
                {
                    buttons = MessageBoxButton.YesNo;
                    text += "\n" + DalroVio.Audio.Extensions.SystemList.Localization.TextKeysSysList.UpdateOtherSelectedDevices.GetString();
                }
                else
                {
                    buttons = MessageBoxButton.OK;
                }

                if (IoC.Get<IWindowManagerEx>().ShowMessageBox(null, text, DalroVio.Audio.Common.Localization.AudioCommonTextKeys.Warning.GetString(), buttons, MessageBoxImage.Warning, MessageBoxResult.OK, (object)null) != MessageBoxResult.Yes)
                {
                    return;
                }
            }

            // An empty selection ends here without any dialog.
            if (targets.Count == 0)
            {
                return;
            }

            // The update dialog gets the filtered targets rather than the raw selection, and the
            // selection is cleared afterwards on the UI thread.
            var fmUi = new SystemListUpdateDevices(targets);
            IoC.Get<IWindowManagerEx>().ShowViewFromViewModel(this, fmUi);

            Execute.OnUIThread(() =>
            {
                items.Clear();
            });
        }

        /// <summary>
        /// When readyForUpdate is set, switches to the tab with the most connected outdated
        /// devices; ties go to amplifiers, then active speakers, so counts of 2, 2 and 1 pick tab
        /// 0, as do all zeros.
        /// </summary>
        public void Show(bool readyForUpdate)
        {
            Show();
            if (readyForUpdate)
            {
                var amplifiersUpdatablesCount = this.m_amplifiers.Count(x => x.IsFirmwareOutOfDate && x.IsLinkActive);
                var activeSpeakersUpdatablesCount = this.m_activeSpeakers.Count(x => x.IsFirmwareOutOfDate && x.IsLinkActive);
                var discoveredUpdatablesCount = this.m_discovered.Count(x => x.IsFirmwareOutOfDate && x.IsConnected);

                int max = Math.Max(amplifiersUpdatablesCount, Math.Max(activeSpeakersUpdatablesCount, discoveredUpdatablesCount));

                if (max == amplifiersUpdatablesCount)
                {
                    SelectedTabIndex = 0;
                }
                else if (max == activeSpeakersUpdatablesCount)
                {
                    SelectedTabIndex = 1;
                }
                else
                {
                    SelectedTabIndex = 2;
                }
            }
        }

        /// <summary>
        /// Starts true, so modification is allowed until a permission check says otherwise.
        /// </summary>
        private bool m_mayModifyStatus = true;
        /// <summary>
        /// Supplies speaker-mate wrappers; watched by mates_CollectionChanged and merged with the
        /// entity wrappers for firmware checks.
        /// </summary>
        private readonly SpeakerMateListManager m_speakerMatesManager;
    }
}
