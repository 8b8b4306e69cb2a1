using System;
using System.IO;
using DalroVio.Extensions;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Internal;
using DalroVio.Audio.Network.Protocols.RCP.Rules;

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries;
#pragma warning disable S1133 // Remove deprecated code

/// <summary>
/// Used to change an amplifier's serial number.
/// </summary>
[Obsolete("The usage of this message is deprecated"
            + "and is no longer supported by current firmware versions.")]
public sealed class SetDeviceSerialRequest : RCRequestMessage
{
    private readonly string m_Serial;

    /// <summary>
    /// Gets the amplifier's new serial number.
    /// </summary>
    public string Serial => m_Serial;

    /// <summary>
    /// Initializes a new instance of the <see cref="SetDeviceSerialRequest"/> class.
    /// </summary>
    /// <param name="destinationId">The string representation of the unique ID of the device to receive this message.</param>
    /// <param name="serial">The new serial number that should be given to the device.</param>
    public SetDeviceSerialRequest(string destinationId, string serial) : base(destinationId, (int)RCRequestCommands.SetDeviceSerialNumber, (int)RCEntryPriority.HIGH, 3)
    {
        m_Serial = serial;
    }

    /// <inheritdoc />
    protected override void EncodePayload(Stream stream)
    {
        // Written as plain ASCII with no length prefix or padding, so the serial's length sets the
        // payload length.
        stream.WriteAsASCII(m_Serial);
    }

    ///<inheritdoc/>
    protected override string GetPayloadString() => m_Serial; /* serial needs no transform */
}
#pragma warning restore S1133 // Remove deprecated code
