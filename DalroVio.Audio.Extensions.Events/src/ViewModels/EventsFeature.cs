/*
 * Watches the audio system, its remoteable entities and this feature itself for events. It keeps a
 * list of active events, a capped event log and per-group notification settings for a shell pane.
 * Each monitored target gets its own Sentry, and every known EventDefinition is pushed to every
 * sentry. Sentry callbacks flow into SignalEventActivated and SignalEventDeactivated, which look
 * up the group's setting before logging and notifying. Entity and model add/remove events from the
 * audio system start or stop sentries, and toggling a setting re-evaluates matching definitions.
 * Settings and log are loaded from XML during construction and saved by OnShutdown.
 */
using DalroVio.Audio.Extensions.Events.Definitions;
using DalroVio.Audio.Extensions.Events.Notification;
using DalroVio.Audio.Windows;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Events;
using DalroVio.Events.Logging;
using DalroVio.Extensions;
using ActivatedEventData = DalroVio.Events.Models.ActivatedEventData;
using ModemProvider = DalroVio.Audio.Features.Events.Notification.ModemProvider;
using DalroVio.Audio.Entities.Features;
using DalroVio.Entities.Enums;
using DalroVio.Events.Enums;
using NotificationSetting = DalroVio.Audio.Features.Events.Notification.NotificationSetting;
using DalroVio.Plugins;
using DalroVio.Security;
using DalroVio.Serialization;
using DalroVio.Windows.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using Armonia.Common.Events;
using Armonia.UI;
using Armonia.UI.ViewModels.Shell;
using Armonia.UI.Shell;
using DalroVio.Collections;

