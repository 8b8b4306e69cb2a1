namespace DalroVio.Audio.Extensions.Events
{
    /// <summary>
    /// Defines stati per un test.
    /// </summary>
    public enum TestState : byte
    {
        /// <summary>
        /// Indica stato di inattività.
        /// </summary>
        Idle,
        /// <summary>
        /// Indica stato di esecuzione.
        /// </summary>
        Running,
        /// <summary>
        /// Indica stato di completamento con fallimento.
        /// </summary>
        Failed,
        /// <summary>
        /// Indica stato di completamento con successo.
        /// </summary>
        Succeeded
    }
}
