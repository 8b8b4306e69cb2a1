/*
 * Converts severities both ways between the local Severity and the web SDK's EventSeverity using a
 * fixed one-to-one pairing: Message with Low, Warning with High, Error with Alarm. A value outside
 * these throws ArgumentOutOfRangeException.
 */
using System;
using DalroVio.WebSDK.EventsManager.Enums;

namespace DalroVio.Events.Extensions
{
    public static class SeverityExtensions
    {
        public static EventSeverity ToEventSeverity(this Severity severity)
        {
            switch (severity)
            {
                case Severity.Message: return EventSeverity.Low;
                case Severity.Warning: return EventSeverity.High;
                case Severity.Error: return EventSeverity.Alarm;
                default: throw new ArgumentOutOfRangeException(nameof(severity), severity, null);
            }
        }

        /// <summary>
        /// This is the exact inverse of ToEventSeverity, so a value converted there and back comes
        /// out unchanged.
        /// </summary>
        public static Severity ToSeverity(this EventSeverity eventSeverity)
        {
            switch (eventSeverity)
            {
                case EventSeverity.Low: return Severity.Message;
                case EventSeverity.High: return Severity.Warning;
                case EventSeverity.Alarm: return Severity.Error;
                default: throw new ArgumentOutOfRangeException(nameof(eventSeverity), eventSeverity, null);
            }
        }
    }
}
