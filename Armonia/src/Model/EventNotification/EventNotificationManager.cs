/*
 * Sends batches of logged events to the web events service, with per-recipient routing by
 * severity. A lazily created singleton passes its queue limit and timeout to the base manager.
 * NotifyEvents overrides the base hook that receives a list of events. Each request carries the
 * session id, every event under a fresh Guid key, and, for each target whose level isn't None, the
 * list of keys that target should receive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DalroVio.Events.Extensions;
using DalroVio.Events.Manager;
using DalroVio.Events.Models;
using DalroVio.Interfaces;
using DalroVio.Utilities;
using DalroVio.Events.Logging;
using DalroVio.WebSDK.EventsManager;
using DalroVio.WebSDK.EventsManager.Models.Requests;

namespace Armonia.Model.EventNotification;

public class EventNotificationManager : BaseEventNotificationManager
{
    public const Int32 SEND_EMAIL_TIMEOUT = 10;
    public const Int32 MAX_SEND_EVENT_QUEUE = 10000;

    private static EventNotificationManager? m_instance;
    /// <summary>
    /// The instance is created on first access, and the private constructor makes this the only way
    /// to obtain one.
    /// </summary>
    public static EventNotificationManager Instance => m_instance ??= new();

    private EventNotificationManager() : base (MAX_SEND_EVENT_QUEUE, SEND_EMAIL_TIMEOUT)
    {
    }

    protected override async Task<Boolean> NotifyEvents(List<EventLogEntry> events)
    {
        // An empty batch counts as delivered, without reading the session id or contacting the
        // service.
        if (events.Count == 0)
            return true;

        var sessionId = PIoC.Get<IProvideSessionId>().SessionId;

        // Each event gets a new Guid key that exists only within this request, and targets refer
        // to events by these keys. The Data parts are joined with '|', and DistinguishedId is
        // prefixed with the event id, so EventId 7 with DistinguishedId 'ch3' becomes '7|ch3'.
        var request = new EventsNotifyRequest()
        {
            SessionId = sessionId,
            Events = events.ToDictionary(k => Guid.NewGuid(), v => new EventsNotifyRequest.Event()
            {
                IsActive = v.State == DalroVio.Events.Enums.EventState.Activated,
                EventGroupId = v.EventGroupId,
                EventId = v.EventId,
                Severity = v.Severity.ToEventSeverity(),
                Source = v.Source,
                ProjectName = v.ProjectName,
                ProjectId = v.ProjectId,
                EventType = v.EventType.ToWebEventType(),
                Timestamp = v.Timestamp,
                SourceDetails = v.SourceDetails,
                Data = String.Join("|", v.Data),
                DistinguishedId = v.EventId + "|" + v.DistinguishedId
            })
        };

        // Targets with level None are left out entirely, so a batch in which every target has None
        // sends events with an empty target list.
        var subscribeOn = Targets.Where(x => x.NotificationLevel != DalroVio.Events.Enums.EventNotificationLevel.None).ToList();
        if (subscribeOn.Count > 0)
        {
            request.Targets.AddRange(subscribeOn.Select(target => new EventsNotifyRequest.Target()
            {
                Name = target.Name,
                Email = target.Email,
                Language = target.LanguageCode,
                Events = request.Events.Where(x =>
                    {
                        // Each target's list keeps only the keys whose mapped severity flag is set
                        // in its level. An unmapped severity throws when ToList runs, which faults
                        // the whole NotifyEvents call.
                        switch (x.Value.Severity)
                        {
                            case DalroVio.WebSDK.EventsManager.Enums.EventSeverity.Low:
                                // The notification level is a flag set. For example, Highs|Alarms
                                // receives High and Alarm events but not Low.
                                return target.NotificationLevel.HasFlag(DalroVio.Events.Enums.EventNotificationLevel.Lows);
                            case DalroVio.WebSDK.EventsManager.Enums.EventSeverity.High:
                                return target.NotificationLevel.HasFlag(DalroVio.Events.Enums.EventNotificationLevel.Highs);
                            case DalroVio.WebSDK.EventsManager.Enums.EventSeverity.Alarm:
                                return target.NotificationLevel.HasFlag(DalroVio.Events.Enums.EventNotificationLevel.Alarms);
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }).Select(x => x.Key)
                    .ToList(),
            }));
        }

        // The result reported by the events client becomes this method's result.
        return await EventsClient.Istance.Notify(request);
    }
}
