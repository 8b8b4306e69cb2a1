namespace DalroVio.Audio.Common.InstallSys.Statuses
{
    /// <summary>
    /// Identifies the kind of server that takes part in redundancy.
    /// </summary>
    public enum RedundancyServerType
    {
        ViewsHost,
        Wallmount,
        Amplifier,
        Verso
    }
}
