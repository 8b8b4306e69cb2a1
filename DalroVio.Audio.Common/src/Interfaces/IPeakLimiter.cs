namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Marks the voltage peak limiter block of a channel.
    /// </summary>
    public interface IPeakLimiter
    {
        /// <summary>
        /// Whether the limiter is on (Armonia.Workspace's power settings edit only enabled limiters).
        /// </summary>
        Components.Enable Enable { get; }

        /// <summary>
        /// The voltage threshold.
        /// </summary>
        Components.Threshold Threshold { get; }
    }
}
