using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.MemoryMap;
using DalroVio.Audio.Common.KDSP;


namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output.Channel.PeakLimiter;

/// <summary>
///     This KRCP Request message retrieves the peak limiter parameters from the DSP.
/// </summary>
public class PeakLimiterRequest : BaseOutgoingMessage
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
    /// <param name="dspchannelidentifier">KDSP Channel identifier</param>
    public PeakLimiterRequest(int tag32, PresetNumberEnum presetnumber, DSPChannelIdentifier dspchannelidentifier) :
        base(tag32,
            new RCPReadParametersCollection(
                AddressUtil.CalcAddress(GetChannelBaseAddress(presetnumber, dspchannelidentifier) +
                                        768u), 16)
        )
    {
        // The read covers 16 bytes, 768 bytes past the channel base, and ends exactly where the
        // power limiter block at 784 begins. Changing the size would spill into that block.
        PresetNumber = presetnumber;
        DSPChannelIdentifier = dspchannelidentifier;
    }
}
