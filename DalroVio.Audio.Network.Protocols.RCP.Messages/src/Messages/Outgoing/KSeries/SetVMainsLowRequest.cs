using System.IO;
using DalroVio.Extensions;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Internal;
using DalroVio.Audio.Network.Protocols.RCP.Rules;

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries;

/// <summary>
/// Used to set the system mains voltages corresponding to "LOW".
/// </summary>
/// <remarks>
/// This will not change the current draws limit values, those should be changed with <see cref="SetParametersRequest"/>.
/// </remarks>
public sealed class SetVMainsLowRequest : RCRequestMessage
{
    private readonly ushort m_Value;

    /// <summary>
    /// Gets the voltage value.
    /// </summary>
    public ushort Value => m_Value;
    /// <summary>
    /// Initializes a new instance of the <see cref="SetVMainsLowRequest"/> class.
    /// </summary>
    /// <param name="destinationId">The string representation of the unique ID of the device to receive this message.</param>
    /// <param name="value">The new value.</param>
    public SetVMainsLowRequest(string destinationId, ushort value) : base(destinationId, (int)RCRequestCommands.SetVMainsLow, (int)RCEntryPriority.HIGH, 3)
    {
        m_Value = value;
    }

    /// <inheritdoc />
    protected override void EncodePayload(Stream stream)
    {
        stream.WriteAsHexASCII(m_Value);
    }

    /// <inheritdoc />
    protected override string GetPayloadString()
    {
        return m_Value.ToHexString();
    }
}
