using System;

namespace DalroVio.Events.Enums
{
    /// <summary>
    /// Which event severities a recipient is told about; the flags combine.
    /// </summary>
    [Flags]
    public enum EventNotificationLevel
    {
        None = 0,
        Lows = 1,
        Highs = 2,
        Alarms = 4
    }
}
