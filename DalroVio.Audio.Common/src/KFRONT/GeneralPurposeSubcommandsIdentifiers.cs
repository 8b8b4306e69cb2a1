namespace DalroVio.Audio.Common.KFRONT
{
    /// <summary>
    /// GeneralPurpose subcommands.
    /// </summary>
    public static class GeneralPurposeSubcommandsIdentifiers
    {
        /// <summary>
        /// Set the current locking mode. The lock status will not change.
        /// </summary>
        public const byte SET_LOCKING = 0x6D;

        /// <summary>
        /// Asks for the current locking mode.
        /// </summary>
        public const byte GET_LOCKING = 0x6C;

        /// <summary>
        /// Set the nickname or user preferred label.
        /// </summary>
        public const byte SET_NICKNAME = 0x61;

        /// <summary>
        /// Asks for nickname or user preferred label.
        /// </summary>
        public const byte GET_NICKNAME = 0x62;

        /// <summary>
        /// Changes the password of the preset. If there is no preset selected the command identifies the preset in the current slot.
        /// </summary>
        public const byte CHANGE_PRESET_PASSWORD = 0x63;

        /// <summary>
        /// Sets the preset modification state.
        /// </summary>
        public const byte SET_PRESET_STATUS = 0x6F;

        /// <summary>
        /// Gets the preset modification state.
        /// </summary>
        public const byte GET_PRESET_STATUS = 0x65;

        /// <summary>
        /// Delete the preset in the given slot.
        /// </summary>
        public const byte DELETE_PRESET = 0x64;

        /// <summary>
        /// Load the current preset.
        /// </summary>
        public const byte LOAD_PRESET = 0x72;

        /// <summary>
        /// Store the preset in the selected slot
        /// </summary>
        public const byte SAVE_PRESET = 0x77;

        /// <summary>
        /// Set the name of the preset, used for file exportation.
        /// </summary>
        public const byte SET_PRESET_NAME = 0x73;

        /// <summary>
        /// Ask for the name of the preset, used for file exportation.
        /// </summary>
        public const byte GET_PRESET_NAME = 0x67;

        /// <summary>
        /// The solicitation of update slot for presets.
        ///  Value is: q.
        /// </summary>
        public const byte GET_PRESETS_LIST = 0x71;

    }
}
