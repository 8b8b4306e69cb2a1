/*
 * Watches an audio system and its remoteable entities for events, and keeps three things for them:
 * a live list of active events, a capped event log and per-group notification settings. The log
 * and the settings are saved as XML. On attach, one Sentry is created for each monitored object
 * (the system itself and each RemoteableEntity) and stored in m_Sentries, keyed by that object.
 * Each sentry receives the known EventDefinitions and raises activated or deactivated callbacks.
 * Those callbacks pass through SignalEventActivated and SignalEventDeactivated, which check the
 * NotificationSetting for the definition's EventGroupId before listing, logging or notifying.
 * Changing a setting's IsEnabled, or adding or removing settings, re-evaluates the matching
 * definitions on every sentry.
 */
#region namespace imports...
using Caliburn.Micro;
using DalroVio;
using DalroVio.Audio.Features.Events.Definitions;
using DalroVio.Audio.Features.Events.Notification;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Windows;
using DalroVio.Collections;
using DalroVio.Collections.Threading;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;
using DalroVio.Entities.Enums;
using DalroVio.Events;
using DalroVio.Events.Enums;
using DalroVio.Events.Logging;
using DalroVio.Extensions;
using DalroVio.Security;
using DalroVio.Serialization;
using DalroVio.Windows.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.IO;

#endregion namespace imports...

namespace DalroVio.Audio.Features.Events
{
	/// <summary>
	/// Feature whose Target is an AudioSystem; it also supplies two built-in event definitions of
	/// its own and raises PropertyChanged for its bindable state.
	/// </summary>
	public sealed class EventsFeature: Feature, IEventDefinitionProvider, INotifyPropertyChanged
	{
		#region [Bindable] property... NotificationManager

		public NotificationManager NotificationManager
		{
			get { return m_NotificationManager; }
		}

		#endregion [Bindable] property... NotificationManager

		#region [Bindable] property... ActiveEvents

		public SimpleReadOnlyObservableCollection<ActivatedEventData> ActiveEvents
		{
			get { return m_ReadOnlyActiveEvents; }
		}
		
		#endregion [Bindable] property... ActiveEvents

		#region [Bindable] property... Events

		public SimpleReadOnlyObservableCollection<EventDefinition> Events
		{
			get { return m_ReadOnlyEvents; }
		}
		
		#endregion [Bindable] property... Events
		
		#region [Bindable] property... IsRunning

		/// <summary>
		/// The setter goes through SetIsRunning, so PropertyChanged fires only when the value
		/// actually changes.
		/// </summary>
		public bool IsRunning
		{
			get { return m_IsRunning; }
			set { SetIsRunning(value); }
		}

		#endregion [Bindable] property... IsRunning

		#region [Readonly] property... Factory

		public new EventsFeatureFactory Factory
		{
			get { return (EventsFeatureFactory)base.Factory; }
		}
		
		#endregion [Readonly] property... Factory

		#region [Readonly] property... Target

		/// <summary>
		/// The cast throws InvalidCastException if the feature is attached to anything other than
		/// an AudioSystem.
		/// </summary>
		private new AudioSystem Target
		{
			get { return (AudioSystem) base.Target; }
		}
		
		#endregion [Readonly] property... Target

		#region [Bindable ReadOnly] property... LoggedEvents

		public SimpleReadOnlyObservableCollection<EventLogEntry> LoggedEvents
		{
			get { return m_ReadOnlyRegistry; }
		}
		
		#endregion [Bindable ReadOnly] property... LoggedEvents

		#region Fields...

		/// <summary>
		/// Guards mutation of m_ActiveEvents in AddRealtimeEvent, RemoveRealtimeEvent and
		/// OnEntityRemoved.
		/// </summary>
		private readonly object m_SyncRoot = new object();
		
		/// <summary>
		/// Keyed by the monitored object itself, so each object has at most one sentry and can be
		/// found again on stop or reconfigure.
		/// </summary>
		private readonly ThreadSafeDictionary<object, Sentry> m_Sentries;

