namespace DalroVio.WebSDK.EventsManager.Enums;

/// <summary>
/// Severity of a notified event, as the events service groups them for its recipients.
/// </summary>
public enum EventSeverity
{
    Low,
    High,
    Alarm
}
