/*
 * Enumerates the channels that support the system list.
 */
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideSystemListChannels
    {
        IEnumerable<ISupportSystemListChannel> Channels { get; }
    }
}
