using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.MemoryMap;
using DalroVio.Audio.Common.KDSP;


namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output.Channel;

/// <summary>
///     This KRCP Request message retrieves the parametric filter from the DSP.
/// </summary>
public class ParametricFilterRequest : BaseOutgoingMessage
{
    /// <summary>
    ///     KRCP message structure insert size in bytes.
    /// </summary>
    private const ushort insertSize = 0;

    /// <summary>
    ///     Preset number
    /// </summary>
    public PresetNumberEnum PresetNumber { get; private set; }

    /// <summary>
    ///     KDSP channel identifier.
    ///     1 to 8.
    /// </summary>
    public DSPChannelIdentifier DSPChannelIdentifier { get; private set; }

    /// <summary>
    ///     Class constructor.
    /// </summary>
    /// <param name="tag32">A value used to correlate the response with the request.</param>
    /// <param name="number">Local number</param>
    /// <param name="presetnumber">Preset number</param>
    /// <param name="dspchannelidentifier">Channel identifier</param>
    public ParametricFilterRequest(int tag32, PresetNumberEnum presetnumber, DSPChannelIdentifier dspchannelidentifier,
        ushort number) : base(tag32,
        new RCPReadParametersCollection(
            new OutputChannelStruct(
                (uint)dspchannelidentifier,
                presetnumber
            ).AbsoluteAddress,
            (ushort)(DSP4MemoryMap.OutputEqSize * number)))
    {
        // The read length is OutputEqSize × number, cast to ushort. A number of 0 gives a
        // zero-length read, and products above 65535 wrap around. The start is the channel
        // struct's absolute address for this preset.
        PresetNumber = presetnumber;
        DSPChannelIdentifier = dspchannelidentifier;
    }
}
