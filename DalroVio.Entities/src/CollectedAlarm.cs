using System;

namespace DalroVio.Entities
{
    /// <summary>
    /// An alarm read from a device's log.
    /// </summary>
    public class CollectedAlarm
    {
        public CollectedAlarm(DateTime time, AlarmSeverity severity, string description)
        {
            Time = time;
            Severity = severity;
            Description = description;
        }

        public DateTime Time { get; }

        public AlarmSeverity Severity { get; }

        public string Description { get; }
    }
}
