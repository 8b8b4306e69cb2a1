using System.IO;
using DalroVio.Audio.Common;
using DalroVio.Extensions;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Internal;
using DalroVio.Audio.Network.Protocols.RCP.Rules;

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries;

/// <summary>
/// Used to control the routing and optionally the state of DSP for input signals coming to an amplifier.
/// </summary>
public sealed class SetInputRoutingRequest : RCRequestMessage
{
    private readonly bool m_EnableDSP;
    private readonly InputRouting m_Routing;

    /// <summary>
    /// Gets the routing setting.
    /// </summary>
    public InputRouting Routing => m_Routing;

    /// <summary>
    /// Gets a value indicating whether DSP functionality should be enabled.
    /// </summary>
    public bool EnableDSP => m_EnableDSP;

    /// <summary>
    /// Initializes a new instance of the <see cref="SetInputRoutingRequest"/> class.
    /// </summary>
    /// <param name="destinationId">The string representation of the unique ID of the device to receive this message.</param>
    /// <param name="routing">The routing option.</param>
    /// <param name="enableDSP">if set to <see langword="true"/> enables DSP.</param>
    public SetInputRoutingRequest(string destinationId, InputRouting routing, bool enableDSP) : base(destinationId, (int)RCRequestCommands.SetInputRouting, (int)RCEntryPriority.HIGH, 3)
    {
        m_Routing = routing;
        m_EnableDSP = enableDSP;
    }

    /// <inheritdoc />
    protected override void EncodePayload(Stream stream)
    {
        // The DSP flag is ORed into the routing byte, so it shares bit 0 with the routing value;
        // routing values with bit 0 set cannot be told apart from DSP enabled.
        byte payload = (byte)m_Routing;
        payload |= m_EnableDSP.ToByte();

        stream.WriteAsHexASCII(payload);
    }

    /// <inheritdoc />
    protected override string GetPayloadString()
    {
        return ((byte)((byte)m_Routing | m_EnableDSP.ToByte())).ToHexString();
    }
}
