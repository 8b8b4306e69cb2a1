using System.IO;
using DalroVio.Audio.Network.Protocols.RCP.Rules.Internal;

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries;

/// <summary>
/// Performs a command on the KAESOP inner board.
/// </summary>
public abstract class ForwardKAESOPCommandRequest : ForwardCommandRequest
{
    /// <summary>
    /// Appended to ReferenceId after the inner board ID, so two commands to the same board differ
    /// by this value.
    /// </summary>
    private readonly byte m_CommandId;

    /// <summary>
    /// Gets the unique ID of the command to be sent.
    /// </summary>
    public string CommandId => m_CommandId.ToString();

    /// <inheritdoc />
    public override string ReferenceId => base.ReferenceId + m_CommandId.ToString();

    /// <summary>
    /// Initializes a new instance of the <see cref="ForwardKAESOPCommandRequest"/> class.
    /// </summary>
    /// <param name="destinationId">The string representation of the unique ID of the device to receive this message.</param>
    /// <param name="commandId">The 1 byte identifier of the command to be sent.</param>
    /// <param name="priority">The priority level of this request.</param>
    /// <param name="maxRetries">The number of retries if the request fails.</param>
    public ForwardKAESOPCommandRequest(string destinationId, byte commandId, int priority, int maxRetries)
        : base(destinationId, (byte)KAESOPComponentIDs.ForwardToKAESOP, priority, maxRetries)
    {
        m_CommandId = commandId;
    }

    /// <inheritdoc />
    protected override void EncodePayload(Stream stream)
    {
        base.EncodePayload(stream);
        // Written as a raw byte, not hex ASCII, right after the base's board ID; the readable
        // string mirrors this by casting to char.
        stream.WriteByte(m_CommandId);
    }

    /// <inheritdoc />
    protected override string GetPayloadString()
    {
        return base.GetPayloadString() + (char)m_CommandId + '|';
    }
}
