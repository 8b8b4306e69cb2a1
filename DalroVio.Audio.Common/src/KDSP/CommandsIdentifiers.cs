namespace DalroVio.Audio.Common.KDSP
{
    /// <summary>
    /// General commands for KDSP products.
    /// For parameters subset, refer to ParametersSubset enum.
    /// For PeakLimiter channel parameters, refer to PeakLimiterParameter enum.
    /// For PowerLimiter channel parameters, refer to PowerLimiterParameter enum.
    /// </summary>
    public static class CommandsIdentifiers
    {
        /// <summary>
        /// Gets whole parameters subset (0..1150 bytes).
        /// [Command][Subset id]
        /// -> [Command][Size][Parameter ID / Value pairs]
        /// </summary>
        public const byte GET_PARAMETERS = 0x43;

        /// <summary>
        /// Sets whole parameters subset (0..1150 bytes).
        /// [Command][Subset id][Parameter ID / Value pairs]
        /// -> [Command][Subset id][Size]
        /// </summary>
        public const byte SET_PARAMETERS = 0x6A;

        /// <summary>
        /// Gets whole parameters subset (0..1150 bytes).
        /// [Command][FCP high byte][FCP low byte][Subset id]
        /// -> [Command][FCP high byte][FCP low byte][Subset id][Size][Parameter ID / Value pairs]
        /// </summary>
        public const byte GET_PARAMETER = 0x47;

        /// <summary>
        /// Sets whole parameters subset (0..1150 bytes).
        /// [Command][FCP high byte][FCP low byte][Subset id][Parameter ID / Value pairs]
        /// -> [Command][FCP high byte][FCP low byte][Subset id][Size]
        /// </summary>
        public const byte SET_PARAMETER = 0x48;

        /// <summary>
        /// [Command][SourceAddress high byte][SourceAddress low byte][Index high byte][Index low byte][Length][data]
        /// -> [Command][SourceAddress high byte][SourceAddress low byte][Index high byte][Index low byte][Length][data]
        /// </summary>
        public const byte EXECUTE_DIRECT = 0x4D; // M
    }
}
