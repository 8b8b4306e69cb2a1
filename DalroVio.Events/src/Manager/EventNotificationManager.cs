/*
 * Turns activation changes from monitored event managers into log entries, queues them, and
 * periodically sends them with per-recipient email targets to the web events service. Each
 * monitored manager's ActiveEvents change notifications are appended to the queue. A one-shot
 * timer fires every SEND_EMAIL_TIMEOUT minutes, drains the queue into one EventsNotifyRequest, and
 * re-queues the entries if the send fails. Targets and unsent events are loaded from and saved to
 * XML files whose paths come from the two Set...StorePath methods; without those paths,
 * SignalShutdown writes nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Threading;
using DalroVio.Collections.Threading;
using DalroVio.Events.Enums;
using DalroVio.Events.Extensions;
using DalroVio.Events.Interfaces;
using DalroVio.Events.Logging;
using DalroVio.Events.Models;
using DalroVio.Extensions;
using DalroVio.Interfaces;
using DalroVio.Serialization;
using DalroVio.Utilities;
using DalroVio.WebSDK.EventsManager;
using DalroVio.WebSDK.EventsManager.Models.Requests;

namespace DalroVio.Events.Manager
{
    public class EventNotificationManager : IEventNotificationManager
    {
        /// <summary>
        /// Minutes between sends, converted with TimeSpan.FromMinutes both in the constructor and
        /// when the timer is rearmed.
        /// </summary>
        public const int SEND_EMAIL_TIMEOUT = 10;
        /// <summary>
        /// Assigned as the queue's MaxCount when the queue is created.
        /// </summary>
        public const int MAX_SEND_EVENT_QUEUE = 10000;
        public ThreadSafeObservableCollection<EventNotificationTarget> Targets { get; private set; }
        private static EventNotificationManager m_instance;
        /// <summary>
        /// The single shared instance, created on first access; the constructor is private.
        /// </summary>
        public static EventNotificationManager Instance
        {
            get { return m_instance ?? (m_instance = new EventNotificationManager()); }
        }
        /// <summary>
        /// Entries waiting for the next send; the same object is also written to and read from the
        /// unsent-events file.
        /// </summary>
        private readonly EventLog m_eventQueue;
        private readonly ThreadSafeList<IEventManager> m_managers;
        /// <summary>
        /// One-shot timer: it is armed with an infinite period and rearmed only at the end of each
        /// callback, after the awaited send, so two sends never overlap.
        /// </summary>
        private readonly Timer m_sendTimer;
        private string m_targetsStorePath;
        private string m_unsentEventsStorePath;

        private EventNotificationManager()
        {
            m_managers = new ThreadSafeList<IEventManager>();
            Targets = new ThreadSafeObservableCollection<EventNotificationTarget>();
            m_eventQueue = new EventLog { MaxCount = MAX_SEND_EVENT_QUEUE };
            m_sendTimer = new Timer(sendTimerCallback);
            m_sendTimer.Change(TimeSpan.FromMinutes(SEND_EMAIL_TIMEOUT), Timeout.InfiniteTimeSpan);
        }

        /// <summary>
        /// Added items become Activated entries and removed items become Deactivated ones, so a
        /// Replace change yields both kinds. Items that are not ActivatedEventData are dropped by
        /// OfType.
        /// </summary>
        private void ActiveEvents_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var changedEvent = false;
            IEnumerable<EventLogEntry> newEvents;
            if (e.NewItems != null && e.NewItems.Count > 0)
            {
                changedEvent = true;
                // Select is deferred, so createLogEntry, including its DateTime.Now timestamp,
                // runs only when the sequence is enumerated, not here.
                newEvents = e.NewItems.OfType<ActivatedEventData>().Select(x => createLogEntry(x, true));
            }
            else
            {
                newEvents = new List<EventLogEntry>();
            }
            IEnumerable<EventLogEntry> removedEvents;
            if (e.OldItems != null && e.OldItems.Count > 0)
            {
                changedEvent = true;
                removedEvents = e.OldItems.OfType<ActivatedEventData>().Select(x => createLogEntry(x, false));
            }
            else
            {
                removedEvents = new List<EventLogEntry>();
            }
            // A change with no new and no old items, such as a Reset, adds nothing to the queue.
            if (changedEvent)
            {
                m_eventQueue.AddRange(newEvents.Merge(removedEvents));
            }
        }

        /// <summary>
        /// Builds a queue entry stamped with local time and the current project from
        /// IProvideProjectInfos. The message parameters are joined with "|" before
        /// DistinguishedDataExtractor sees them; for example, "A" and "B" become "A|B".
        /// </summary>
        private static EventLogEntry createLogEntry(ActivatedEventData eventData, bool isActive)
        {
            var projectInfos = PIoC.Get<IProvideProjectInfos>();
            var messageParameters = eventData.Data;
            return EventLogEntry._Create(eventData.Definition.EventId,
                                         eventData.Definition.EventGroupId,
                                         DateTime.Now,
                                         eventData.Evaluation.Severity,
                                         isActive ? EventState.Activated : EventState.Deactivated,
                                         eventData.SourceString,
                                         eventData.SourceStringDetails,
                                         eventData.EventType,
                                         eventData.Definition.CanBeGrouped(),
                                         projectInfos.ProjectName,
                                         projectInfos.ProjectId.ToString(),
                                         eventData.Definition.DistinguishedDataExtractor(string.Join("|", messageParameters)),
                                         messageParameters);
        }

        /// <summary>
        /// Persists only Global targets that have a non-blank Name and Email, under the Targets
        /// write lock. With a blank path nothing is written, and failures are swallowed so shutdown
        /// continues.
        /// </summary>
        private void saveTargets()
        {
            using var targetsLock = Targets.Lock.CreateWriteToken();
            try
            {
                targetsLock.Acquire();
                if (string.IsNullOrWhiteSpace(m_targetsStorePath))
                {
                    return;
                }
                var list = new NotificationTargetList
                           {
                               Targets = Targets.Where(x => x.TargetType == EventNotificationTargetType.Global &&
                                                            !string.IsNullOrWhiteSpace(x.Name) &&
                                                            !string.IsNullOrWhiteSpace(x.Email)).ToList()
                           };
                Serializer<NotificationTargetList>.SaveXml(list, m_targetsStorePath);
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Writes the whole queue under its write lock so SetUnsentEventsStorePath can reload it
        /// later. With no path set it does nothing, and failures are swallowed.
        /// </summary>
        private void saveUnsentEvents()
        {
            using var unsentEventsLock = m_eventQueue.Lock.CreateWriteToken();
            try
            {
                unsentEventsLock.Acquire();
                if (string.IsNullOrWhiteSpace(m_unsentEventsStorePath))
                {
                    return;
                }
                Serializer<EventLog>.SaveXml(m_eventQueue, m_unsentEventsStorePath);
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// The queue is copied and cleared inside its write lock, so events raised during the
        /// network call go into the emptied queue rather than being sent twice.
        /// </summary>
        private async void sendTimerCallback(object state)
        {
            List<EventLogEntry> events;
            using (var eventsLock = m_eventQueue.Lock.CreateWriteToken())
            {
                eventsLock.Acquire();
                events = m_eventQueue.ToList();
                m_eventQueue.Clear();
            }
            if (events.Count > 0)
            {
                var sessionId = PIoC.Get<IProvideSessionId>().SessionId;
                // Each entry gets a fresh Guid key, and targets refer to events by these keys.
                // DistinguishedId is prefixed with the event id; for example, event 42 with
                // distinguished data X gives "42|X".
                var eventObjs = events.ToDictionary(k => Guid.NewGuid(),
                                                    v => new EventsNotifyRequest.Event
                                                         {
                                                             IsActive = v.State == EventState.Activated,
                                                             EventGroupId = v.EventGroupId,
                                                             EventId = v.EventId,
                                                             Severity = v.Severity.ToEventSeverity(),
                                                             Source = v.Source,
                                                             ProjectName = v.ProjectName,
                                                             ProjectId = v.ProjectId,
                                                             EventType = v.EventType.ToWebEventType(),
                                                             Timestamp = v.Timestamp,
                                                             SourceDetails = v.SourceDetails,
                                                             Data = string.Join("|", v.Data),
                                                             DistinguishedId = $"{v.EventId}|{v.DistinguishedId}"
                                                         });
                var request = new EventsNotifyRequest
                              {
                                  SessionId = sessionId,
                                  Events = eventObjs
                              };
                // Targets whose level is None are left out of the request entirely.
                var targets = Targets.Where(x => x.NotificationLevel != EventNotificationLevel.None).ToList();
                if (targets.Count > 0)
                {
                    request.Targets.AddRange(targets.Select(target =>
                    {
                        // A target receives only the keys whose severity flag it has set; with
                        // Lows and Alarms set, it gets Low and Alarm events but not High ones.
                        var eventsToSend = request.Events.Where(x =>
                                                                {
                                                                    switch (x.Value.Severity)
                                                                    {
                                                                        case WebSDK.EventsManager.Enums.EventSeverity.Low:
                                                                            return target.NotificationLevel.HasFlag(EventNotificationLevel.Lows);
                                                                        case WebSDK.EventsManager.Enums.EventSeverity.High:
                                                                            return target.NotificationLevel.HasFlag(EventNotificationLevel.Highs);
                                                                        case WebSDK.EventsManager.Enums.EventSeverity.Alarm:
                                                                            return target.NotificationLevel.HasFlag(EventNotificationLevel.Alarms);
                                                                        default: throw new ArgumentOutOfRangeException();
                                                                    }
                                                                }).Select(x => x.Key).ToList();
                        return new EventsNotifyRequest.Target
                               {
                                   Name = target.Name,
                                   Email = target.Email,
                                   Language = target.LanguageCode,
                                   Events = eventsToSend
                               };
                    }));
                }
                // In an async void method an exception would not be caught by any caller, so a
                // call that throws is treated as not sent.
                bool sent;
                try
                {
                    sent = await EventsClient.Istance.Notify(request);
                }
                catch (Exception)
                {
                    sent = false;
                }
                // On failure, the drained entries are added back alongside any that arrived
                // meanwhile, to be retried next cycle with newly generated keys.
                if (!sent)
                {
                    m_eventQueue.AddRange(events);
                }
            }
            // Rearming here is the only thing that schedules the next cycle; it also runs when
            // there was nothing to send.
            m_sendTimer.Change(TimeSpan.FromMinutes(SEND_EMAIL_TIMEOUT), Timeout.InfiniteTimeSpan);
        }

        /// <summary>
        /// Null managers and managers already monitored are ignored, so the handler is attached
        /// once per manager. The Contains check and the Add happen under the same lock.
        /// </summary>
        public void StartMonitoring(IEventManager manager)
        {
            if (manager == null)
            {
                return;
            }
            using (var addManagerLock = m_managers.Lock.CreateUpgradeableReadToken())
            {
                addManagerLock.Acquire();
                if (m_managers.Contains(manager))
                {
                    return;
                }
                m_managers.Add(manager);
            }
            manager.ActiveEvents.CollectionChanged += ActiveEvents_CollectionChanged;
        }

        /// <summary>
        /// Unsubscribing a handler that was never attached has no effect, so stopping an
        /// unmonitored manager is harmless.
        /// </summary>
        public void StopMonitoring(IEventManager manager)
        {
            if (manager == null)
            {
                return;
            }
            m_managers.Remove(manager);
            manager.ActiveEvents.CollectionChanged -= ActiveEvents_CollectionChanged;
        }

        /// <summary>
        /// Clears the current targets, then loads those from the file that have a Name and Email. A
        /// blank or missing path leaves the list empty, and load failures are swallowed. The path
        /// is stored even when loading fails, and saveTargets later writes there.
        /// </summary>
        public void SetTargetsStorePath(string newPath)
        {
            using var targetsLock = Targets.Lock.CreateWriteToken();
            try
            {
                targetsLock.Acquire();
                Targets.Clear();
                if (!string.IsNullOrWhiteSpace(newPath) && File.Exists(newPath))
                {
                    var res = Serializer<NotificationTargetList>.LoadXml(newPath);
                    Targets.AddRange(res.Targets.Where(x => !string.IsNullOrWhiteSpace(x.Name) && !string.IsNullOrWhiteSpace(x.Email)));
                }
            }
            catch (Exception)
            {
                
            }
            m_targetsStorePath = newPath;
        }

        /// <summary>
        /// Loaded events are appended to whatever is already queued rather than replacing it. A
        /// null or missing path, an empty log, or a load failure adds nothing. The path is kept for
        /// saveUnsentEvents.
        /// </summary>
        public void SetUnsentEventsStorePath(string newPath)
        {
            using var eventQueueLock = m_eventQueue.Lock.CreateWriteToken();
            try
            {
                eventQueueLock.Acquire();
                if (newPath != null && File.Exists(newPath))
                {
                    var res = Serializer<EventLog>.LoadXml(newPath);
                    if (res != null && res.Count > 0)
                    {
                        m_eventQueue.AddRange(res);
                    }
                }
            }
            catch (Exception)
            {
                
            }
            m_unsentEventsStorePath = newPath;
        }

        /// <summary>
        /// Targets are saved first. Every manager is then detached so no further entries arrive,
        /// and only then is the queue written.
        /// </summary>
        public void SignalShutdown()
        {
            saveTargets();
            using (var managerLock = m_managers.Lock.CreateUpgradeableReadToken())
            {
                managerLock.Acquire();
                // StopMonitoring removes from m_managers, so the loop iterates a copy rather than
                // the collection it changes.
                var managers = m_managers.ToList();
                foreach (var manager in managers)
                {
                    StopMonitoring(manager);
                }
            }
            saveUnsentEvents();
        }
    }
}
