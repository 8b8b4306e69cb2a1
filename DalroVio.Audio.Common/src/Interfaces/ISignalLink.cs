using DalroVio.Audio.Common.Components;

namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Specifies a communication path between one single channel output and one single input.
    /// </summary>
    public interface ISignalLink
    {
        /// <summary>
        /// Gets the input involved in the link.
        /// </summary>
        ISignalInput Input { get; set; }
        /// <summary>
        /// Gets the output involved in the link.
        /// </summary>
        ISignalOutput Output { get; set; }
        /// <summary>
        /// Gets the output "crosspoint" value.
        /// </summary>
        Gain Weight { get; }
        /// <summary>
        /// Gets the output mute state.
        /// </summary>
        Mute MuteState { get; }
        /// <summary>
        /// Gets a description of link.
        /// </summary>
        string Description { get; }
    }
}
