using System;
using System.IO;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Internal;
using DalroVio.Audio.Network.Protocols.RCP.Rules;

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries.KFRONT;

/// <summary>
/// Used to get the name of one KLDefault preset.
/// </summary>
public sealed class GetPresetNameSubcommandRequest : GeneralPurposeCommandRequest
{
    /// <summary>
    /// This value is used for the index parameter
    /// in order to refer to the current preset.
    /// </summary>
    public const byte CURRENT_PRESET = 0xFF;

    /// <summary>
    /// Gets the type of memory containing the preset.
    /// </summary>
    public MemoryTypeEnum MemoryType { get; private set; }

    /// <summary>
    /// Gets the index of the memory slot containing the preset.
    /// </summary>
    public byte Index { get; private set; }

    /// <inheritdoc/>
    public override TimeSpan Timeout => Index == CURRENT_PRESET ? TimeSpan.FromSeconds(2) : (MemoryType == MemoryTypeEnum.VOLATILE ? TimeSpan.FromSeconds(25) : TimeSpan.FromSeconds(35));

    /// <summary>
    /// Initializes a new instance of the <see cref="GetPresetNameSubcommandRequest" /> class.
    /// </summary>
    /// <param name="destinationId">The string representation of the unique ID of the device to receive this message.</param>
    /// <param name="storage">The type of memory containing the preset.</param>
    /// <param name="index">The index of the memory slot containing the preset.</param>
    public GetPresetNameSubcommandRequest(string destinationId, MemoryTypeEnum storage, byte index) :
        base(destinationId, (byte)KFRONTSubCommandIDs.GetPresetName, (int)RCRequestPriorities.HIGH, 3)
    {
        MemoryType = storage;
        // Index 0xFF (CURRENT_PRESET) addresses the live preset and gets a 2 second timeout
        // instead of the memory-based one.
        Index = index;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GetPresetNameSubcommandRequest" /> class.
    /// </summary>
    /// <param name="destinationId">The string representation of the unique ID of the device to receive this message.</param>
    public GetPresetNameSubcommandRequest(string destinationId) : this(destinationId, MemoryTypeEnum.VOLATILE, CURRENT_PRESET)
    { }

    /// <inheritdoc />
    protected override void EncodePayload(Stream stream)
    {
        base.EncodePayload(stream);
        // Memory type as a raw byte, then the index as two hex ASCII characters.
        stream.WriteByte((byte)MemoryType);
        stream.WriteAsHexASCII(Index);
    }

    /// <inheritdoc />
    protected override string GetPayloadString()
    {
        return base.GetPayloadString()
            + '|' + (char)MemoryType //Memory
            + '|' + Index.ToHexString(); //Preset index in memory
    }
}
