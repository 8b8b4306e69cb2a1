namespace DalroVio.Audio.Common.KAESOP
{
    /// <summary>
    /// Commands for <see cref="DalroVio.Audio.Common.KAESOP"/> entities.
    /// </summary>
    public static class CommandsIdentifiers
    {
        /// <summary>
        /// The service command.
        /// </summary>
        public const byte SERVICE = 0x71;

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        public const byte GET_PARAMETERS = 0x59;

        /// <summary>
        /// Sets the parameters.
        /// </summary>
        public const byte SET_PARAMETERS = 0x79;

        /// <summary>
        /// The firmware update command.
        /// </summary>
        public const byte UPDATE_FIRMWARE_PARAMETER = 0x46;
    }
}
