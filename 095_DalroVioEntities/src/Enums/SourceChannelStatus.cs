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
        Offline = 2
    }
}
