using System.IO;
using DalroVio.Extensions;
using DalroVio.Audio.Network.Protocols.RCP.Rules;

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries;

/// <summary>
/// Used to forward a command to KSeries' inner boards.
/// </summary>
public abstract class ForwardCommandRequest : RCRequestMessage
{
    /// <summary>
    /// Single byte; ReferenceId appends its decimal form so requests to different inner boards of
    /// the same amplifier get distinct reference IDs.
    /// </summary>
    private readonly byte m_InnerComponentId;

    /// <summary>
    /// Gets the unique ID of the inner board to receive this command.
    /// </summary>
    public string InnerComponentId => m_InnerComponentId.ToString();

    /// <inheritdoc />
    public override string ReferenceId => base.ReferenceId + m_InnerComponentId;

    /// <summary>
    /// Initializes a new instance of the <see cref="ForwardCommandRequest"/> class.
    /// </summary>
    /// <param name="destinationId">The string representation of the unique ID of the board to receive this request.</param>
    /// <param name="innerDeviceId">The unique ID of the inner board inside the amplifier.</param>
    /// <param name="priority">The priority level of this request.</param>
    /// <param name="maxRetries">The number of retries if the request fails.</param>
    public ForwardCommandRequest(string destinationId, byte innerDeviceId, int priority, int maxRetries)
        : base(destinationId,(int)RCRequestCommands.ForwardCommandToInnerDevice, priority, maxRetries)
    {
        m_InnerComponentId = innerDeviceId;
    }

    /// <inheritdoc />
    protected override void EncodePayload(Stream stream)
    {
        // Written as two hex ASCII characters; every forwarded command starts with this inner
        // board ID, and subclasses append their bytes after it.
        stream.WriteAsHexASCII(m_InnerComponentId);
    }

    /// <inheritdoc />
    protected override string GetPayloadString()
    {
        // The trailing '|' separates the board ID from whatever a subclass appends in the readable
        // string only; it is not written to the stream.
        return m_InnerComponentId.ToHexString() + '|';
    }
}
