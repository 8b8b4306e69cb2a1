namespace DalroVio.Audio.Features.Events
{
    /// <summary>
    /// Identifies the current test <see cref="TestState"/>.
    /// </summary>
    public enum TestState : byte
    {
        /// <summary>
        /// Test not currently running.
        /// </summary>
        Idle = 0,
        /// <summary>
        /// Test is running.
        /// </summary>
        Running = 1,
        /// <summary>
        /// Test has failed.
        /// </summary>
        Failed = 2,
        /// <summary>
        /// Test has succeeded.
        /// </summary>
        Succeeded = 3
    }
}
