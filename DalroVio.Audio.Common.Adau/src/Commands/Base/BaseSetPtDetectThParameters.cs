namespace DalroVio.Audio.Common.Adau.Commands.Base;

/// <summary>
/// One pilot tone detection threshold (low/alarm or high/clipping) of one channel.
/// </summary>
public abstract class BaseSetPtDetectThParameters : BaseSetDspChannelParameters
{
    public override string CommandId => base.CommandId + $"_{Type}";
    public ThresholdType Type { get; private set; }
    public double Threshold { get; private set; }

    protected BaseSetPtDetectThParameters(
        uint moduleId,
        ChannelIdentifier channelIdentifier,
        ThresholdType type,
        double threshold,
        IDictionary<DSPProcessingBlocks, IDictionary<ChannelIdentifier, DefinitionTableParameter>> definitionTable) : base(moduleId, channelIdentifier, definitionTable)
    {
        Type = type;
        Threshold = threshold;
    }
}
