namespace DalroVio.Audio.Common.Adau.Commands.Base;

/// <summary>
/// Root of the pilot tone generator commands, which apply to the whole module.
/// </summary>
public abstract class BaseSetPtDetectTgParameters : BaseSetDspParameters
{
    protected BaseSetPtDetectTgParameters(
        uint moduleId,
        IDictionary<DSPProcessingBlocks, IDictionary<ChannelIdentifier, DefinitionTableParameter>> definitionTable) : base(moduleId, definitionTable)
    {
    }
}
