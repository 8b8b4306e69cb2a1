/*
 * Maps the events library's own EventType onto the web SDK's EventType by matching names; any
 * value other than Unknown, Software or Device throws ArgumentOutOfRangeException.
 */
using System;
using DalroVio.WebSDK.EventsManager.Enums;

namespace DalroVio.Events.Extensions
{
    public static class EventTypeExtensions
    {
        public static EventType ToWebEventType(this Enums.EventType type)
        {
            switch (type)
            {
                case Enums.EventType.Unknown: return EventType.Unknown;
                case Enums.EventType.Software: return EventType.Software;
                case Enums.EventType.Device: return EventType.Device;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }
    }
}
