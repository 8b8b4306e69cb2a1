using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.MemoryMap;
using DalroVio.Audio.Common.KDSP;


namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output.Channel;

/// <summary>
///     This KRCP Request message retrieves the local delay applied at the amplifier outputs to an input signal from the
///     DSP.
/// </summary>
public class ChannelDelayRequest : BaseOutgoingMessage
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
    public ChannelDelayRequest(int tag32, PresetNumberEnum presetnumber, DSPChannelIdentifier dspchannelidentifier) :
        base(tag32,
            new RCPReadParametersCollection(
                new ChannelOutputDelay(
                    (uint)dspchannelidentifier,
                    presetnumber
                )))
    {
        // The channel identifier is cast to uint to pick the per-channel delay block within the
        // preset. Both values are kept so the reply can be matched to this preset and channel
        // pair.
        PresetNumber = presetnumber;
        DSPChannelIdentifier = dspchannelidentifier;
    }
}
