namespace DalroVio.Events.Enums
{
    /// <summary>
    /// Whether a log entry records an event raised or cleared.
    /// </summary>
    public enum EventState
    {
        Activated,
        Deactivated,
        Active,
        Normal
    }
}
