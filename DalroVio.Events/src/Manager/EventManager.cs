using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.IO;
using DalroVio.Collections.ObjectModel;
using DalroVio.Events.Models;
using DalroVio.Events.Interfaces;
using DalroVio.Collections.Threading;
using DalroVio.Events.Helper;
using DalroVio.Extensions;
using DalroVio.Events.Logging;
using DalroVio.Events.Enums;
using DalroVio.Serialization;
using DalroVio.Diagnostics.Logging;

namespace DalroVio.Events.Manager
{
    /// <summary>
    /// Single process-wide instance that tracks currently active events and a history registry
    /// capped at 1000 entries, optionally saved to an XML file.
    /// </summary>
    public sealed class EventManager : IEventManager
    {
        #region Singleton

        private static EventManager m_istance = null;
        public static EventManager Istance
        {
            get
            {
                // The instance is created on first access.
                if (m_istance == null)
                    m_istance = new EventManager();
                return m_istance;
            }
        }
        #endregion

        #region Constants

        private const int MAX_REGISTRY_COUNT = 1000;

        #endregion

        #region Fields

        private readonly ThreadSafeObservableCollection<ActivatedEventData> m_activeEvents;
        private readonly ThreadSafeDictionary<object, Sentry> m_sentries;
        private string m_eventLogPath;
        private EventLog m_eventRegistry;
        private readonly ThreadSafeList<EventDefinition> m_registeredDefinitions;

        #endregion

        #region Properties

        public SimpleReadOnlyObservableCollection<ActivatedEventData> ActiveEvents
        {
            get;
            private set;
        }

        public SimpleReadOnlyObservableCollection<EventLogEntry> EventRegistry
        {
            get;
            private set;
        }
        #endregion

        #region Public Methods

        private EventManager()
        {
            // At MAX_REGISTRY_COUNT the EventLog cap keeps the registry from growing past 1000
            // entries.
            m_eventRegistry = new EventLog() { MaxCount = MAX_REGISTRY_COUNT };
            m_activeEvents = new ThreadSafeObservableCollection<ActivatedEventData>();
            m_registeredDefinitions = new ThreadSafeList<EventDefinition>();
            ActiveEvents = m_activeEvents.AsReadOnlyObservable();
            EventRegistry = m_eventRegistry.AsReadOnlyObservable();
            m_sentries = new ThreadSafeDictionary<object, Sentry>();

            // The log path is still null here, so this call returns at once; entries are loaded
            // when SetEventLogPath is called.
            LoadEventRegister();
        }

        private void OnEventActivated(object sender, EventActivatedEventArgs args)
        {
            this.SignalEventActivated(args.Definition, args.Evaluation);
        }

        private void OnEventDeactivated(object sender, EventDeactivatedEventArgs args)
        {
            this.SignalEventDeactivated(args.Definition, args.Evaluation);
        }

        private void OnEventSeverityChanged(object sender, EventSeverityChangedEventArgs args)
        {
            this.SignalEventSeverityChanged(args.Definition, args.Evaluation);
        }


        /// <summary>
        /// Aggiunge un'evento "in tempo reale" alla registro.
        /// </summary>
        /// <param name="definition">Definizione dell'evento</param>
        /// <param name="evaluation">Valutazione dell'evento.</param>
        private void AddRealtimeEvent(EventDefinition definition, Evaluation evaluation)
        {
            m_activeEvents.Add(new ActivatedEventData(definition, evaluation));
        }

        private static IEnumerable<EventDefinition> getEventDefinitions(object target)
        {
            IEventDefinitionProvider provider = target as IEventDefinitionProvider;
            if (provider is null)
                yield break;

            foreach (EventDefinition def in provider.GetEventDefinitions())
                yield return def;
        }

