using System;
using System.IO;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Audio.Network.Protocols.RCP.Rules;

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries.KFRONT;

/// <summary>
/// Used to copy one KLDefault preset from another memory slot into the interface's current, unnamed, live preset.
/// </summary>
/// <remarks>
/// <para>The device is considered busy while the command is being executed and most of the commands from PC are ignored.
/// In order to reduce stress on the embedded system, it's recommended that polling is avoided while the preset has not been loaded.</para>
/// </remarks>
public sealed class LoadPresetSubcommandRequest : GeneralPurposeCommandRequest
{
    /// <summary>
    /// Gets the type of memory of the preset to be loaded.
    /// </summary>
    public MemoryTypeEnum MemoryType { get; private set; }

    /// <summary>
    /// Gets the index of the memory slot containing the preset to be loaded.
    /// </summary>
    public byte Index { get; private set; }

    /// <inheritdoc />
    public override TimeSpan Timeout => MemoryType == MemoryTypeEnum.VOLATILE ? TimeSpan.FromSeconds(40) : TimeSpan.FromMinutes(2);

    /// <summary>
    /// Initializes a new instance of the <see cref="LoadPresetSubcommandRequest" /> class.
    /// </summary>
    /// <param name="destinationId">The string representation of the unique ID of the device to receive this message.</param>
    /// <param name="storage">The type of memory of the preset to be loaded.</param>
    /// <param name="index">The index of the memory slot containing the preset to be loaded.</param>
    public LoadPresetSubcommandRequest(string destinationId, MemoryTypeEnum storage, byte index) :
        base(destinationId, (byte)KFRONTSubCommandIDs.LoadPreset, (int)Rules.RCRequestPriorities.HIGH, 3)
    {
        // A volatile slot times out after 40 seconds, any other memory type after 2 minutes.
        MemoryType = storage;
        Index = index;
    }

    /// <inheritdoc />
    protected override void EncodePayload(Stream stream)
    {
        base.EncodePayload(stream);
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
