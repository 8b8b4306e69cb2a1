using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.MemoryMap;
using DalroVio.Audio.Common.KDSP;


namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output.Channel;

/// <summary>
///     This KRCP Request message retrieves the configuration of an output channel.
/// </summary>
public class OutputDampingValuesRequest : BaseOutgoingMessage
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
    /// </summary>
    public DSPChannelIdentifier DSPChannelIdentifier { get; private set; }

    /// <summary>
    ///     Class constructor.
    /// </summary>
    /// <param name="tag32">A value used to correlate the response with the request.</param>
    /// <param name="presetnumber">Preset number</param>
    /// <param name="dspchannelidentifier">Channel identifier</param>
    public OutputDampingValuesRequest(int tag32, PresetNumberEnum presetnumber,
        DSPChannelIdentifier dspchannelidentifier) : base(tag32,
        new RCPReadParametersCollection(
            AddressUtil.CalcAddress(
                GetChannelBaseAddress(presetnumber,
                    dspchannelidentifier) + 1040u),
            8)
    )
    {
        // The read covers 8 bytes, 1040 bytes past the channel base. This is just after the 8-byte
        // gain field at 1024, so the two reads are adjacent and must keep these sizes to stay
        // aligned.
        PresetNumber = presetnumber;
        DSPChannelIdentifier = dspchannelidentifier;
    }
}
