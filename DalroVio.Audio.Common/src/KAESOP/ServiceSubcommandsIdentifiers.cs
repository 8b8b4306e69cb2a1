namespace DalroVio.Audio.Common.KAESOP
{
    /// <summary>
    /// Service subcommands.
    /// </summary>
    public static class ServiceSubcommandsIdentifiers
    {
        /// <summary>
        /// Asks for the device status.
        /// </summary>
        public const byte GET_STATUS = 0x53;
    }
}
