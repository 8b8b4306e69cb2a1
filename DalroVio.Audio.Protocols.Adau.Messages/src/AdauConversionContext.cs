/*
 * Keeps per-module definition tables alongside the remote entity passed to the base conversion
 * context. Tables are added through AttachDefinitionTable and read back through DefinitionTables.
 */
#region
using System.Collections.Generic;
using DalroVio.Adau;
using DalroVio.Audio.Common.Adau;
using DalroVio.Collections.ObjectModel;
using DalroVio.Extensions;
using DalroVio.Network;
#endregion

namespace DalroVio.Audio.Protocols.Adau
{
  public class AdauConversionContext : ConversionContext
  {
    /// <summary>
    /// Keyed by module id. Each inner level maps a processing block, then a channel, to its
    /// parameter.
    /// </summary>
    private readonly Dictionary<uint, IDictionary<DSPProcessingBlocks, IDictionary<ChannelIdentifier, DefinitionTableParameter>>> m_DefinitionTables;

    public ReadOnlyDictionary<uint, IDictionary<DSPProcessingBlocks, IDictionary<ChannelIdentifier, DefinitionTableParameter>>> DefinitionTables => m_DefinitionTables.AsReadOnly();

    public AdauConversionContext(RemoteEntity remoteEntity) : base(remoteEntity)
    {
      m_DefinitionTables = new Dictionary<uint, IDictionary<DSPProcessingBlocks, IDictionary<ChannelIdentifier, DefinitionTableParameter>>>();
    }

    public void AttachDefinitionTable(uint moduleId, IDictionary<DSPProcessingBlocks, IDictionary<ChannelIdentifier, DefinitionTableParameter>> defTable)
    {
      // Assigning through the indexer replaces any table already held for this module id rather
      // than throwing, as Add would.
      m_DefinitionTables[moduleId] = defTable.AsReadOnly();
    }
  }
}
