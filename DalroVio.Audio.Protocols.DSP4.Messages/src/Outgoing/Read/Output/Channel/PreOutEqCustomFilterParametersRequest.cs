using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.MemoryMap;
using DalroVio.Audio.Common.KDSP;


namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output.Channel;

/// <summary>
///     This KRCP message is used to read parameters of a custom filter
/// </summary>
public class PreOutEqCustomFilterParametersRequest : BaseOutgoingMessage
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
    ///     Class constructor.
    /// </summary>
    /// <param name="tag32">A value used to correlate the response with the request.</param>
    /// <param name="presetnumber">Preset number</param>
    public PreOutEqCustomFilterParametersRequest(int tag32, PresetNumberEnum presetnumber) : base(tag32,
        new RCPReadParametersCollection(
            new FirStruct(presetnumber)
        ))
    {
        // FirStruct is built from the preset alone, with no channel, so this reads the preset-wide
        // pre-output custom filter. The preset is stored for reply matching.
        PresetNumber = presetnumber;
    }
}
