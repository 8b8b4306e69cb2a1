using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.MemoryMap;
using DalroVio.Audio.Common.KDSP;


namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output.Channel;

/// <summary>
///     This KRCP Request message retrieves the mute and polarity parameters of a certain amplifier channel from the DSP.
/// </summary>
public class MuteAndPolarityRequest : BaseOutgoingMessage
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
    /// <param name="dspchannelidentifier">Channel identifier.</param>
    public MuteAndPolarityRequest(int tag32, PresetNumberEnum presetnumber, DSPChannelIdentifier dspchannelidentifier) :
        base(tag32,
            new RCPReadParametersCollection(
                new ChannelOutMuteAndPolarityAddresses(
                    (uint)dspchannelidentifier,
                    presetnumber)))
    {
        // The mute and polarity address comes from the channel, cast to uint, and the preset. Both
        // are stored because the reply carries only the data bytes, and the handler needs to know
        // which channel and preset they describe.
        PresetNumber = presetnumber;
        DSPChannelIdentifier = dspchannelidentifier;
    }
}
