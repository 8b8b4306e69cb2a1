namespace DalroVio.Entities
{
    /// <summary>
    /// Whether a component that the device reports as different is silently pushed back to the
    /// device. The default value turns silent pushes off.
    /// </summary>
    public enum SilentRealignMode
    {
        None,
        ForceRemoteValue,
        ReadingOnly,

        // Modes 035's K models and its periodic-invocations plug-in name (values not given by the
        // sources; any mode other than None pushes silently, SynchronizableEntity tests only that).
        Automatic,
        StartupOnly,
        // The mode 147's Adau entity uses (value not given by the sources).
        OnDemand,
        // The mode 015's IPAL entity starts with (value not given by the sources).
        Full
    }

}
