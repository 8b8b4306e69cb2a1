namespace DalroVio.Audio.Common.KFRONT
{
    /// <summary>
    /// Commands for <see cref="DalroVio.Audio.Common.KFRONT"/> entities.
    /// </summary>
    public static class CommandsIdentifiers
    {
        #region Public Fields

        /// <summary>
        /// The <see cref="DalroVio.Audio.Common.KFRONT"/> entity's general purpose get/set command.
        /// </summary>
        public const byte GENERAL_PURPOSE = 0x61;

        /// <summary>
        /// The <see cref="DalroVio.Audio.Common.KFRONT"/> entity's change blink state command.
        /// </summary>
        public const byte IDENTIFY_DEVICE = 0x62;

        #endregion Public Fields
    }
}
