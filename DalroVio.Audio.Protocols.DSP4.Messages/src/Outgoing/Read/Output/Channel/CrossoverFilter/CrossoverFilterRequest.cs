using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.KDSP;


namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output.Channel.CrossoverFilter;

/// <summary>
///     This KRCP Request message retrieves the cross-over channel
///     parameters from the DSP.
/// </summary>
public class CrossoverFilterRequest : BaseOutgoingMessage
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
    public DSPChannelIdentifier Channel { get; private set; }

    /// <summary>
    ///     Cross-Over filter (1 or 2)
    /// </summary>
    public XOverFilterEnum XOverFilter { get; private set; }

    /// <summary>
    ///     Class constructor.
    /// </summary>
    /// <param name="tag32">A value used to correlate the response with the request.</param>
    /// <param name="presetnumber">Preset number</param>
    /// <param name="channel">KDSP channel</param>
    /// <param name="xoverfilter">Cross-Over filter (1 or 2)</param>
    public CrossoverFilterRequest(int tag32, PresetNumberEnum presetnumber, DSPChannelIdentifier channel,
        XOverFilterEnum xoverfilter) : base(tag32,
        new RCPReadParametersCollection(AddressUtil.CalcAddress(
            GetChannelBaseAddress(presetnumber, channel) + XOver1Or2Offset((byte)xoverfilter)),
            12)
    )
    {
        // The read covers 12 bytes at the channel base plus XOver1Or2Offset, with the filter enum
        // cast to byte. The enum selects which of the two crossover blocks is read. All three
        // values are stored for reply matching.
        PresetNumber = presetnumber;
        Channel = channel;
        XOverFilter = xoverfilter;
    }
}
