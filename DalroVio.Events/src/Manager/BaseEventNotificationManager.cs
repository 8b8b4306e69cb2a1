using DalroVio.Collections.Threading;
using DalroVio.Diagnostics.Logging;
using DalroVio.Events.Enums;
using DalroVio.Events.Interfaces;
using DalroVio.Events.Logging;
using DalroVio.Events.Models;
using DalroVio.Extensions;
using DalroVio.Serialization;
using DalroVio.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Xml.Serialization;

namespace DalroVio.Events.Manager
{
    /// <summary>
    /// Collects activation and deactivation changes from monitored event managers into a capped
    /// queue and hands them to NotifyEvents in one batch per interval; subclasses decide how a
    /// batch is delivered.
    /// </summary>
    public abstract class BaseEventNotificationManager : IEventNotificationManager
    {
        private readonly EventLog m_eventQueue;
        private readonly ThreadSafeList<IEventManager> m_managers;
        private readonly int m_sendNotificationTimeoutMin;
        private readonly Timer m_sendTimer;

        private string m_targetsStorePath;
        private string m_unsentEventsStorePath;

        /// <summary>
        /// List of event notification targets (email, display group).
        /// </summary>
        public ThreadSafeObservableCollection<EventNotificationTarget> Targets { get; }

        /// <summary>
        /// Base constructor.
        /// </summary>
        /// <param name="maxSendQueueSize">Maximum size the the send queue.</param>
        /// <param name="sendNotificationTimeoutMin">Minutes between each event notification sent.</param>
        protected BaseEventNotificationManager(int maxSendQueueSize,
                                               int sendNotificationTimeoutMin)
        {
            m_managers = new ThreadSafeList<IEventManager>();
            Targets = new ThreadSafeObservableCollection<EventNotificationTarget>();

            // The queue is an EventLog capped at maxSendQueueSize, so the number of unsent entries
            // held at once is bounded by that value.
            m_eventQueue = new EventLog { MaxCount = maxSendQueueSize };

            m_sendNotificationTimeoutMin = sendNotificationTimeoutMin;
            m_sendTimer = new Timer(sendTimerCallback);
            // The timer is one-shot (infinite period) and the callback re-arms it only after a
            // send finishes, so a slow send never overlaps the next one; the first send happens
            // one full interval after construction.
            m_sendTimer.Change(TimeSpan.FromMinutes(m_sendNotificationTimeoutMin), Timeout.InfiniteTimeSpan);
        }

        /// <summary>
        /// Raised whenever one or more events are notified to active listeners.
        /// </summary>
        /// <param name="events">List of event log entries to send.</param>
        /// <returns>True if notification was successful, false otherwise.</returns>
        protected abstract Task<bool> NotifyEvents(List<EventLogEntry> events);

        /// <summary>
        /// Handles ActiveEvents changes: added items become Activated entries and removed items
        /// become Deactivated entries. A Replace change carries both lists, so it queues one of
        /// each.
        /// </summary>
        private void ActiveEvents_CollectionChanged(object sender,
                                                    NotifyCollectionChangedEventArgs e)
        {
            // Nothing is queued when the change carries neither new nor old items, as with a Reset
            // from Clear.
            var hasChanges = false;

            IEnumerable<EventLogEntry> activateQueueEntries;

            if (e.NewItems != null && e.NewItems.Count > 0)
            {
                hasChanges = true;
                // OfType skips items that are not ActivatedEventData, and Select is lazy, so the
                // timestamp for each entry is taken only when AddRange enumerates it.
                activateQueueEntries = e.NewItems.OfType<ActivatedEventData>().Select(x => createLogEntry(x, true));
            }
            else
            {
                activateQueueEntries = new List<EventLogEntry>();
            }

            IEnumerable<EventLogEntry> deactivateQueueEntries;

            if (e.OldItems != null && e.OldItems.Count > 0)
            {
                hasChanges = true;
                deactivateQueueEntries = e.OldItems.OfType<ActivatedEventData>().Select(x => createLogEntry(x, false));
            }
            else
            {
                deactivateQueueEntries = new List<EventLogEntry>();
            }

            if (hasChanges)
                m_eventQueue.AddRange(activateQueueEntries.Merge(deactivateQueueEntries));
        }

