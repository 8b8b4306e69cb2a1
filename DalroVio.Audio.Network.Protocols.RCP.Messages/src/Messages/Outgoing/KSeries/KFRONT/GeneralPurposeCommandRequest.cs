using DalroVio.Audio.Network.Protocols.RCP.Rules.Internal;
using System.IO;

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries.KFRONT;

/// <summary>
/// Performs a command on the KFRONT inner board.
/// </summary>
public abstract class GeneralPurposeCommandRequest : ForwardKFRONTCommandRequest
{
    private readonly byte m_SubcommandId;

    /// <summary>
    /// Gets the unique ID of the command to be sent.
    /// </summary>
    public byte SubcommandId => m_SubcommandId;

    /// <inheritdoc />
    public override string ReferenceId => base.ReferenceId + m_SubcommandId.ToString();

    /// <summary>
    /// Initializes a new instance of the <see cref="GeneralPurposeCommandRequest"/> class.
    /// </summary>
    /// <param name="destinationId">The string representation of the unique ID of the device to receive this message.</param>
    /// <param name="subcommandId">The 1 byte identifier of the command to be sent.</param>
    /// <param name="priority">The priority level of this request.</param>
    /// <param name="maxRetries">The number of retries if the request fails.</param>
    protected GeneralPurposeCommandRequest(string destinationId, byte subcommandId, int priority, int maxRetries)
        : base(destinationId, (byte)KFRONTComponentIDs.GeneralPurposeCommands, priority, maxRetries)
    {
        // Appended to ReferenceId, so different subcommands to the same board get distinct
        // reference IDs.
        m_SubcommandId = subcommandId;
    }

    /// <inheritdoc />
    protected override void EncodePayload(Stream stream)
    {
        base.EncodePayload(stream);
        // Raw byte after the KFRONT board and command IDs; subclasses append their arguments after
        // it.
        stream.WriteByte(m_SubcommandId);
    }

    /// <inheritdoc />
    protected override string GetPayloadString()
    {
        // No separator is added here; subclasses with arguments prefix each with '|'.
        return base.GetPayloadString() + (char)m_SubcommandId;
    }
}
