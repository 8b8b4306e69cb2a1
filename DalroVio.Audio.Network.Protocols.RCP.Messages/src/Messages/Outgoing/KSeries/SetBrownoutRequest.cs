using System.IO;
using DalroVio.Extensions;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Internal;
using DalroVio.Audio.Network.Protocols.RCP.Rules;

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries;

/// <summary>
/// Used to control the state of brownout protection.
/// </summary>
public sealed class SetBrownoutRequest : RCRequestMessage
{
    private readonly bool m_Enable;

    /// <summary>
    /// Gets a value indicating whether brownout is enabled.
    /// </summary>
    public bool Enable => m_Enable;

    /// <summary>
    /// Initializes a new instance of the <see cref="SetBrownoutRequest"/> class.
    /// </summary>
    /// <param name="destinationId">The string representation of the unique ID of the device to receive this message.</param>
    /// <param name="enable">if set to true to enable brownout protection.</param>
    public SetBrownoutRequest(string destinationId, bool enable) : base(destinationId, (int)RCRequestCommands.SetBrownout, (int)RCEntryPriority.HIGH, 3)
    {
        m_Enable = enable;
    }

    /// <inheritdoc />
    protected override void EncodePayload(Stream stream)
    {
        // One hex nibble: the payload is a single character, '1' or '0'.
        stream.WriteAsHexASCIINibble(m_Enable);
    }

    /// <inheritdoc />
    protected override string GetPayloadString()
    {
        return m_Enable.ToHexString(1);
    }
}
