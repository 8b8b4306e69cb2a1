using DalroVio.WebSDK.EventsManager.Enums;

namespace DalroVio.WebSDK.EventsManager.Models.Requests;

/// <summary>
/// One batch of events for the events service: the events by key, and the recipients, each
/// naming the keys of the events it is to receive.
/// </summary>
public class EventsNotifyRequest
{
    public Guid SessionId { get; set; }

    public Dictionary<Guid, Event> Events { get; set; }

    public List<Target> Targets { get; set; } = new();

    public class Event
    {
        public bool IsActive { get; set; }

        public string EventGroupId { get; set; }

        public string EventId { get; set; }

        public EventSeverity Severity { get; set; }

        public string Source { get; set; }

        public string ProjectName { get; set; }

        public string ProjectId { get; set; }

        public EventType EventType { get; set; }

        public DateTime Timestamp { get; set; }

        public string SourceDetails { get; set; }

        public string Data { get; set; }

        public string DistinguishedId { get; set; }
    }

    public class Target
    {
        public string Name { get; set; }

        public string Email { get; set; }

        public string Language { get; set; }

        public List<Guid> Events { get; set; }
    }
}