		private readonly SimpleObservableCollection<ActivatedEventData> m_ActiveEvents;
		private readonly SimpleReadOnlyObservableCollection<ActivatedEventData> m_ReadOnlyActiveEvents;

		private readonly SimpleObservableCollection<EventDefinition> m_Events;
		private readonly SimpleReadOnlyObservableCollection<EventDefinition> m_ReadOnlyEvents;

		private bool m_IsRunning;

		private NotificationManager m_NotificationManager;

		private SimpleReadOnlyObservableCollection<EventLogEntry> m_ReadOnlyRegistry;
		/// <summary>
		/// LoadLogRegister may replace this instance, so m_ReadOnlyRegistry is rebuilt there rather
		/// than only here.
		/// </summary>
		private EventLog m_Registry;

		#endregion Fields...

		#region .Ctor...

		internal EventsFeature(EventsFeatureFactory factory)
			: base(factory)
		{
			m_Sentries = new ThreadSafeDictionary<object, Sentry>();

			m_ActiveEvents = new SimpleObservableCollection<ActivatedEventData>();
			m_ReadOnlyActiveEvents = m_ActiveEvents.AsReadOnlyObservable();

			// Caps the number of log entries; LoadLogRegister applies the cap again because a
			// loaded log carries its own MaxCount.
			m_Registry = new EventLog { MaxCount = EventsFeaturePlugin.MaxRegistryCount };
			m_ReadOnlyRegistry = m_Registry.AsReadOnlyObservable();

			SetNotificationManager(new NotificationManager());

            m_Events = new SimpleObservableCollection<EventDefinition>();
			m_ReadOnlyEvents = m_Events.AsReadOnlyObservable();

			// On shutdown, pending messages are dropped, the feature stops running and state is
			// persisted.
			factory._Shutdown += OnShutdown;
		}

		#endregion .Ctor...

		#region Implementation of interface IEventDefinitionProvider

		/// <summary>
		/// Yields the two built-in definitions lazily, application-running first and link-lost
		/// second.
		/// </summary>
		public IEnumerable<EventDefinition> GetEventDefinitions()
		{
			yield return ApplicationRunningDefinition.Default;

			yield return LinkLostDefinition.Default;
		}

		#endregion Implementation of interface IEventDefinitionProvider

		#region Methods...

		/// <summary>
		/// Moves the collection handler and every per-setting IsEnabled handler from the old
		/// manager to the new one, so only the current manager's settings drive evaluation. Either
		/// manager may be null.
		/// </summary>
		private void SetNotificationManager(NotificationManager newManager)
		{
			var manager = m_NotificationManager;

			if (manager != null)
			{
				foreach (var setting in manager.NotificationSettings)
				{
					setting.PropertyChanged -= OnNotificationPropertyChanged;
				}

				manager.NotificationSettings.CollectionChanged -= OnNotificationSettingsCollectionChanged;
			}

			if (newManager != null)
			{
				newManager.NotificationSettings.CollectionChanged += OnNotificationSettingsCollectionChanged;

				foreach (var setting in newManager.NotificationSettings)
				{
					setting.PropertyChanged += OnNotificationPropertyChanged;
				}
			}

			m_NotificationManager = newManager;
		}

