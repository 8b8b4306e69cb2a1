using DalroVio.Entities;

namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Block of a signal processing chain.
    /// </summary>
    public interface ISignalProcessingBlock : IBlock
    {
    }
}
