using System.IO;
using DalroVio.Extensions;
using DalroVio.Audio.Network.Protocols.RCP.Rules;

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries.KFRONT;

/// <summary>
/// Forwards to a KFRONT an identification request for it.
/// </summary>
public class IdentifyDeviceRequest : ForwardKFRONTCommandRequest
{
    private readonly bool m_Stop;

    /// <summary>
    /// Gets a value indicating whether the blinking sequence is stopped after receiving the message.
    /// </summary>
    public bool StopBlink => m_Stop;

    /// <summary>
    /// Initializes a new instance of the <see cref="IdentifyDeviceRequest"/> class.
    /// </summary> 
    /// <param name="destinationId">The string representation of the unique ID of the device to receive this message.</param>
    /// <param name="stop">if set to <see langword="true" />, the blinking sequence is stopped after receiving the message.</param>
    public IdentifyDeviceRequest(string destinationId, bool stop) :
        base(destinationId, (byte)Rules.KFRONTSubCommandIDs.BlinkElectronicStartSequence, (int)RCRequestPriorities.HIGH, 3)
    {
        // Stored as given; the wire byte is its inverse, so stop=true sends 0 and false sends 1.
        m_Stop = stop;
    }

    /// <inheritdoc />
    protected override void EncodePayload(Stream stream)
    {
        base.EncodePayload(stream);
        stream.WriteByte((!m_Stop).ToByte());
    }

    /// <inheritdoc />
    protected override string GetPayloadString()
    {
        // The inverted flag is appended as a number, e.g. "0" for stop, with no '|' separator.
        return base.GetPayloadString()
            + (!m_Stop).ToByte();
    }
}
