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

        // Modes DalroVio.Audio.Models's K models and its periodic-invocations plug-in name (values not given by the
        // sources; any mode other than None pushes silently, SynchronizableEntity tests only that).
        Automatic,
        StartupOnly,
        // The mode DalroVio.Audio.Models.Adau's Adau entity uses (value not given by the sources).
        OnDemand,
        // The mode DalroVio.Audio.Models.Ipal's IPAL entity starts with (value not given by the sources).
        Full
    }

}