        /// <summary>
        /// Entries from the file are inserted at the front in file order, ahead of entries recorded
        /// since start-up; e.g. file [a, b] with registry [x] gives [a, b, x].
        /// </summary>
        private void LoadEventRegister()
        {
            try
            {
                if (m_eventLogPath is null || !File.Exists(m_eventLogPath))
                    return;

                var log = Serializer<EventLog>.LoadXml(m_eventLogPath);
                if (log is null || log.Count == 0)
                    return;

                using WriteLockToken token = m_eventRegistry.Lock.CreateWriteToken();
                token.Acquire();

                int i = 0;
                foreach (var entry in log)
                {
                    m_eventRegistry.Insert(i, entry);
                    i++;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteError(ex.GetLogMessage($"Unable to load log register from '{m_eventLogPath}'"));
                // Any load failure logs and empties the registry, so it never keeps a partial
                // load.
                m_eventRegistry.Clear();
            }
        }

        private void MergeEvents(IEnumerable<EventDefinition> definitions)
        {
            foreach (EventDefinition eventDefinition in definitions)
            {
                if (!m_registeredDefinitions.Contains(eventDefinition))
                    m_registeredDefinitions.Add(eventDefinition);
            }
        }

        /// <summary>
        /// Rimuove un'evento "in tempo reale" dalla registro.
        /// </summary>
        /// <param name="definition">Definizione dell'evento</param>
        /// <param name="evaluation">Valutazione dell'evento.</param>
        private void RemoveRealtimeEvent(EventDefinition definition, Evaluation evaluation)
        {
            using var token = m_activeEvents.Lock.CreateUpgradeableReadToken();
            token.Acquire();
            // Active events are matched by snapshot token, so only the entry for this evaluation
            // is removed; if none matches nothing changes.
            int pos = m_activeEvents.IndexOf(d => d.Token == evaluation.Snapshot.Token);
            if (pos >= 0)
                m_activeEvents.RemoveAt(pos);
        }

        private void save()
        {
            try
            {
                // Without a log path the registry is kept only in memory; save errors are ignored.
                if (string.IsNullOrEmpty(m_eventLogPath))
                    return;

                Serializer<EventLog>.SaveXml(m_eventRegistry, m_eventLogPath);
            }
            catch (Exception)
            { }

        }

        /// <summary>
        /// Segnala l'attivazione di un evento aggiornando la lista degli eventi in tempo reale 
        /// e aggiungendo un entry nel registro.
        /// </summary>
        /// <param name="definition">Definizione dell'evento</param>
        /// <param name="evaluation">Valutazione dell'evento.</param>
        private void SignalEventActivated(EventDefinition definition, Evaluation evaluation)
        {
            // A target that asks to suppress events gets neither an active entry nor a registry
            // entry.
            if (evaluation.Snapshot.Token.Sentry.Target is ISoppressEvent suppressEventTarget)
            {
                if (suppressEventTarget.Suppress())
                    return;
            }

            // Definitions that are not shown in active events are still written to the registry.
            bool toBeShown = definition.ShowInActiveEvents();
            if (toBeShown)
                AddRealtimeEvent(definition, evaluation);

            var logEntry = definition.GetLogEntry(evaluation, Helper.Helper.FormatEventSource, Helper.Helper.FormatEventSourceDetails, Helper.Helper.FormatEventSourceType);
            m_eventRegistry.Add(logEntry);
        }

        /// <summary>
        /// Segnala la disattivazione di un evento aggiornando la lista degli eventi in tempo reale 
        /// e aggiungendo un entry nel registro.
        /// </summary>
        /// <param name="definition">Definizione dell'evento</param>
        /// <param name="evaluation">Valutazione dell'evento.</param>
        /// <param name="skipAdd">If true avoids to add an entry to the event registry (used internally).</param>
        private void SignalEventDeactivated(EventDefinition definition, Evaluation evaluation, bool skipAdd = false)
        {
            // Removal from the active list happens before the suppression check, so a deactivated
            // event always leaves the active list even when it is suppressed.
            RemoveRealtimeEvent(definition, evaluation);

            if (evaluation.Snapshot.Token.Sentry.Target is ISoppressEvent suppressEventTarget)
            {
                if (suppressEventTarget.Suppress())
                    return;
            }

            var logEntry = definition.GetLogEntry(evaluation, Helper.Helper.FormatEventSource, Helper.Helper.FormatEventSourceDetails, Helper.Helper.FormatEventSourceType);
            // With skipAdd the registry entry is not written; used when active events are cleared
            // for a target rather than really deactivated.
            if (skipAdd)
                return;
            m_eventRegistry.Add(logEntry);
        }

        private void SignalEventSeverityChanged(EventDefinition definition, Evaluation evaluation)
        {
            if (evaluation.Snapshot.Token.Sentry.Target is ISoppressEvent suppressEventTarget)
            {
                if (suppressEventTarget.Suppress())
                    return;
            }

            // A severity change is applied as remove then re-add, so listeners see the old entry
            // go and the new one arrive, and the notification manager queues a deactivation plus
            // an activation.
            RemoveRealtimeEvent(definition, evaluation);

            bool toBeShown = definition.ShowInActiveEvents();
            if (toBeShown)
                AddRealtimeEvent(definition, evaluation);


            var logEntry = definition.GetLogEntry(evaluation, Helper.Helper.FormatEventSource, Helper.Helper.FormatEventSourceDetails, Helper.Helper.FormatEventSourceType);
            m_eventRegistry.Add(logEntry);
        }

        /// <summary>
        /// Registra anche se non ancora attiva una definizione di evento al event manager.
        /// </summary>
        /// <param name="eventDefinition">Definizione di evento.</param>
        public void RegisterEventDefinition(EventDefinition eventDefinition)
        {
            RegisterEventDefinition(new EventDefinition[] { eventDefinition });
        }

        /// <summary>
        /// Registra anche se non ancora attive le definizioni di eventi al event manager.
        /// </summary>
        /// <param name="eventDefinitions">Lista di definizioni di evento.</param>
        public void RegisterEventDefinition(IEnumerable<EventDefinition> eventDefinitions)
        {
            // The upgradeable read lock keeps the duplicate check and AddRange as one step.
            // Duplicates inside the same input list are not filtered against each other, since
            // Contains only sees the already registered list.
            using var token = m_registeredDefinitions.Lock.CreateUpgradeableReadToken();
            token.Acquire();

            var newDefinitions = eventDefinitions.Where(ed => !m_registeredDefinitions.Contains(ed))
                                                 .ToList();
            m_registeredDefinitions.AddRange(newDefinitions);
        }

        /// <summary>
        /// Get a list of unique event ids from the registered definitions.
        /// </summary>
        /// <returns>List of unique registered events identifiers.</returns>
        public List<string> GetRegisteredEventsId()
        {
            // Several definitions may share an EventId, hence Distinct.
            return m_registeredDefinitions.Select(x => x.EventId)
                                          .Distinct()
                                          .ToList();
        }

        /// <summary>
        /// Initialize log path from file containing log entries.
        /// Path can point to a non-existent file.
        /// </summary>
        /// <param name="newPath">Path to log file.</param>
        public void SetEventLogPath(string newPath)
        {
            // Entries from the new file are added in front of the current registry; the registry
            // is not cleared first.
            m_eventLogPath = newPath;
            LoadEventRegister();
        }

        /// <summary>
        /// Registra le definizioni di eventi presenti nel classe di origine generica.
        /// (Vengono registrate solo le definizioni)
        /// </summary>
        /// <param name="provider">Classe contenente il metodo di recupero defi definizioni di eventi.</param>
        public void RegisterEventDefinition(IEventDefinitionProvider provider)
        {
            RegisterEventDefinition(provider.GetEventDefinitions());
        }

        /// <summary>
        /// Disassocia tutti gli eventi attivi ed entra in modalità di spegnimento sicuro.
        /// </summary>
        public void SignalShutdown()
        {
            // A copy of the keys is iterated because StopMonitoring removes from m_sentries; the
            // registry is saved after all sentries are detached.
            foreach (var target in m_sentries.Keys.ToList())
                this.StopMonitoring(target);

            save();
        }

        #endregion

        /// <summary>
        /// Every registered definition, including ones from earlier targets, is attached to the new
        /// sentry. Handlers are attached last, after the definitions are added.
        /// </summary>
        public void StartMonitoring(object target)
        {
            var sentry = new Sentry(target, Array.Empty<EventDefinition>());

            // Calling this twice for the same target depends on how ThreadSafeDictionary.Add
            // treats an existing key.
            m_sentries.Add(target, sentry);

            MergeEvents(getEventDefinitions(target));

            foreach (EventDefinition eventDefinition in m_registeredDefinitions)
                sentry.AddEvent(eventDefinition);

            sentry.EventActivated += OnEventActivated;
            sentry.EventSeverityChanged += OnEventSeverityChanged;
            sentry.EventDeactivated += OnEventDeactivated;
        }

        public void StopMonitoring(object target)
        {
            if (m_sentries.TryGetValue(target, out var sentry))
            {
                sentry.EventActivated -= OnEventActivated;
                sentry.EventSeverityChanged -= OnEventSeverityChanged;
                sentry.EventDeactivated -= OnEventDeactivated;

                // Handlers are detached before RemoveAllEvents, so clearing the sentry's events
                // raises no deactivation callbacks here.
                sentry.RemoveAllEvents();
            }

            m_sentries.Remove(target);
        }

        /// <summary>
        /// Clears the internal log register.
        /// </summary>
        public void ClearLogRegister()
        {
            m_eventRegistry.Clear();
        }

        /// <summary>
        /// Clears the event stored in the ActiveEvents property.
        /// </summary>
        public void ClearActiveEvents()
        {
            m_activeEvents.Clear();
        }

        /// <summary>
        /// Remove all active event relative to target passed.
        /// </summary>
        /// <param name="target">Target.</param>
        public void RemoveAllActiveEventsRelativeToTarget(object target)
        {
            // The matches are copied under a read lock and deactivated after it is released,
            // because SignalEventDeactivated takes the collection's own lock to remove each one.
            List<ActivatedEventData> eventsToBeDisable;
            using (var token = m_activeEvents.Lock.CreateReadToken())
            {
                token.Acquire();
                eventsToBeDisable = m_activeEvents.Where(x => x.Snapshot.Token.Sentry.Target == target).ToList();
            }
            foreach (var data in eventsToBeDisable)
                SignalEventDeactivated(data.Definition, data.Evaluation, true);
        }
    }
}
