using System;
using System.IO;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Audio.Network.Protocols.RCP.Rules;

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries.KFRONT;

/// <summary>
/// Used to delete one KLDefault preset.
/// The request is considered successful if the targeted memory slot has been correctly erased.
/// </summary>
/// <remarks>The device will be busy while executing this operation, and most of the commands from PC will be ignored.
/// In order to reduce stress on the embedded system, it's recommended not to poll while the preset is being deleted.</remarks>
public sealed class DeletePresetSubcommandRequest : GeneralPurposeCommandRequest
{
    /// <summary>
    /// Gets the type of memory containing the preset to be deleted.
    /// </summary>
    public MemoryTypeEnum MemoryType { get; private set; }

    /// <summary>
    /// Gets the index of the memory slot containing the preset to be deleted.
    /// </summary>
    public byte Index { get; private set; }

    /// <inheritdoc />
    public override TimeSpan Timeout => MemoryType == MemoryTypeEnum.VOLATILE ? TimeSpan.FromSeconds(10) : TimeSpan.FromSeconds(20);

    /// <summary>
    /// Initializes a new instance of the <see cref="DeletePresetSubcommandRequest" /> class.
    /// </summary>
    /// <param name="destinationId">The string representation of the unique ID of the device to receive this message.</param>
    /// <param name="storage">The type of memory containing the preset to be deleted.</param>
    /// <param name="index">The index of the memory slot containing the preset to be deleted.</param>
    public DeletePresetSubcommandRequest(string destinationId, MemoryTypeEnum storage, byte index) :
        base(destinationId, (byte)KFRONTSubCommandIDs.DeletePreset, (int)Rules.RCRequestPriorities.HIGH, 3)
    {
        MemoryType = storage;
        Index = index;
    }

    /// <inheritdoc />
    protected override void EncodePayload(Stream stream)
    {
        base.EncodePayload(stream);
        // Memory type goes out as a raw byte and the index as hex ASCII; the readable string uses
        // a char and hex to match.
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
