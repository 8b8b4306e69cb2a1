/*
 * Block that lists its signal sources and resolves one from a source block index and a channel
 * index.
 */
using DalroVio.Entities;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideInputSources : IBlock
    {
        IReadOnlyList<ISignalSource> Sources { get; }

        ISignalSource GetSourceFromIndex(int sourceBlockIndex, int channelIndex);
    }
}