		/// <summary>
		/// A removed setting is unsubscribed and then evaluated with its current IsEnabled; an
		/// added one is subscribed and then evaluated. Reset is refused because it carries no
		/// OldItems, so the handlers of the cleared settings could not be detached.
		/// </summary>
		private void OnNotificationSettingsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.Action != NotifyCollectionChangedAction.Reset)
			{
				if (e.OldItems != null)
				{
					foreach (NotificationSetting setting in e.OldItems)
					{
						setting.PropertyChanged -= OnNotificationPropertyChanged;

						EvaluateEvents(setting);
					}
				}

				if (e.NewItems != null)
				{
					foreach (NotificationSetting setting in e.NewItems)
					{
						setting.PropertyChanged += OnNotificationPropertyChanged;

						EvaluateEvents(setting);
					}
				}
			}
			else
			{
				throw new InvalidOperationException("Cannot handle a Reset event!");
			}
		}

		/// <summary>
		/// Only IsEnabled changes trigger re-evaluation; every other property change is ignored.
		/// </summary>
		private void OnNotificationPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName.Equals("IsEnabled"))
			{
				var notification = (NotificationSetting)sender;

				EvaluateEvents(notification);
			}
		}

		/// <summary>
		/// For every sentry and each of its definitions in the setting's group, asks the sentry for
		/// the current evaluation. If the setting is enabled and the evaluation is active, the
		/// activation is signalled, which lists, logs and notifies it. If the setting is disabled,
		/// the active entry matching the evaluation's snapshot token is removed, whatever the
		/// evaluation's state.
		/// </summary>
		private void EvaluateEvents(NotificationSetting notification)
		{
			foreach (var sentry in m_Sentries.Values)
			{
				foreach (var definition in sentry.Definitions)
				{
					if (definition.EventGroupId.Equals(notification.EventGroupId))
					{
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
		}

		private void OnShutdown()
		{
			ModemProvider.Instance.DiscardPendingMessages();

			SetIsRunning(false);

			Save();
		}

		/// <summary>
		/// The sentry is registered before its definitions are added. MergeEvents adds the target's
		/// definitions to m_Events without duplicates, and then all of m_Events, not only this
		/// target's, goes to the new sentry. The activation handlers are attached after definitions
		/// are added.
		/// </summary>
		private void StartMonitoring(object target)
		{
			var sentry = new Sentry(target);

			m_Sentries.Add(target, sentry);

			MergeEvents(GetEventDefinitions(target));

			foreach (var definition in m_Events)
			{
				sentry.AddEvent(definition);
			}

			sentry.EventActivated += OnEventActivated;
			sentry.EventDeactivated += OnEventDectivated;

			var reconfigurable = target as IReconfigurableEntity;

			if (reconfigurable != null)
			{
				reconfigurable.Reconfigured += OnEventsFeatureReconfigured;
			}
		}

		/// <summary>
		/// Rebuilds the sentry from scratch, so definitions that changed with the reconfiguration
		/// are picked up.
		/// </summary>
		private void OnEventsFeatureReconfigured(object sender)
		{
			StopMonitoring(sender);
			StartMonitoring(sender);
		}

		/// <summary>
		/// A definition enters m_Events only if Contains reports it absent. AddSetting is still
		/// called for every definition, including ones already known.
		/// </summary>
		private void MergeEvents(IEnumerable<EventDefinition> definitions)
		{
			foreach (var definition in definitions)
			{
				if (!m_Events.Contains(definition))
				{
					m_Events.Add(definition);
				}

				m_NotificationManager.AddSetting(new NotificationSetting(definition.EventGroupId));
			}
		}

		private void OnEventActivated(object sender, EventActivatedEventArgs args)
		{
			SignalEventActivated(args.Definition, args.Evaluation);
		}

		/// <summary>
		/// The active entry, log entry and notification are produced only when a setting exists for
		/// the group and is enabled; with no setting the event is neither listed nor logged.
		/// Separately, a warning popup is shown for any severity other than None when the sentry's
		/// target is a RemoteableEntity, and any exception from that path is swallowed.
		/// </summary>
		private void SignalEventActivated(EventDefinition definition, Evaluation evaluation)
		{
			NotificationSetting notification;

			if (m_NotificationManager.NotificationSettings.TryGetNotificationSetting(definition.EventGroupId, out notification) && notification.IsEnabled)
			{
				AddRealtimeEvent(definition, evaluation);

				var logEntry = definition.GetLogEntry(evaluation, DalroVio.Events.Helper.Helper.FormatEventSource, DalroVio.Events.Helper.Helper.FormatEventSourceDetails, DalroVio.Events.Helper.Helper.FormatEventSourceType);

				m_Registry.Add(logEntry);

				m_NotificationManager.NotifyEvent(logEntry, CheckNotifyAsynchronously(logEntry));
			}

			var np = IoC.Get<INotificationProvider>();

			if (np != null && evaluation.Severity != Severity.None)
			{
				try
				{
					// The affected object is reached through the snapshot's token, back to its
					// sentry and then to that sentry's target.
					var re = evaluation.Snapshot.Token.Sentry.Target as RemoteableEntity;
					if (re != null)
					{
						np.ShowNotification(re.Name, "Event occurs on device.", NotificationType.Warning, true);
					}
				}
				catch (Exception)
				{
				}
			}
		}

		private void AddRealtimeEvent(EventDefinition definition, Evaluation evaluation)
		{
			lock (m_SyncRoot)
			{
				m_ActiveEvents.Add(new ActivatedEventData(definition, evaluation));
			}
		}

		private void OnEventDectivated(object sender, EventDeactivatedEventArgs args)
		{
			SignalEventDeactivated(args.Definition, args.Evaluation);
		}

		/// <summary>
		/// The active entry is removed unconditionally, before the setting is checked, so an entry
		/// is dropped even when its group is disabled. Only logging and notification depend on the
		/// setting.
		/// </summary>
		private void SignalEventDeactivated(EventDefinition definition, Evaluation evaluation)
		{
			RemoveRealtimeEvent(definition, evaluation);

			NotificationSetting notification;

			if (m_NotificationManager.NotificationSettings.TryGetNotificationSetting(definition.EventGroupId, out notification))
			{
				if (notification.IsEnabled)
				{
					var logEntry = definition.GetLogEntry(evaluation, DalroVio.Events.Helper.Helper.FormatEventSource, DalroVio.Events.Helper.Helper.FormatEventSourceDetails, DalroVio.Events.Helper.Helper.FormatEventSourceType);

					m_Registry.Add(logEntry);

					m_NotificationManager.NotifyEvent(logEntry, CheckNotifyAsynchronously(logEntry));
				}
			}
			var np = IoC.Get<INotificationProvider>();

			if (np != null)
			{
				try
				{
					// Containers get an info popup with an empty message and the container's name
					// as title.
					if (evaluation.Snapshot.Token.Sentry.Target is IComponentContainer)
					{
						var cc = evaluation.Snapshot.Token.Sentry.Target as IComponentContainer;
						np.ShowNotification(cc.ContainerName, "", NotificationType.Info, false);
					}
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Matches entries by reference identity of the token, so entries from other evaluations
		/// are untouched. Only the first match is removed, and no match is a no-op.
		/// </summary>
		private void RemoveRealtimeEvent(EventDefinition definition, Evaluation evaluation)
		{
			lock (m_SyncRoot)
			{
				var index = m_ActiveEvents.IndexOf(d => ReferenceEquals(d.Token, evaluation.Snapshot.Token));
				if (index >= 0)
				{
					m_ActiveEvents.RemoveAt(index);
				}
			}
		}

		/// <summary>
		/// Returns false only for an ApplicationRunning entry in the Activated state, so that one
		/// notification is sent synchronously. An ApplicationRunning deactivation, or any entry of
		/// another group, yields true and is notified asynchronously.
		/// </summary>
		private static bool CheckNotifyAsynchronously(EventLogEntry logEntry)
		{
			return !logEntry.EventGroupId.Equals(Armonia.Common.Events.EventGroupIdentifiers.ApplicationRunning) ||
               !logEntry.State.Equals(EventState.Activated);
		}

		/// <summary>
		/// Handlers are detached and the sentry's definitions cleared before it is dropped. Remove
		/// runs even when no sentry was found.
		/// </summary>
		private void StopMonitoring(object target)
		{
			Sentry sentry;

			if (m_Sentries.TryGetValue(target, out sentry))
			{
				sentry.EventActivated -= OnEventActivated;
				sentry.EventDeactivated -= OnEventDectivated;
				sentry.RemoveAllEvents();
			}

			m_Sentries.Remove(target);

			var reconfigurable = target as IReconfigurableEntity;

			if (reconfigurable != null)
			{
				reconfigurable.Reconfigured -= OnEventsFeatureReconfigured;
			}
		}



		private bool m_IsNotifyTabEnabled = true;
		/// <summary>
		/// Bound to whether the notification tab is usable. PropertyChanged fires only when the
		/// stored value changes.
		/// </summary>
		public bool IsNotifyTabEnabled
		{
			get { return m_IsNotifyTabEnabled; }
			set
			{
				var oldValue = m_IsNotifyTabEnabled;
				m_IsNotifyTabEnabled = value;

				if (oldValue != m_IsNotifyTabEnabled)
				{
					OnPropertyChanged("IsNotifyTabEnabled");
				}
			}
		}

		#region Overrides of Feature

		/// <summary>
		/// The login handler is removed before being added, so attaching again does not subscribe
		/// it twice. The order is: sentry for the system, sentries for existing remoteable
		/// entities, model definitions, loading, permission check, and finally IsRunning true.
		/// </summary>
		protected override void OnAttached()
		{
			AccessManager.Instance.OnUserLoggedIn -= AccessManager_OnUserLoggedIn;
			AccessManager.Instance.OnUserLoggedIn += AccessManager_OnUserLoggedIn;

			base.OnAttached();

			var system = Target;

			StartMonitoring(system);

			system.EntityAdded += OnEntityAdded;
			system.EntityRemoved += OnEntityRemoved;

			foreach (var entity in system.Entities.OfType<RemoteableEntity>())
			{
				StartMonitoring(entity);
			}

			system.ModelManager.ModelAdded += OnModelAdded;
			system.ModelManager.ModelRemoved += OnModelRemoved;

			// Definitions from models already present are handed to each existing sentry directly.
			foreach (var definition in from provider in system.ModelManager.Models.Values.OfType<IEventDefinitionProvider>()
									   from definition in provider.GetEventDefinitions()
									   select definition)
			{
				AddEvent(definition);
			}

			Load();

			IsNotifyTabEnabled = AccessManager.Instance.Check("ARMONIA.PLUGINS.61A5B378-49D3-4188-AB7E-1CE48FA09BBE", 2, "Events Plugin (notification tab)");

			SetIsRunning(true);
		}

		/// <summary>
		/// Re-checks the permission on every login and raises IsNotifyTabEnabled once more, so
		/// listeners are told even when the value is unchanged.
		/// </summary>
		private void AccessManager_OnUserLoggedIn(object sender, EventArgs e)
		{
			IsNotifyTabEnabled = AccessManager.Instance.Check("ARMONIA.PLUGINS.61A5B378-49D3-4188-AB7E-1CE48FA09BBE", 2, "Events Plugin (notification tab)");
			OnPropertyChanged("IsNotifyTabEnabled");
		}

		/// <summary>
		/// Settings are loaded before the log.
		/// </summary>
		private void Load()
		{
			LoadNotificationManager();
			LoadLogRegister();
		}

		private void Save()
		{
			SaveNotificationManager();
			SaveLogRegister();
		}

		/// <summary>
		/// A missing file, a null result or any exception gives a fresh manager. The finally block
		/// then copies the previous manager's recipients and settings into whichever manager is now
		/// current, so settings created by MergeEvents during StartMonitoring survive loading.
		/// </summary>
		private void LoadNotificationManager()
		{
			{
				var old = m_NotificationManager;

				try
				{
					if (File.Exists(Factory.NotificationSettingsPath))
					{
						SetNotificationManager(Serializer<NotificationManager>.LoadXml(Factory.NotificationSettingsPath) ?? new NotificationManager());
					}
					else
					{
						SetNotificationManager(new NotificationManager());
					}

				}
				catch (Exception)
				{
					SetNotificationManager(new NotificationManager());
				}
				finally
				{
					m_NotificationManager.Recipients.AddRange(old.Recipients);
					m_NotificationManager.NotificationSettings.AddRange(old.NotificationSettings);
				}

				OnPropertyChanged("NotificationManager");
			}
		}

		/// <summary>
		/// Any failure while writing is swallowed, and the in-memory settings are kept.
		/// </summary>
		private void SaveNotificationManager()
		{
			try
			{
				Serializer<NotificationManager>.SaveXml(m_NotificationManager, Factory.NotificationSettingsPath);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Entries already recorded in memory are appended to the loaded log. A null result keeps
		/// the current log, and an exception replaces it with an empty one. MaxCount is then
		/// reapplied, the read-only view is rebuilt for the possibly new instance and LoggedEvents
		/// is raised.
		/// </summary>
		private void LoadLogRegister()
		{
			try
			{
				{
					if (File.Exists(Factory.EventLogPath))
					{
						var old = m_Registry;

						m_Registry = Serializer<EventLog>.LoadXml(Factory.EventLogPath);
						if (m_Registry != null)
						{
							m_Registry.AddRange(old);
						}
						else
						{
							m_Registry = old;
						}
					}
				}
			}
			catch (Exception)
			{
				m_Registry = new EventLog();
			}

			m_Registry.MaxCount = EventsFeaturePlugin.MaxRegistryCount;

			m_ReadOnlyRegistry = m_Registry.AsReadOnlyObservable();
			OnPropertyChanged("LoggedEvents");
		}

		/// <summary>
		/// Clears in place, so the existing read-only view stays bound to the same log.
		/// </summary>
		public void ClearLogRegister()
		{
			m_Registry.Clear();
		}

		private void SaveLogRegister()
		{
			try
			{
				{
					Serializer<EventLog>.SaveXml(m_Registry, Factory.EventLogPath);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// The new model's definitions are merged into m_Events and the settings, and then pushed
		/// to every existing sentry.
		/// </summary>
		private void OnModelAdded(object sender, EntityModelAddedEventArgs args)
		{
			var provider = args.Model as IEventDefinitionProvider;

			if (provider != null)
			{
				MergeEvents(provider.GetEventDefinitions());
				foreach (var definition in provider.GetEventDefinitions())
				{
					AddEvent(definition);
				}
			}
		}

		/// <summary>
		/// Definitions are withdrawn from the sentries only; they stay in m_Events and the
		/// notification settings.
		/// </summary>
		private void OnModelRemoved(object sender, EntityModelRemovedEventArgs args)
		{
			var provider = args.Model as IEventDefinitionProvider;

			if (provider != null)
			{
				foreach (var definition in provider.GetEventDefinitions())
				{
					RemoveEvent(definition);
				}
			}
		}

		private void AddEvent(EventDefinition definition)
		{
			foreach (var sentry in m_Sentries.Values)
			{
				sentry.AddEvent(definition);
			}
		}

		private void RemoveEvent(EventDefinition definition)
		{
			foreach (var sentry in m_Sentries.Values)
			{
				sentry.RemoveEvent(definition);
			}
		}

		/// <summary>
		/// Teardown order: unhook the system and model events, stop the entity sentries, clear
		/// IsRunning, stop the system sentry, save, then let the base class detach.
		/// </summary>
		protected override void OnDetached()
		{
			Factory._Shutdown -= OnShutdown;

			var system = Target;

			system.EntityAdded -= OnEntityAdded;
			system.EntityRemoved -= OnEntityRemoved;
			system.ModelManager.ModelAdded -= OnModelAdded;
			system.ModelManager.ModelRemoved -= OnModelRemoved;

			foreach (var remoteable in system.Entities.OfType<RemoteableEntity>())
			{
				remoteable.RealignSucceeded -= re_RealignSucceeded;

				var reconfigurable = remoteable as IReconfigurableEntity;
				if (reconfigurable != null)
				{
					reconfigurable.Reconfigured -= ric_Reconfigured;
				}
			}

			foreach (var sentry in m_Sentries.Keys)
			{
				StopMonitoring(sentry);
			}

			SetIsRunning(false);

			StopMonitoring(Target);

			Save();

			base.OnDetached();
		}

		/// <summary>
		/// Only RemoteableEntity instances are monitored; other added entities are ignored.
		/// </summary>
		private void OnEntityAdded(object sender, EntityAddedEventArgs args)
		{
			var remoteable = args.Entity as RemoteableEntity;

			if (remoteable != null)
			{
				StartMonitoring(args.Entity);

				remoteable.RealignSucceeded += re_RealignSucceeded;

				var reconfigurable = remoteable as IReconfigurableEntity;
				if (reconfigurable != null)
				{
					reconfigurable.Reconfigured += ric_Reconfigured;
				}
			}
		}

		private void ric_Reconfigured(object sender)
		{
			StopMonitoring(sender);
			StartMonitoring(sender);
		}

		/// <summary>
		/// After a realign, every active event of that entity is signalled as deactivated, with
		/// logging and notification per its setting, and then the sentry is rebuilt. The matches
		/// are copied into a separate collection first, because SignalEventDeactivated removes from
		/// m_ActiveEvents while they are being walked.
		/// </summary>
		private void re_RealignSucceeded(object sender, RealignSucceededEventArgs e)
		{
			if (m_ActiveEvents.Contains(x => ReferenceEquals(x.Snapshot.Token.Sentry.Target, sender)))
			{
				var events = new SimpleObservableCollection<ActivatedEventData>();
				events.AddRange(m_ActiveEvents.Where(x => ReferenceEquals(x.Snapshot.Token.Sentry.Target, sender)));
				foreach (var evnt in events)
				{
					SignalEventDeactivated(evnt.Definition, evnt.Evaluation);
				}
			}

			StopMonitoring(sender);
			StartMonitoring(sender);
		}

		/// <summary>
		/// The entity's active entries are dropped without being logged as deactivations.
		/// </summary>
		private void OnEntityRemoved(object sender, EntityRemovedEventArgs args)
		{
			var remoteable = args.Entity as RemoteableEntity;

			if (remoteable != null)
			{
				StopMonitoring(args.Entity);

				remoteable.RealignSucceeded -= re_RealignSucceeded;

				var reconfigurable = remoteable as IReconfigurableEntity;
				if (reconfigurable != null)
				{
					reconfigurable.Reconfigured -= ric_Reconfigured;
				}
			}

			lock (m_SyncRoot)
			{
				// Iterates backwards so RemoveAt does not shift the indices still to be visited.
				// For example, with matches at 1 and 2, index 2 is removed first and index 1 stays
				// valid.
				for (var i = m_ActiveEvents.Count - 1; i >= 0; i--)
				{
					if (ReferenceEquals(m_ActiveEvents[i].Token.Sentry.Target, args.Entity))
					{
						m_ActiveEvents.RemoveAt(i);
					}
				}
			}
		}

		private void OnEventsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			foreach (var sentry in m_Sentries.Values)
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

		/// <summary>
		/// Yields in order: the target's own definitions, then those of an AudioSystem's models,
		/// then those of its features. The same definition can appear more than once; MergeEvents
		/// filters the repeats.
		/// </summary>
		private static IEnumerable<EventDefinition> GetEventDefinitions(object target)
		{
			if (target is IEventDefinitionProvider)
			{
				foreach (var definition in ((IEventDefinitionProvider)target).GetEventDefinitions())
				{
					yield return definition;
				}
			}

			if (target is AudioSystem)
			{
				var audioSystem = (AudioSystem)target;

				foreach (var definition in audioSystem.Models.OfType<IEventDefinitionProvider>().SelectMany(provider => provider.GetEventDefinitions())
					)
				{
					yield return definition;
				}
			}
		   
			if (target is IFeatureable)
			{
				foreach (var provider in ((IFeatureable)target).Features.OfType<IEventDefinitionProvider>())
				{
					foreach (var definition in provider.GetEventDefinitions())
					{
						yield return definition;
					}
				}
			}
		}

		/// <summary>
		/// Returns true only when the value changed and PropertyChanged was raised.
		/// </summary>
		private bool SetIsRunning(bool value)
		{
			if (!Equals(m_IsRunning, value))
			{
				m_IsRunning = value;

				OnPropertyChanged("IsRunning");

				return true;
			}

			return false;
		}

		#endregion Overrides of Feature

		#region [INotifyPropertyChanged] members...

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}

		private void OnPropertyChanged(PropertyChangedEventArgs args)
		{
			// The handler is copied to a local first, so an unsubscribe between the null check and
			// the call cannot leave a null delegate to invoke.
			var t = PropertyChanged;

			if (t != null)
			{
				t(this, args);
			}
		}

		#endregion [INotifyPropertyChanged] members...

		#endregion Methods...
	}
}