        /// <summary>
        /// Builds a queue entry stamped with the local time of the change. A null Data array is
        /// joined as an empty string, so the distinguished-data extractor always receives a string.
        /// </summary>
        private static EventLogEntry createLogEntry(ActivatedEventData eventData,
                                                    bool isActive)
        {
            var provider = PIoC.Get<DalroVio.Interfaces.IProvideProjectInfos>();
            var extractionSource = eventData.Data;
            return EventLogEntry._Create(eventData.Definition.EventId,
                                         eventData.Definition.EventGroupId,
                                         DateTime.Now,
                                         eventData.Evaluation.Severity,
                                         isActive ? EventState.Activated : EventState.Deactivated,
                                         eventData.SourceString,
                                         eventData.SourceStringDetails,
                                         eventData.EventType,
                                         eventData.Definition.CanBeGrouped(),
                                         provider.ProjectName,
                                         provider.ProjectId.ToString(),
                                         eventData.Definition.DistinguishedDataExtractor(string.Join("|", extractionSource ?? Array.Empty<object>())),
                                         extractionSource);
        }

        /// <summary>
        /// Persists only Global targets with both a name and an email; other target types are left
        /// out of the file. Without a store path nothing is written.
        /// </summary>
        private void saveTargets()
        {
            using WriteLockToken token = Targets.Lock.CreateWriteToken();
            try
            {
                token.Acquire();
                if (string.IsNullOrWhiteSpace(m_targetsStorePath))
                    return;

                Serializer<NotificationTargetList>.SaveXml(new NotificationTargetList
                {
                    Targets = Targets.Where(x => x.TargetType == EventNotificationTargetType.Global && !string.IsNullOrWhiteSpace(x.Name)
                                                 && !string.IsNullOrWhiteSpace(x.Email))
                                     .ToList()
                }, m_targetsStorePath);
            }
            catch (Exception ex)
            {
                // Save failures are logged as warnings and never propagate, so shutdown can
                // continue.
                ex.LogAsWarning();
            }
        }

        /// <summary>
        /// Writes the whole pending queue under its write lock, so the snapshot cannot change while
        /// it is serialized.
        /// </summary>
        private void saveUnsentEvents()
        {
            using WriteLockToken token = m_eventQueue.Lock.CreateWriteToken();
            try
            {
                token.Acquire();
                if (string.IsNullOrWhiteSpace(m_unsentEventsStorePath))
                    return;

                Serializer<EventLog>.SaveXml(m_eventQueue, m_unsentEventsStorePath);
            }
            catch (Exception ex)
            {
                ex.LogAsWarning();
            }
        }

        /// <summary>
        /// Takes the queue contents and empties it under the write lock, then sends outside the
        /// lock so changes arriving during the send still queue normally.
        /// </summary>
        private async void sendTimerCallback(object state)
        {
            List<EventLogEntry> events;
            using (WriteLockToken token = m_eventQueue.Lock.CreateWriteToken())
            {
                token.Acquire();
                events = m_eventQueue.ToList();
                m_eventQueue.Clear();
            }

            // An empty batch is not sent; a failed batch goes back into the queue, where the size
            // cap still applies together with any entries added since. In an async void method an
            // exception would not be caught by any caller, so a send that throws counts as failed.
            if (events.Count > 0)
            {
                bool sent;
                try
                {
                    sent = await NotifyEvents(events);
                }
                catch (Exception)
                {
                    sent = false;
                }
                if (!sent) //if send failed, put back event into queue
                    m_eventQueue.AddRange(events);
            }

            // Re-arming here, after the await, keeps the interval measured from the end of the
            // previous send rather than its start.
            m_sendTimer.Change(TimeSpan.FromMinutes(m_sendNotificationTimeoutMin), Timeout.InfiniteTimeSpan);
        }


