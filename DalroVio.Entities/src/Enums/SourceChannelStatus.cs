namespace DalroVio.Entities.Enums
{
    /// <summary>
    /// Zero is Unknown, so a status that was never set reads as Unknown rather than Online or
    /// Offline.
    /// </summary>
    public enum SourceChannelStatus
    {
        Unknown = 0,
        Online = 1,
        Offline = 2,
        // States DalroVio.Audio.Models.SourceEntity's source channels and their status manager name (values not given by the sources).
        Undefined,
        Update,
        Stabilized,
        DeviceOffline
    }
}
