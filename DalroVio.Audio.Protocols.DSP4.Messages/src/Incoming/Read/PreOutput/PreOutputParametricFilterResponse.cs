/*
 * Holds parametric filter settings as parallel arrays indexed by filter. The class does not
 * override DecodePayload, so its own code fills no field from the buffer.
 */
using DalroVio.Audio.Common.Filters.Enums;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.PreOutput;

public class PreOutputParametricFilterResponse : BaseIncomingMessage
{
    public double[] Frequency { get; private set; }
    public double[] Gain { get; private set; }
    public bool[] IsEnabled { get; private set; }
    public double[] Q { get; private set; }
    public double[] Slope { get; private set; }
    /// <summary>
    /// Type is a public mutable field rather than a property, and it starts with six Bypass
    /// entries.
    /// </summary>
    public ParametricFilterType[] Type = new[]
    {
        ParametricFilterType.Bypass,
        ParametricFilterType.Bypass,
        ParametricFilterType.Bypass,
        ParametricFilterType.Bypass,
        ParametricFilterType.Bypass,
        ParametricFilterType.Bypass
    };

    public PreOutputParametricFilterResponse(byte[] buffer, int offset, int count) : base(buffer, offset, count)
    { }
}