        /// <summary>
        /// Associates Email notification capabilities to event manager.
        /// <para>Send notification only of monitored events (events in events register).</para>
        /// </summary>
        /// <param name="manager">Garsalin event manager.</param>
        public void StartMonitoring(IEventManager manager)
        {
            if (manager is null)
                return;

            // The upgradeable read lock makes the Contains check and the Add one step, so a
            // manager is added at most once and its handler is attached only once.
            using (UpgradeableReadLockToken token = m_managers.Lock.CreateUpgradeableReadToken())
            {
                token.Acquire();
                if (m_managers.Contains(manager))
                    return;
                m_managers.Add(manager);
            }

            manager.ActiveEvents.CollectionChanged += ActiveEvents_CollectionChanged;
        }

        /// <summary>
        /// Disassociates Email notification capabilities to event manager.
        /// </summary>
        /// <param name="manager">Garsalin event manager.</param>
        public void StopMonitoring(IEventManager manager)
        {
            if (manager is null)
                return;

            // Unsubscribing an unknown manager is harmless: Remove and the -= on an unattached
            // handler both do nothing.
            m_managers.Remove(manager);
            manager.ActiveEvents.CollectionChanged -= ActiveEvents_CollectionChanged;
        }

        /// <summary>
        /// Initialize store path from file containing event notification targets (email, display group).
        /// Path can point to a non-existent file.
        /// </summary>
        /// <param name="newPath">Path to store file.</param>
        public void SetTargetsStorePath(string newPath)
        {
            using WriteLockToken token = Targets.Lock.CreateWriteToken();
            try
            {
                token.Acquire();
                // Existing targets are dropped before loading, so the file replaces the list; a
                // missing or unreadable file leaves it empty.
                Targets.Clear();

                if (!string.IsNullOrWhiteSpace(newPath) && File.Exists(newPath))
                {
                    var list = Serializer<NotificationTargetList>.LoadXml(newPath);
                    if (list is not null && list.Targets is not null)
                        Targets.AddRange(list.Targets.Where(x => !string.IsNullOrWhiteSpace(x.Name)
                                                                 && !string.IsNullOrWhiteSpace(x.Email)));
                }
            }
            catch (Exception ex)
            {
                ex.LogAsWarning();
            }

            // The path is stored even when loading failed, so later saves write to it.
            m_targetsStorePath = newPath;
        }

        /// <summary>
        /// Initialize store path from file containing events that was not successful send 
        /// through email notification capabilities.
        /// Path can point to a non-existent file.
        /// </summary>
        /// <param name="newPath">Path to store file.</param>
        public void SetUnsentEventsStorePath(string newPath)
        {
            using WriteLockToken token = m_eventQueue.Lock.CreateWriteToken();
            try
            {
                token.Acquire();

                // Loaded entries are appended to whatever is already queued rather than replacing
                // it, and the queue cap still applies.
                if (newPath is not null && File.Exists(newPath))
                {
                    var eventsQueue = Serializer<EventLog>.LoadXml(newPath);
                    if (eventsQueue is not null && eventsQueue.Count > 0)
                        m_eventQueue.AddRange(eventsQueue);
                }
            }
            catch (Exception ex)
            {
                ex.LogAsWarning();
            }

            m_unsentEventsStorePath = newPath;
        }

        /// <summary>
        /// Disassociates all Event Managers, all the source event definitions.
        /// Tries to store targets and unsent event.
        /// </summary>
        public void SignalShutdown()
        {
            // Targets are saved first, then managers are detached so no new changes arrive, then
            // the queue is saved last so it holds every entry queued up to that point.
            saveTargets();

            using (var token = m_managers.Lock.CreateUpgradeableReadToken())
            {
                token.Acquire();
                // A copy is iterated because StopMonitoring removes from m_managers during the
                // loop.
                foreach (var manager in m_managers.ToList())
                    this.StopMonitoring(manager);
            }

            saveUnsentEvents();
        }
    }
}
