namespace IPALProtocol.Commands
{
    /// <summary>
    /// Priority carried by a SetIpalMute command. Base is the normal user mute; High is used for
    /// the mute raised around a configuration push and Low for the restore that follows it.
    /// </summary>
    public enum MutePriority
    {
        Low,
        Base,
        High
    }
}
