namespace DalroVio.Audio.Features.Events
{
    /// <summary>
    /// Event identifiers.
    /// </summary>
    public static class EventIdentifiers
    {
        /// <summary>
        /// The application running event identifier.
        /// </summary>
        public const string ApplicationRunning = "{8ED0EB72-5235-44fa-8408-F7D0CF774605}";

        /// <summary>
        /// The link lost event identifier.
        /// </summary>
        public const string LinkLost = "{3C0442F2-4B4C-4da3-B2D9-60BF06FEDF85}";
    }
}