namespace DalroVio.Audio.Extensions.Events.ViewModels
{
	/// <summary>
	/// Defines the feature for managing events.
	/// </summary>
	[Export]
	public sealed class EventsFeature
        : ShellPane
        , IEventDefinitionProvider
        , INotifyPropertyChanged
    {
        #region Private instance fields

        /// <summary>
        /// Lock taken around every change to m_activeEvents, in AddRealtimeEvent,
        /// RemoveRealtimeEvent and OnEntityRemoved, since sentry callbacks and entity removal both
        /// modify it.
        /// </summary>
        private readonly object m_syncRoot = new object();
        /// <summary>
        /// Events signalled active while their group's notification setting was enabled; exposed
        /// read-only through ActiveEvents.
        /// </summary>
        private readonly SimpleObservableCollection<ActivatedEventData> m_activeEvents;
        private readonly SimpleObservableCollection<EventDefinition> m_events;
        /// <summary>
        /// Read-only views built once in the constructor; unlike m_readOnlyRegistry, these
        /// instances are never replaced.
        /// </summary>
        private readonly SimpleReadOnlyObservableCollection<ActivatedEventData> m_readOnlyActiveEvents;
        private readonly SimpleReadOnlyObservableCollection<EventDefinition> m_readOnlyEvents;
        /// <summary>
        /// One Sentry per monitored target, keyed by the target object itself (this feature, the
        /// audio system or an entity); StartMonitoring adds entries and StopMonitoring removes
        /// them.
        /// </summary>
        private readonly ThreadSafeDictionary<object, Sentry> m_sentries;
        private bool m_isRunning;
        private NotificationManager m_notificationManager;
        /// <summary>
        /// Rebuilt whenever LoadLogRegister replaces m_registry, so bindings must re-read
        /// LoggedEvents after its change notification.
        /// </summary>
        private SimpleReadOnlyObservableCollection<EventLogEntry> m_readOnlyRegistry;
        private EventLog m_registry;
        /// <summary>
        /// Relative file names, so File.Exists and the serializer resolve them against the
        /// process's current directory.
        /// </summary>
        private string m_eventLogPath = "EventsRegister.xaml";
        /// <summary>
        /// Starts true and is overwritten by the access check at the end of initialize.
        /// </summary>
        private bool m_isNotifyTabEnabled = true;
        private int m_selectedTabIndex;
        private string m_notificationSettingsPath = "EventsSettings.xaml";
        #endregion
        #region Constructor

        /// <summary>
        /// Initializes an instance of the EventsFeature class.
        /// </summary>
        [ImportingConstructor]
        public EventsFeature(IAudioPluginHost host)
            : this(typeof(EventsFeaturePlugin)
                .GetAttributeValue<PluginInformationAttribute, Guid>(attribute => attribute.Guid),
                host.AudioSystem)
        {
        }

        #endregion
        #region Internal constructor

        /// <summary>
        /// Initializes an instance of the EventsFeature class.
        /// </summary>
        internal EventsFeature(Guid guid, AudioSystem audioSystem)
            : base(guid, false)
        {
            Priority = 15;

            AudioSystem = audioSystem;
            // Order matters here: StartMonitoring calls MergeEvents, which reads m_events and adds
            // settings to m_notificationManager, and each added setting raises
            // OnNotificationSettingsCollectionChanged, which walks m_sentries; all three must
            // exist before initialize runs.
            m_sentries = new ThreadSafeDictionary<object, Sentry>();
            m_activeEvents = new SimpleObservableCollection<ActivatedEventData>();
            m_readOnlyActiveEvents = m_activeEvents.AsReadOnlyObservable();
            // The log starts capped at the plugin's maximum entry count; LoadLogRegister reapplies
            // the cap because loading can replace this instance.
            m_registry = new EventLog
            {
                MaxCount = EventsFeaturePlugin.MaxRegistryCount
            };

            m_readOnlyRegistry = m_registry.AsReadOnlyObservable();
            // A blank manager gives MergeEvents somewhere to put settings while initialize starts
            // monitoring; Load later swaps in the saved manager and copies these settings into it.
            SetNotificationManager(new NotificationManager());
            m_events = new SimpleObservableCollection<EventDefinition>();
            m_readOnlyEvents = m_events.AsReadOnlyObservable();
            // Subscribes to the audio system and starts every sentry, so it must come after all
            // fields above are assigned.
            initialize();
        }

        #endregion
        #region Event handling methods

        private void OnNotificationSettingsCollectionChanged(
            object sender,
            NotifyCollectionChangedEventArgs e)
        {
            // Reset is refused because it carries no OldItems, leaving no way to detach
            // OnNotificationPropertyChanged from the cleared settings.
            if (e.Action != NotifyCollectionChangedAction.Reset)
            {
                if (e.OldItems != null)
                {
                    // Removed settings are detached, then re-evaluated with their own IsEnabled,
                    // so a removed disabled setting still clears its group's active entries.
                    foreach (NotificationSetting oldItem in e.OldItems)
                    {
                        oldItem.PropertyChanged -= OnNotificationPropertyChanged;
                        EvaluateEvents(oldItem);
                    }
                }
                if (e.NewItems != null)
                {
                    foreach (NotificationSetting newItem in e.NewItems)
                    {
                        // Added settings are hooked so later IsEnabled toggles are seen, and
                        // evaluated at once, which can signal events a sentry already reports as
                        // active.
                        newItem.PropertyChanged += OnNotificationPropertyChanged;
                        EvaluateEvents(newItem);
                    }
                }
            }
            else
            {
                throw new InvalidOperationException("Cannot handle a Reset event!");
            }
        }


        private void OnNotificationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsEnabled affects which events count as active; other property changes are
            // ignored.
            if (e.PropertyName.Equals("IsEnabled"))
            {
                var notificationSetting = (NotificationSetting)sender;
                EvaluateEvents(notificationSetting);
            }
        }

        private void OnEventsFeatureReconfigured(object sender)
        {
            // Restarts monitoring of a reconfigured target: the old Sentry is dropped and a fresh
            // one receives all current definitions.
            StopMonitoring(sender);
            StartMonitoring(sender);
        }

