using System;
using System.IO;
using DalroVio.Entities;
using DalroVio.Audio.Network.Protocols.RCP.Rules;

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries.KFRONT;

/// <summary>
/// Used to get the names of all the KLDefault presets currently stored in a memory slot.
/// </summary>
public sealed class GetPresetsListSubcommandRequest : GeneralPurposeCommandRequest
{
    /// <summary>
    /// Gets the type of memory to poll for presets.
    /// </summary>
    public MemoryTypeEnum MemoryType { get; private set; }

    /// <inheritdoc />
    public override TimeSpan Timeout => MemoryType == MemoryTypeEnum.VOLATILE ? TimeSpan.FromSeconds(25) : TimeSpan.FromSeconds(35);

    /// <summary>
    /// Initializes a new instance of the <see cref="GetPresetsListSubcommandRequest" /> class.
    /// </summary>
    /// <param name="destinationId">The string representation of the unique ID of the device to receive this message.</param>
    /// <param name="storage">The type of memory to poll for presets.</param>
    public GetPresetsListSubcommandRequest(string destinationId, MemoryTypeEnum storage) :
        base(destinationId, (byte)KFRONTSubCommandIDs.GetPresetsInStorage, (int)Rules.RCRequestPriorities.HIGH, 3)
    {
        MemoryType = storage;
    }

    /// <inheritdoc />
    protected override void EncodePayload(Stream stream)
    {
        base.EncodePayload(stream);
        // Only the memory type follows the subcommand; there is no index because the whole memory
        // is listed.
        stream.WriteByte((byte)MemoryType);
    }

    /// <inheritdoc />
    protected override string GetPayloadString()
    {
        return base.GetPayloadString()
            + '|' + (char)MemoryType; //Memory
    }
}
