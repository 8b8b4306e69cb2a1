namespace DalroVio.WebSDK.EventsManager.Enums;

/// <summary>
/// Origin of a notified event: the program itself or a device.
/// </summary>
public enum EventType
{
    Unknown,
    Software,
    Device
}
