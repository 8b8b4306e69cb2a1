using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.MemoryMap;
using DalroVio.Audio.Common.KDSP;


namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output.Channel;

/// <summary>
///     This KRCP Request message retrieves the parameters of a custom filter portion from the DSP.
/// </summary>
public class CustomFilterTapsPortionRequest : BaseOutgoingMessage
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
    ///     Number of Taps.
    /// </summary>
    public int TapsCount { get; private set; }

    /// <summary>
    ///     Class constructor.
    /// </summary>
    /// <param name="tag32">A value used to correlate the response with the request.</param>
    /// <param name="presetnumber">Preset number</param>
    /// <param name="dspchannelidentifier">Channel identifier</param>
    /// <param name="portionNumber">Number of portion.</param>
    /// <param name="tapscount">Number of Taps.</param>
    public CustomFilterTapsPortionRequest(int tag32, PresetNumberEnum presetnumber,
        DSPChannelIdentifier dspchannelidentifier,
        int portionNumber,
        int tapscount) : base(tag32,
        new RCPReadParametersCollection(
            new ChannelTapsPortionAddresses(
                (uint)dspchannelidentifier,
                presetnumber,
                (uint)portionNumber,
                tapscount
            )
        ))
    {
        // ChannelTapsPortionAddresses derives the address from the channel, preset, portion number
        // and tap count. The portion number is cast to uint, so a negative value wraps to a very
        // large portion. TapsCount is kept so the reply can be split into that many taps.
        PresetNumber = presetnumber;
        DSPChannelIdentifier = dspchannelidentifier;
        TapsCount = tapscount;
    }
}
