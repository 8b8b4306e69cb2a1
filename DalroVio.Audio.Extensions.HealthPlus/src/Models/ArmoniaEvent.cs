using System;
using System.Collections.Generic;
using DalroVio.Events.Enums;
using DalroVio.Events.Logging;

namespace DalroVio.Audio.Extensions.HealthPlus.Models
{
    /// <summary>
    /// One row of the event history: a logged event with its localized texts, or a parent row
    /// grouping its child events.
    /// </summary>
    public class ArmoniaEvent
    {
        /// <summary>
        /// Event time (null for child rows)
        /// </summary>
        public DateTime? Date { get; set; }
        /// <summary>
        /// Severity text (empty for child rows)
        /// </summary>
        public string Priority { get; set; }
        public string EventId { get; set; }
        public string EventGroupId { get; set; }
        /// <summary>
        /// Values formatted into the description
        /// </summary>
        public IReadOnlyList<object> Data { get; set; }
        public EventType EventType { get; set; }
        /// <summary>
        /// The log entry the row was made from
        /// </summary>
        public EventLogEntry LogEntry { get; set; }
        public string Description { get; set; }
        public string GroupDescription { get; set; }
        /// <summary>
        /// Source event name and device
        /// </summary>
        public ArmoniaEventModel ArmoniaEventModel { get; set; }
        /// <summary>
        /// Events grouped under this row
        /// </summary>
        public IEnumerable<ArmoniaEvent> Children { get; set; }
        /// <summary>
        /// True when the row stands for its description alone and is never replaced by its children
        /// </summary>
        public bool OnlyDescription { get; set; }
    }
}
