using System;
using System.IO;
using DalroVio.Extensions;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Internal;
using DalroVio.Audio.Network.Protocols.RCP.Rules;

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries;

/// <summary>
/// Used to request a cycle of frequency response samples from an amplifier.
/// </summary>
public sealed class GetWaveSamplesRequest : RCRequestMessage
{
    private readonly ushort m_Frequency;
    private readonly WaveSamplesInput m_Input;
    private readonly WaveSamplesOutput m_Output;
    private readonly WaveSamplesComputation m_Computation;

    /// <summary>
    /// Gets the excitation frequency to use while sampling.
    /// </summary>
    public ushort Frequency => m_Frequency;

    /// <summary>
    /// Gets the location of the input at which the frequency response is to be sampled.
    /// </summary>
    public WaveSamplesInput Input => m_Input;

    /// <summary>
    /// Gets the location of the output from which the frequency response is to be sampled.
    /// </summary>
    public WaveSamplesOutput Output => m_Output;

    /// <summary>
    /// Gets the type of metric to use when sampling.
    /// </summary>
    public WaveSamplesComputation Computation => m_Computation;

    /// <inheritdoc />
    public override TimeSpan Timeout => TimeSpan.FromSeconds(10);

    /// <summary>
    /// Initializes a new instance of the <see cref="GetWaveSamplesRequest"/> class.
    /// </summary>
    /// <param name="destinationId">The string representation of the unique ID of the device to receive this message.</param>
    /// <param name="frequency">The excitation frequency to use while sampling.</param>
    /// <param name="input">The location of the input at which the frequency response is to be sampled.</param>
    /// <param name="output">The location of the output from which the frequency response is to be sampled.</param>
    /// <param name="computation">The type of metric to use when sampling.</param>
    public GetWaveSamplesRequest(string destinationId, ushort frequency, WaveSamplesInput input, WaveSamplesOutput output, WaveSamplesComputation computation) :
        base(destinationId, (int)RCRequestCommands.ReturnWaveSamples, (int)RCEntryPriority.HIGH, 3)
    {
        m_Frequency = frequency;
        m_Input = input;
        m_Output = output;
        m_Computation = computation;
    }

    /// <inheritdoc />
    protected override void EncodePayload(Stream stream)
    {
        // The frequency goes first as a hex ASCII ushort, then one byte each for input, output and
        // computation, in that fixed order.
        stream.WriteAsHexASCII(m_Frequency);

        stream.WriteAsHexASCII((byte)m_Input);
        stream.WriteAsHexASCII((byte)m_Output);
        stream.WriteAsHexASCII((byte)m_Computation);
    }

    /// <inheritdoc />
    protected override string GetPayloadString()
    {
        return m_Frequency.ToHexString()
            + ((byte)m_Input).ToHexString()
            + ((byte)m_Output).ToHexString()
            + ((byte)m_Computation).ToHexString();
    }
}
