using System;
using System.IO;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Internal;
using DalroVio.Audio.Network.Protocols.RCP.Rules;

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries.KFRONT;

/// <summary>
/// Used to save the name and current but unnamed live configuration of the KLDefault preset to one of the memory slots.
/// The request is considered successful if the specified preset has been correctly saved.
/// </summary>
/// <remarks>
/// The device will be busy while executing this commands and most of the commands from PC will be ignored.
/// In order to reduce stress on the embedded system, it's recommended not to poll while the preset is being saved.
/// </remarks>
public sealed class SavePresetSubcommandRequest : GeneralPurposeCommandRequest
{
    private readonly byte m_Index;
    private readonly string m_PresetName;
    private readonly MemoryTypeEnum m_MemoryType;

    /// <summary>
    /// Gets the type of memory for this preset.
    /// </summary>
    public MemoryTypeEnum MemoryType => m_MemoryType;

    /// <summary>
    /// Gets the memory slot index for this preset.
    /// </summary>
    public byte Index => m_Index;

    /// <summary>
    /// Gets the name that should be given to the preset.
    /// </summary>
    public string PresetName => m_PresetName;

    /// <inheritdoc/>
    public override TimeSpan Timeout => m_MemoryType == MemoryTypeEnum.VOLATILE ? TimeSpan.FromSeconds(40) : TimeSpan.FromMinutes(2);

    /// <summary>
    /// Initializes a new instance of the <see cref="SavePresetSubcommandRequest" /> class.
    /// </summary>
    /// <param name="destinationId">The string representation of the unique ID of the device to receive this message.</param>
    /// <param name="storage">The type of memory for this preset.</param>
    /// <param name="index">The memory slot index for this preset.</param>
    /// <param name="presetName">The name that should be given to the preset.</param>
    public SavePresetSubcommandRequest(string destinationId, MemoryTypeEnum storage, byte index, string presetName) :
        base(destinationId, (byte)KFRONTSubCommandIDs.SavePresetFromGlobal, (int)RCRequestPriorities.HIGH, 3)
    {
        m_MemoryType = storage;
        m_Index = index;

        //Transform presetName parameter into a 40 char ASCII padded/truncated string.
        if (presetName.Length > KFRONTConstants.KFRONT_MAX_PRESET_NAME_LENGTH)
        {
            // Names longer than the maximum are cut, shorter ones right-padded with spaces, so the
            // encoded name always has exactly KFRONT_MAX_PRESET_NAME_LENGTH characters. A null
            // name throws here.
            m_PresetName = presetName[..KFRONTConstants.KFRONT_MAX_PRESET_NAME_LENGTH];
        }
        else if (presetName.Length < KFRONTConstants.KFRONT_MAX_PRESET_NAME_LENGTH)
        {
            m_PresetName = presetName.PadRight(KFRONTConstants.KFRONT_MAX_PRESET_NAME_LENGTH, ' ');
        }
        else
        {
            m_PresetName = presetName;
        }
    }

    /// <inheritdoc />
    protected override void EncodePayload(Stream stream)
    {
        base.EncodePayload(stream);
        stream.WriteByte((byte)m_MemoryType);
        stream.WriteAsHexASCII(m_Index);
        // The name is written last as fixed-length ASCII; its fixed width lets the receiver find
        // the end without a length prefix.
        stream.WriteAsASCII(m_PresetName);
    }

    /// <inheritdoc />
    protected override string GetPayloadString()
    {
        return base.GetPayloadString()
            + '|' + (char)m_MemoryType //Memory
            + '|' + m_Index.ToHexString() //Preset index in memory
            + '|' + m_PresetName; //PresetName
    }
}
