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
        Verso,

        /// <summary>
        /// The name DalroVio.Audio.Models.PhysicalControls's touch panel (the wall-mount controller) uses for Wallmount.
        /// </summary>
        DigitalVolumeViewController = Wallmount,

        /// <summary>
        /// The name DalroVio.Audio.Models.PhysicalControls's Verso entity uses for Verso.
        /// </summary>
        VersoComputer = Verso
    }
}
