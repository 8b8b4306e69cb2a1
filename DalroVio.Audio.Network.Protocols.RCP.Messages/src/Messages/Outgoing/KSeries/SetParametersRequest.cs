using System.Collections.ObjectModel;
using System.IO;
using DalroVio.Extensions;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Internal;
using DalroVio.Audio.Network.Protocols.RCP.Rules;

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries;

/// <summary>
/// Used to update a number of parameters on an amplifier.
/// </summary>
public sealed class SetParametersRequest : RCRequestMessage
{
    /// <summary>
    /// 720 tenths of a second is 72 seconds, the upper bound on idle time.
    /// </summary>
    private const ushort MAXIMU_SPAN = 720;

    private readonly byte m_LimiterAndGates;
    private readonly byte m_MaxMainsCurrent;

    private readonly ushort m_IdleTime;

    private readonly byte[] m_InputGains;
    private readonly byte[] m_MaxOutputVoltages;

    /// <summary>
    /// Gets a collection containing the input gains for each channel composing the output.
    /// </summary>
    public ReadOnlyCollection<byte> InputGains => m_InputGains.AsReadOnly();

    /// <summary>
    /// Gets a collection containing the max output voltages for each channel composing the output.
    /// </summary>
    public ReadOnlyCollection<byte> MaxOutputVoltages => m_MaxOutputVoltages.AsReadOnly();

    /// <summary>
    /// Gets the maximum current draw to be enforced.
    /// </summary>
    public byte MaxMainsCurrent => m_MaxMainsCurrent;

    /// <summary>
    /// Gets a value indicating whether signal limiting is enabled for the signal in channel 1.
    /// </summary>
    public bool LimiterCH1 => Utilities.ConvertToBoolean(m_LimiterAndGates, 1);

    /// <summary>
    /// Gets a value indicating whether signal limiting is enabled for the signal in channel 2.
    /// </summary>
    public bool LimiterCH2 => Utilities.ConvertToBoolean(m_LimiterAndGates, 2);

    /// <summary>
    /// Gets a value indicating whether the assessment of smart standby for channel 1 should be performed considering gate status.
    /// </summary>
    public bool GateCH1 => Utilities.ConvertToBoolean(m_LimiterAndGates, 4);

    /// <summary>
    /// Gets a value indicating whether the assessment of smart standby for channel 2 should be performed considering gate status.
    /// </summary>
    public bool GateCH2 => Utilities.ConvertToBoolean(m_LimiterAndGates, 8);

    /// <summary>
    /// Gets the idle time, expressed in tenths of seconds.
    /// </summary>
    public ushort IdleTime => m_IdleTime;

    /// <summary>
    /// Initializes a new instance of the <see cref="SetParametersRequest"/> class.
    /// </summary>
    /// <param name="destinationId">The string representation of the unique ID of the device to receive this message.</param>
    /// <param name="inputGainCh1">The input gain of the signal in channel 1.</param>
    /// <param name="inputGainCh2">The input gain of the signal in channel 2.</param>
    /// <param name="maxOutVoltageCh1">The max output voltage of the signal in channel 1.</param>
    /// <param name="maxOutVoltageCh2">The max output voltage of the signal in channel 2.</param>
    /// <param name="mainsCurrent">The max amps to be drawn from the mains.</param>
    /// <param name="enableLimiterCh1">If true, the limiter will be enabled for channel 1.</param>
    /// <param name="enableLimiterCh2">If true, the limiter will be enabled for channel 2.</param>
    /// <param name="enableGateCh1">If true, the smart standby algorithm will consider signal gating for channel 1.</param>
    /// <param name="enableGateCh2">If true, the smart standby algorithm will consider signal gating for channel 2.</param>
    /// <param name="idleTime">The time, expressed in tenths of seconds, before this device enters
    /// standby when smart standby is enabled. The actual span will be hard limited at 720 deciseconds, or 72 seconds.</param>
    public SetParametersRequest(string destinationId, byte inputGainCh1, byte inputGainCh2, byte maxOutVoltageCh1, byte maxOutVoltageCh2, byte mainsCurrent, bool enableLimiterCh1, bool enableLimiterCh2, bool enableGateCh1, bool enableGateCh2, ushort idleTime) :
            base(destinationId, (int)RCRequestCommands.SetParameters, (int)RCEntryPriority.HIGH, 3)
    {
        m_InputGains = [inputGainCh1, inputGainCh2];
        m_MaxOutputVoltages = [maxOutVoltageCh1, maxOutVoltageCh2];
        m_MaxMainsCurrent = mainsCurrent;

        // Bit layout: 1 and 2 are the channel limiters, 4 and 8 the channel gates; e.g. limiter 1
        // plus gate 2 gives 0x09.
        m_LimiterAndGates = (byte)(enableLimiterCh1 ? 1 : 0);
        m_LimiterAndGates |= (byte)(enableLimiterCh2 ? 2 : 0);

        m_LimiterAndGates |= (byte)(enableGateCh1 ? 4 : 0);
        m_LimiterAndGates |= (byte)(enableGateCh2 ? 8 : 0);

        //Hard limit idle time to the equivalent of 72 seconds
        m_IdleTime = idleTime > MAXIMU_SPAN ? MAXIMU_SPAN : idleTime;
    }

    /// <inheritdoc />
    protected override void EncodePayload(Stream stream)
    {
        // Field order on the wire: gain CH1, gain CH2, voltage CH1, voltage CH2, mains current,
        // flags, then idle time as a ushort.
        foreach (byte input in m_InputGains) stream.WriteAsHexASCII(input);
        foreach (byte voltage in m_MaxOutputVoltages) stream.WriteAsHexASCII(voltage);

        stream.WriteAsHexASCII(m_MaxMainsCurrent);

        stream.WriteAsHexASCII(m_LimiterAndGates);
        stream.WriteAsHexASCII(m_IdleTime);
    }

    /// <inheritdoc />
    protected override string GetPayloadString()
    {
        var hexString = "";
        foreach (byte input in m_InputGains) hexString += input.ToHexString();
        foreach (byte voltage in m_MaxOutputVoltages) hexString += voltage.ToHexString();

        hexString += m_MaxMainsCurrent.ToHexString();

        hexString += m_LimiterAndGates.ToHexString();
        hexString += m_IdleTime.ToHexString();

        return hexString;
    }
}
