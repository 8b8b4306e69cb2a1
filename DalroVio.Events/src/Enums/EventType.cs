namespace DalroVio.Events.Enums
{
    /// <summary>
    /// What raised an event: the application itself or a device.
    /// </summary>
    public enum EventType
    {
        Unknown,
        Software,
        Device,
        Information,
        None
    }
}
