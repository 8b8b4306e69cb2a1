using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.MemoryMap;
using DalroVio.Audio.Common.KDSP;


namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output.Channel;

/// <summary>
///     This KRCP Request message retrieves the gain parameters from the DSP.
/// </summary>
public class ChannelGainRequest : BaseOutgoingMessage
{
    /// <summary>
    ///     KRCP message structure insert size in bytes.
    /// </summary>
    private const ushort insertSize = 0;

    /// <summary>
    ///     Preset number.
    /// </summary>
    public PresetNumberEnum PresetNumber { get; private set; }

    /// <summary>
    ///     KDSP Physical Channel identifier.
    /// </summary>
    public DSPChannelIdentifier DSPChannelIdentifier { get; private set; }

    /// <summary>
    ///     Class constructor.
    /// </summary>
    /// <param name="tag32">A value used to correlate the response with the request.</param>
    /// <param name="presetnumber">Preset number</param>
    /// <param name="dspchannelidentifier">KDSP Physical Channel identifier</param>
    public ChannelGainRequest(int tag32, PresetNumberEnum presetnumber, DSPChannelIdentifier dspchannelidentifier) :
        base(tag32,
            new RCPReadParametersCollection(
                AddressUtil.CalcAddress(
                    GetChannelBaseAddress(presetnumber, dspchannelidentifier) + 1024u),
                    8)
                )
    {
        // The read covers 8 bytes, 1024 bytes past the channel base for this preset. The damping
        // read at 1040 sits directly after it with an 8-byte gap. Changing either offset or size
        // here can overlap the neighbouring field.
        PresetNumber = presetnumber;
        DSPChannelIdentifier = dspchannelidentifier;
    }
}
