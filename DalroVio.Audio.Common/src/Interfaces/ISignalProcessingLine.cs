using DalroVio.Entities;

namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Specify a signal processing object having one input and one output.
    /// </summary>
    public interface ISignalProcessingLine : ISignalProcessingBlock, ISignalInputGroup, ISignalOutputGroup
    {
        /// <summary>
        /// The single input of the line, alongside the Inputs collection inherited from
        /// ISignalInputGroup.
        /// </summary>
        ISignalInput Input { get; }
        /// <summary>
        /// The single output of the line, alongside the Outputs collection inherited from
        /// ISignalOutputGroup.
        /// </summary>
        ISignalOutput Output { get; }
        /// <summary>
        /// The line's index among the lines of all the unit's groups.
        /// </summary>
        int GlobalIndex { get; }
    }
}