        private void OnEventActivated(object sender, EventActivatedEventArgs args)
        {
            // Sentry callback; the definition and evaluation come straight from the event args.
            SignalEventActivated(args.Definition, args.Evaluation);
        }

        private void OnEventDectivated(object sender, EventDeactivatedEventArgs args)
        {
            SignalEventDeactivated(args.Definition, args.Evaluation);
        }

        private void AccessManager_OnUserLoggedIn(object sender, EventArgs e)
        {
            // Re-runs the access check after a login; the explicit notification below fires even
            // when the value is unchanged, since the setter raises only on change.
            IsNotifyTabEnabled = AccessManager.Instance.Check("ARMONIA.PLUGINS.61A5B378-49D3-4188-AB7E-1CE48FA09BBE", 2, "Events Plugin (notification tab)");
            OnPropertyChanged("IsNotifyTabEnabled");
        }

        private void OnModelAdded(object sender, EntityModelAddedEventArgs args)
        {
            var definitions = args.Model as IEventDefinitionProvider;
            if (definitions != null)
            {
                // Definitions of a new model enter m_events and the notification settings via
                // MergeEvents, then go to every existing sentry; GetEventDefinitions is enumerated
                // separately for each step.
                MergeEvents(definitions.GetEventDefinitions());
                foreach (var definition in definitions.GetEventDefinitions())
                {
                    AddEvent(definition);
                }
            }
        }

        private void OnModelRemoved(object sender, EntityModelRemovedEventArgs args)
        {
            var definitions = args.Model as IEventDefinitionProvider;
            if (definitions != null)
            {
                // Only the sentries lose these definitions; m_events keeps them, so a sentry
                // started later still receives them in StartMonitoring.
                foreach (var definition in definitions.GetEventDefinitions())
                {
                    RemoveEvent(definition);
                }
            }
        }

        private void OnEntityAdded(object sender, EntityAddedEventArgs args)
        {
            var remoteableEntity = args.Entity as RemoteableEntity;
            // Only RemoteableEntity instances are monitored; they also get realign and reconfigure
            // hooks, which OnEntityRemoved takes off again.
            if (remoteableEntity != null)
            {
                StartMonitoring(args.Entity);
                remoteableEntity.RealignSucceeded += re_RealignSucceeded;
                var reconfigurableEntity = remoteableEntity as IReconfigurableEntity;
                if (reconfigurableEntity != null)
                    reconfigurableEntity.Reconfigured += ric_Reconfigured;
            }
        }

        void ric_Reconfigured(object sender)
        {
            // Same restart as OnEventsFeatureReconfigured, hooked only for entities that arrive
            // through OnEntityAdded.
            StopMonitoring(sender);
            StartMonitoring(sender);
        }

        void re_RealignSucceeded(object sender, RealignSucceededEventArgs e)
        {
            //collect and deactivate all pending events
            if (m_activeEvents.Contains(x => x.Snapshot.Token.Sentry.Target == sender))
            {
                // The matches are copied first so the loop does not walk m_activeEvents while
                // SignalEventDeactivated removes from it.
                var realatedEvents = new SimpleObservableCollection<ActivatedEventData>();
                realatedEvents.AddRange(m_activeEvents.Where(x => x.Snapshot.Token.Sentry.Target == sender));
                foreach (var item in realatedEvents)
                {
                    SignalEventDeactivated(item.Definition, item.Evaluation);
                }
            }
            StopMonitoring(sender);
            StartMonitoring(sender);
        }

