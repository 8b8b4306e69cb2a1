using System.IO;
using DalroVio.Extensions;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Internal;
using DalroVio.Audio.Network.Protocols.RCP.Rules;

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.QDSeries;

/// <summary>
/// Used to control the state (on/off) of the temperature LEDs on QSeries amplifiers.
/// </summary>
public sealed class SetTemperatureLedRequest : RCRequestMessage
{
    private readonly bool m_SetOn;
    private readonly ModuleIdentifier m_Module;

    /// <summary>
    /// Gets the module to control.
    /// </summary>
    public ModuleIdentifier Module => m_Module;

    /// <summary>
    /// Gets a value indicating whether the temperature LEDs should be turned on.
    /// </summary>
    public bool SetOn => m_SetOn;

    /// <summary>
    /// Initializes a new instance of the <see cref="SetTemperatureLedRequest"/> class.
    /// </summary>
    /// <param name="destinationId">The string representation of the unique ID of the device to receive this message.</param>
    /// <param name="module">The 1 byte identifier of the module to control.</param>
    /// <param name="mute">If set to true, the temperature LEDs should be turned on.</param>
    public SetTemperatureLedRequest(string destinationId, ModuleIdentifier module, bool mute) : base(destinationId, (int)RCRequestCommands.SetFrontPanelTempLed, (int)RCEntryPriority.HIGH, 3)
    {
        m_Module = module;
        // The parameter is named mute but carries the LED on/off state; true is stored as SetOn.
        m_SetOn = mute;
    }

    /// <inheritdoc />
    protected override void EncodePayload(Stream stream)
    {
        // Module and state are each written as a single hex nibble, so the payload is two
        // characters; GetPayloadString mirrors this with width 1.
        stream.WriteAsHexASCIINibble((byte)m_Module);
        stream.WriteAsHexASCIINibble(m_SetOn);
    }

    /// <inheritdoc />
    protected override string GetPayloadString()
    {
        var payloadString = ((byte)m_Module).ToHexString(1);
        // Width 1 keeps the readable string aligned with the one-nibble encoding above.
        payloadString += m_SetOn.ToHexString(1);

        return payloadString;
    }
}
