using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.MemoryMap;
using DalroVio.Audio.Common.KDSP;


namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output.Channel;

/// <summary>
///     This KRCP message is used to read parameters of a custom filter
/// </summary>
public class CustomFilterParametersRequest : BaseOutgoingMessage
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
    /// <param name="dspchannelidentifier">KDSP channel identifier</param>
    public CustomFilterParametersRequest(int tag32, PresetNumberEnum presetnumber,
        DSPChannelIdentifier dspchannelidentifier) : base(tag32,
        new RCPReadParametersCollection(
            new OutputFirStruct((uint)dspchannelidentifier, presetnumber)
        ))
    {
        // OutputFirStruct takes the channel identifier as a uint together with the preset. Both
        // are stored so the reply's filter parameters can be attributed to the correct preset and
        // channel.
        PresetNumber = presetnumber;
        DSPChannelIdentifier = dspchannelidentifier;
    }
}
