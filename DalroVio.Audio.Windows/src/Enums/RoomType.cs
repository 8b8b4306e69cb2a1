namespace DalroVio.Audio.Windows.Enums
{
    /// <summary>
    /// Describe the kind of entities a room holds.
    /// </summary>
    public enum RoomType
    {
        /// <summary>
        /// Amplifiers.
        /// </summary>
        Amp,
        /// <summary>
        /// Speaker side of the workspace.
        /// </summary>
        Speaker,
        /// <summary>
        /// Microphone (input) side of the workspace.
        /// </summary>
        Mic,
    }
}
