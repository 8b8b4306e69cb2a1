namespace DalroVio.Audio.Common.KAESOP
{
    /// <summary>
    /// Firmware update subcommands.
    /// </summary>
    public static class FirmwareSubCommandsIdentifiers
    {
        /// <summary>
        /// Copies a firmware block.
        /// </summary>
        public const byte COPY_FW_BLOCK = 0x30;

        /// <summary>
        /// Writes the firmware.
        /// </summary>
        public const byte WRITE_FW = 0x31;
    }
}
