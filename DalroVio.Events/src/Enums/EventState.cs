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
        Normal,

        // The name DalroVio.Audio.Extensions.Events's events extension gives to the ApplicationRunning event cleared (the application exits).
        Exited = Deactivated
    }
}
