using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.MemoryMap;
using DalroVio.Audio.Common.KDSP;


namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output.Channel.PowerLimiter;

/// <summary>
///     This KRCP Request message retrieves the power limiter parameters from the DSP.
/// </summary>
public class PowerLimiterRequest : BaseOutgoingMessage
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
    /// <param name="presetnumber">Preset number</param>
    /// <param name="dspchannelidentifier">Channel identifier</param>
    public PowerLimiterRequest(int tag32, PresetNumberEnum presetnumber, DSPChannelIdentifier dspchannelidentifier) :
        base(tag32,
            new RCPReadParametersCollection(AddressUtil.CalcAddress(
                GetChannelBaseAddress(presetnumber, dspchannelidentifier) +
                784u),
                24)
        )
    {
        // The read covers 24 bytes, 784 bytes past the channel base. This follows directly after
        // the 16-byte peak limiter block at 768, so together the two limiters span 768 to 808.
        PresetNumber = presetnumber;
        DSPChannelIdentifier = dspchannelidentifier;
    }
}
