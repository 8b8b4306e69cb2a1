using DalroVio.Audio.Common.Interfaces;

namespace DalroVio.Audio.Models.Flexa.Interfaces
{
    /// <summary>
    /// A model that resolves the source of a source-selector slot itself, in place of the input
    /// source's lookup by source group and channel.
    /// </summary>
    public interface IOverrideDefaultSourceSelection
    {
        ISignalSource GetSourceFromIndex(InputSource inputSource, int sourceBlockIndex, int channelIndex);
    }
}