        private void OnEntityRemoved(object sender, EntityRemovedEventArgs args)
        {
            var remoteableEntity = args.Entity as RemoteableEntity;
            if (remoteableEntity != null)
            {
                // Tears down the entity's sentry before unhooking the handlers added in
                // OnEntityAdded.
                StopMonitoring(args.Entity);
                remoteableEntity.RealignSucceeded -= re_RealignSucceeded;

                var reconfigurableEntity = remoteableEntity as IReconfigurableEntity;
                if (reconfigurableEntity != null)
                    reconfigurableEntity.Reconfigured -= ric_Reconfigured;
            }

            lock (m_syncRoot)
            {
                // Walks backwards so RemoveAt never shifts an unvisited entry: with three entries
                // where indexes 2 and 0 match, index 2 goes first, leaving 0 and 1 in place, then
                // 0 goes. Matching is by reference to the removed entity.
                for (int i = m_activeEvents.Count - 1; i >= 0; i--)
                {
                    if (ReferenceEquals(m_activeEvents[i].Token.Sentry.Target, args.Entity))
                        m_activeEvents.RemoveAt(i);
                }
            }
        }

        private void OnEventsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // For each sentry, removes every definition in OldItems and adds every definition in
            // NewItems.
            foreach (var sentry in m_sentries.Values)
            {
                foreach (EventDefinition definition in e.OldItems)
                {
                    sentry.RemoveEvent(definition);
                }
                foreach (EventDefinition definition in e.NewItems)
                {
                    sentry.AddEvent(definition);
                }
            }
        }

        #endregion
        #region Private instance methods

        /// <summary>
        /// Pushes the definition to current sentries only; m_events and the notification settings
        /// are left alone.
        /// </summary>
        private void AddEvent(EventDefinition definition)
        {
            foreach (var sentry in m_sentries.Values)
            {
                sentry.AddEvent(definition);
            }
        }

        private void AddRealtimeEvent(EventDefinition definition, Evaluation evaluation)
        {
            lock (m_syncRoot)
            {
                // No duplicate check, so each call adds one more entry.
                m_activeEvents.Add(new ActivatedEventData(definition, evaluation));
            }
        }

        private static bool CheckNotifyAsynchronously(EventLogEntry logEntry)
        {
            // False only for an ApplicationRunning entry in the Exited state, true for all others;
            // the result becomes NotifyEvent's second argument.
            return
                !(logEntry.EventGroupId == EventGroupIdentifiers.ApplicationRunning &&
                  logEntry.State == EventState.Exited);
        }

        /// <summary>
        /// Re-evaluates each definition of the setting's group in every sentry: when enabled and
        /// active, the event is signalled as activated; when disabled, its entry leaves the active
        /// list without logging. An enabled setting with an inactive evaluation changes nothing.
        /// </summary>
        private void EvaluateEvents(NotificationSetting notification)
        {
            foreach (var sentry in m_sentries.Values)
            {
                foreach (var definition in sentry.Definitions)
                {
                    if (!definition.EventGroupId.Equals(notification.EventGroupId))
                    {
                        continue;
                    }
                    Snapshot snapshot;
                    var evaluation = sentry.Evaluate(definition, out snapshot);
                    if (notification.IsEnabled)
                    {
                        if (evaluation.IsActive)
                        {
                            SignalEventActivated(definition, evaluation);
                        }
                    }
                    else
                    {
                        RemoveRealtimeEvent(definition, evaluation);
                    }
                }
            }
        }

        /// <summary>
        /// Lazily gathers definitions from three independent checks, so a target matching several
        /// casts yields from each; duplicates are left for MergeEvents to filter.
        /// </summary>
        private static IEnumerable<EventDefinition> GetEventDefinitions(object target)
        {
            var definitionProvider = target as IEventDefinitionProvider;
            if (definitionProvider != null)
            {
                foreach (var definition in definitionProvider.GetEventDefinitions())
                {
                    yield return definition;
                }
            }
            var audioSystem = target as AudioSystem;
            if (audioSystem != null)
            {
                foreach (var definition in audioSystem.Models
                    .OfType<IEventDefinitionProvider>()
                    .SelectMany(provider => provider.GetEventDefinitions()))
                {
                    yield return definition;
                }
            }
            var featureable = target as IFeatureable;
            if (featureable != null)
            {
                foreach (var featureProvider in featureable.Features.OfType<IEventDefinitionProvider>())
                {
                    foreach (var definition in featureProvider.GetEventDefinitions())
                    {
                        yield return definition;
                    }
                }
            }
        }

        private void initialize()
        {
            // Removing before adding keeps one subscription on the AccessManager singleton even if
            // initialize runs again, since removing an absent handler does nothing.
            AccessManager.Instance.OnUserLoggedIn -= AccessManager_OnUserLoggedIn;
            AccessManager.Instance.OnUserLoggedIn += AccessManager_OnUserLoggedIn;
            // Monitoring this feature brings in its own ApplicationRunning and LinkLost
            // definitions from GetEventDefinitions.
            StartMonitoring(this);
            AudioSystem audioSystem = AudioSystem;
            StartMonitoring(audioSystem);
            audioSystem.EntityAdded += OnEntityAdded;
            audioSystem.EntityRemoved += OnEntityRemoved;
            // Entities already present are monitored here but, unlike those arriving through
            // OnEntityAdded, get no RealignSucceeded or ric_Reconfigured hook.
            foreach (RemoteableEntity remoteableEntity in audioSystem.Entities.OfType<RemoteableEntity>())
            {
                StartMonitoring(remoteableEntity);
            }
            audioSystem.ModelManager.ModelAdded += OnModelAdded;
            audioSystem.ModelManager.ModelRemoved += OnModelRemoved;
            // Definitions of models already loaded go to every sentry through AddEvent; unlike
            // OnModelAdded, this path does not call MergeEvents.
            foreach (IEventDefinitionProvider model in audioSystem.ModelManager.GetModels().OfType<IEventDefinitionProvider>())
            {
                foreach (var definition in model.GetEventDefinitions())
                {
                    AddEvent(definition);
                }
            }
            // Load runs after monitoring starts, so the settings MergeEvents created on the
            // initial manager are copied into the loaded one.
            Load();

            IsNotifyTabEnabled = AccessManager.Instance.Check("ARMONIA.PLUGINS.61A5B378-49D3-4188-AB7E-1CE48FA09BBE", 2, "Events Plugin (notification tab)");
            SetIsRunning(true);
        }

        private void Load()
        {
            // Notification settings load before the event log.
            LoadNotificationManager();
            LoadLogRegister();
        }

        private void LoadLogRegister()
        {
            try
            {
                // With no file, the current registry stays as it is. Otherwise loaded entries come
                // first with current entries appended; a null load keeps the current log, and any
                // exception leaves an empty log, dropping current entries.
                if (File.Exists(EventLogPath))
                {
                    EventLog current = m_registry;
                    m_registry = Serializer<EventLog>.LoadXml(EventLogPath);
                    if (m_registry != null)
                    {
                        m_registry.AddRange(current);
                    }
                    else
                    {
                        m_registry = current;
                    }
                }
            }
            catch (Exception)
            {
                m_registry = new EventLog();
            }
            // A deserialized or newly created log may lack the cap, so it is reapplied; then the
            // read-only view is rebuilt over the possibly new instance and LoggedEvents is
            // announced.
            m_registry.MaxCount = EventsFeaturePlugin.MaxRegistryCount;
            m_readOnlyRegistry = m_registry.AsReadOnlyObservable();
            OnPropertyChanged("LoggedEvents");
        }

        private void LoadNotificationManager()
        {
            // The previous manager is kept so its recipients and settings survive the swap.
            NotificationManager oldManager = m_notificationManager;
            try
            {
                // A missing file and a null load both produce an empty manager, as does a failed
                // load through the catch.
                SetNotificationManager(File.Exists(NotificationSettingsPath) ?
                                           (Serializer<NotificationManager>.LoadXml(NotificationSettingsPath) ?? new NotificationManager()) :
                                           new NotificationManager());
            }
            catch (Exception)
            {
                SetNotificationManager(new NotificationManager());
            }
            finally
            {
                // Runs in finally, after any load outcome. The new manager's settings collection
                // is already hooked by SetNotificationManager, so each copied setting raises
                // CollectionChanged and is subscribed and evaluated.
                m_notificationManager.Recipients.AddRange(oldManager.Recipients);
                m_notificationManager.NotificationSettings.AddRange(oldManager.NotificationSettings);
            }
            OnPropertyChanged("NotificationManager");
        }

        private void MergeEvents(IEnumerable<EventDefinition> definitions)
        {
            // Adds each definition not already in m_events, using Contains equality, and offers a
            // new setting for its group on every pass, even for known definitions; whether
            // AddSetting skips an existing group is up to NotificationManager.
            foreach (var definition in definitions)
            {
                if (!m_events.Contains(definition))
                {
                    m_events.Add(definition);
                }
                m_notificationManager.AddSetting(new NotificationSetting(definition.EventGroupId));
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        private void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // check and the call cannot cause a null invocation.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void RemoveEvent(EventDefinition definition)
        {
            // Removes from sentries only; m_events keeps the definition.
            foreach (var sentry in m_sentries.Values)
            {
                sentry.RemoveEvent(definition);
            }
        }

        private void RemoveRealtimeEvent(EventDefinition definition, Evaluation evaluation)
        {
            lock (m_syncRoot)
            {
                // Matches by token equality with the evaluation's snapshot token and removes at
                // most the first match; a negative index means nothing matched and nothing is
                // removed.
                int num = m_activeEvents.IndexOf(d => d.Token == evaluation.Snapshot.Token);
                if (num >= 0)
                {
                    m_activeEvents.RemoveAt(num);
                }
            }
        }

        private void Save()
        {
            // Settings are written before the log.
            SaveNotificationManager();
            SaveLogRegister();
        }

        private void SaveLogRegister()
        {
            // Exceptions are swallowed so shutdown continues and the other file still gets
            // written.
            try
            {
                Serializer<EventLog>.SaveXml(m_registry, EventLogPath);
            }
            catch (Exception)
            {
            }
        }

        private void SaveNotificationManager()
        {
            try
            {
                Serializer<NotificationManager>.SaveXml(m_notificationManager, NotificationSettingsPath);
            }
            catch (Exception)
            {
            }
        }

        private bool SetIsRunning(bool value)
        {
            // Returns true and raises IsRunning only when the value actually changes.
            if (!object.Equals(m_isRunning, value))
            {
                m_isRunning = value;
                OnPropertyChanged("IsRunning");
                return true;
            }
            return false;
        }

        private void SetNotificationManager(NotificationManager newManager)
        {
            // Handlers move from the old manager's settings to the new one's, so only the current
            // manager's settings drive EvaluateEvents. Settings already in the new manager are
            // hooked but not evaluated here. A null newManager is stored as given.
            var oldManager = m_notificationManager;
            if (oldManager != null)
            {
                foreach (var setting in oldManager.NotificationSettings)
                {
                    setting.PropertyChanged -= OnNotificationPropertyChanged;
                }
                oldManager.NotificationSettings.CollectionChanged -= OnNotificationSettingsCollectionChanged;
            }
            if (newManager != null)
            {
                newManager.NotificationSettings.CollectionChanged += OnNotificationSettingsCollectionChanged;
                foreach (var setting in newManager.NotificationSettings)
                {
                    setting.PropertyChanged += OnNotificationPropertyChanged;
                }
            }
            m_notificationManager = newManager;
        }

        private void SignalEventActivated(EventDefinition definition, Evaluation evaluation)
        {
            NotificationSetting notification;
            // Only an existing, enabled setting for the event's group leads to ActiveEvents, the
            // log and NotifyEvent; without one, the activation leaves no record.
            if (m_notificationManager.NotificationSettings.TryGetNotificationSetting(definition.EventGroupId, out notification)
                    && notification.IsEnabled)
            {
                AddRealtimeEvent(definition, evaluation);
                //// Activate!
                // logging
                EventLogEntry logEntry = definition.GetLogEntry(evaluation, DalroVio.Events.Helper.Helper.FormatEventSource, DalroVio.Events.Helper.Helper.FormatEventSourceDetails, DalroVio.Events.Helper.Helper.FormatEventSourceType);
                m_registry.Add(logEntry);
                // notification
                m_notificationManager.NotifyEvent(logEntry, CheckNotifyAsynchronously(logEntry));
            }

            // The popup does not depend on the setting: any activation with a severity other than
            // None from a RemoteableEntity's sentry shows a warning with the entity name, and
            // popup failures are swallowed so event processing goes on.
            INotificationProvider notificationProvider = Caliburn.Micro.IoC.Get<INotificationProvider>();
            if (notificationProvider != null && evaluation.Severity != Severity.None)
            {
                try
                {
                    var source = evaluation.Snapshot.Token.Sentry.Target as RemoteableEntity;
                    if (source != null)
                    {
                        notificationProvider.ShowNotification(
                            source.Name,
                            "Event occurs on device.", NotificationType.Warning);
                    }
                }
                catch (Exception) { } // no need to handel
            }
        }

        private void SignalEventDeactivated(EventDefinition definition, Evaluation evaluation)
        {
            // Removal from the active list comes first and ignores the setting, so a deactivation
            // clears the entry even if its group was disabled meanwhile.
            RemoveRealtimeEvent(definition, evaluation);
            NotificationSetting notification;
            if (m_notificationManager.NotificationSettings.TryGetNotificationSetting(definition.EventGroupId, out notification)
                    && notification.IsEnabled)
            {
                //// Deactivate!
                // logging
                EventLogEntry logEntry = definition.GetLogEntry(evaluation, DalroVio.Events.Helper.Helper.FormatEventSource, DalroVio.Events.Helper.Helper.FormatEventSourceDetails, DalroVio.Events.Helper.Helper.FormatEventSourceType);
                m_registry.Add(logEntry);
                // notification
                m_notificationManager.NotifyEvent(logEntry, CheckNotifyAsynchronously(logEntry));
            }

            INotificationProvider notificationProvider = Caliburn.Micro.IoC.Get<INotificationProvider>();
            // Unlike activation, there is no severity check: any deactivation from an
            // IComponentContainer target shows an info popup titled with the container name.
            if (notificationProvider != null)
            {
                try
                {
                    var source = evaluation.Snapshot.Token.Sentry.Target;
                    if (source is IComponentContainer)
                    {
                        var item = source as IComponentContainer;
                        notificationProvider.ShowNotification(item.ContainerName, "", NotificationType.Info);
                    }
                }
                catch (Exception) { } // no need to handel
            }
        }

        private void StartMonitoring(object target)
        {
            // Merges the target's own definitions into m_events first, then gives the new sentry
            // every known definition, not just the target's, before hooking its callbacks.
            var newSentry = new Sentry(target);
            m_sentries.Add(target, newSentry);
            MergeEvents(GetEventDefinitions(target));
            foreach (var definition in m_events)
            {
                newSentry.AddEvent(definition);
            }
            newSentry.EventActivated += OnEventActivated;
            newSentry.EventDeactivated += OnEventDectivated;
            // Reconfigurable targets get a fresh sentry each time they report a reconfiguration.
            if (target is IReconfigurableEntity)
            {
                ((IReconfigurableEntity)target).Reconfigured += OnEventsFeatureReconfigured;
            }
        }

        private void StopMonitoring(object target)
        {
            Sentry sentry;
            // A target without a sentry skips the teardown, but Reconfigured is still unhooked and
            // Remove still called.
            if (m_sentries.TryGetValue(target, out sentry))
            {
                sentry.EventActivated -= OnEventActivated;
                sentry.EventDeactivated -= OnEventDectivated;
                sentry.RemoveAllEvents();
            }
            if (target is IReconfigurableEntity)
            {
                ((IReconfigurableEntity)target).Reconfigured -= OnEventsFeatureReconfigured;
            }
            m_sentries.Remove(target);
        }
        #endregion


        #region Protected instance methods

        protected override void notifyIsSelectedChanged()
        {
            // Raises IsSelected through this class's own PropertyChanged event.
            OnPropertyChanged("IsSelected");
        }

        #endregion

        #region Public properties


        public event PropertyChangedEventHandler PropertyChanged;




        public IShell Shell
        {
            // Resolved from the Caliburn.Micro IoC container on every access, never cached.
            get { return Caliburn.Micro.IoC.Get<IShell>(); }
        }

        /// <summary>
        /// Gets/sets the path to the event log. The
        /// file is being loaded when you set the property.
        /// </summary>
        public string EventLogPath
        {
            get { return m_eventLogPath; }
            internal set
            {
                // The log reloads right away from the new path, with entries already in memory
                // appended to the loaded ones.
                m_eventLogPath = value;
                LoadLogRegister();
            }
        }

        public string NotificationSettingsPath
        {
            get { return m_notificationSettingsPath; }
            internal set
            {
                // The notification manager reloads right away from the new path, keeping the
                // current recipients and settings.
                m_notificationSettingsPath = value;
                LoadNotificationManager();
            }
        }

        /// <summary>
        /// Gets the active events.
        /// </summary>
        public SimpleReadOnlyObservableCollection<ActivatedEventData> ActiveEvents
        {
            get { return m_readOnlyActiveEvents; }
        }

        /// <summary>
        /// Gets the audio system.
        /// </summary>
        public AudioSystem AudioSystem
        {
            get;
            private set;
        }


        /// <summary>
        /// Gets the logged events.
        /// </summary>
        public SimpleReadOnlyObservableCollection<EventLogEntry> LoggedEvents
        {
            get { return m_readOnlyRegistry; }
        }

        public SimpleReadOnlyObservableCollection<EventDefinition> Events
        {
            get { return m_readOnlyEvents; }
        }

        public bool IsRunning
        {
            get { return m_isRunning; }
            set { SetIsRunning(value); }
        }

        public NotificationManager NotificationManager
        {
            get { return m_notificationManager; }
        }

        public bool IsNotifyTabEnabled
        {
            get { return m_isNotifyTabEnabled; }
            set
            {
                if (value == m_isNotifyTabEnabled)
                {
                    return;
                }
                m_isNotifyTabEnabled = value;
                OnPropertyChanged("IsNotifyTabEnabled");
                // Switching the notification tab off moves the selection to index 1; switching it
                // on leaves the selection alone.
                if (!value)
                {
                    SelectedTabIndex = 1;
                }
            }
        }


        public int SelectedTabIndex
        {
            get { return m_selectedTabIndex; }
            set
            {
                if (m_selectedTabIndex == value)
                {
                    return;
                }
                m_selectedTabIndex = value;
                OnPropertyChanged("SelectedTabIndex");
            }
        }
        #endregion





        public void ClearLogRegister()
        {
            // Clears the in-memory log only; the file changes at the next Save.
            m_registry.Clear();
        }

        public void OnShutdown()
        {
            // Shutdown order: stop running, drop queued modem messages, tear down every sentry,
            // then save settings and log.
            SetIsRunning(false);
            ModemProvider.Instance.DiscardPendingMessages();
            // ToList takes a snapshot of the keys because StopMonitoring removes entries from
            // m_sentries inside the loop.
            foreach (object target in m_sentries.Keys.ToList())
            {
                StopMonitoring(target);
            }
            StopMonitoring(AudioSystem);
            Save();
        }

        public IEnumerable<EventDefinition> GetEventDefinitions()
        {
            // This feature's own definitions; initialize monitors this instance, which merges them
            // into m_events.
            yield return ApplicationRunningDefinition.Default;
            yield return LinkLostDefinition.Default;
        }
    }


}
