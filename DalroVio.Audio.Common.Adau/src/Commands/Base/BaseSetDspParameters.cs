namespace DalroVio.Audio.Common.Adau.Commands.Base;

/// <summary>
/// Root of the DSP write commands. It keeps the definition table reference, which gives the DSP
/// address of each processing block and channel.
/// </summary>
public abstract class BaseSetDspParameters : BaseCommand
{
    private readonly IDictionary<DSPProcessingBlocks, IDictionary<ChannelIdentifier, DefinitionTableParameter>> m_DefinitionTable;
    public IDictionary<DSPProcessingBlocks, IDictionary<ChannelIdentifier, DefinitionTableParameter>> DefinitionTable => m_DefinitionTable;

    protected BaseSetDspParameters(
        uint moduleId,
        IDictionary<DSPProcessingBlocks, IDictionary<ChannelIdentifier, DefinitionTableParameter>> definitionTable) : base(moduleId)
    {
        m_DefinitionTable = definitionTable;
    }
}
