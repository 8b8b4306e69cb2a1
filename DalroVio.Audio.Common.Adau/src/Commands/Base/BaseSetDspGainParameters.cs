namespace DalroVio.Audio.Common.Adau.Commands.Base;

/// <summary>
/// Gain of one channel, in dB.
/// </summary>
public abstract class BaseSetDspGainParameters : BaseSetDspChannelParameters
{
    public double Gain { get; private set; }

    protected BaseSetDspGainParameters(
        uint moduleId,
        ChannelIdentifier channelIdentifier,
        double gain,
        IDictionary<DSPProcessingBlocks, IDictionary<ChannelIdentifier, DefinitionTableParameter>> definitionTable) : base(moduleId, channelIdentifier, definitionTable)
    {
        Gain = gain;
    }
}
