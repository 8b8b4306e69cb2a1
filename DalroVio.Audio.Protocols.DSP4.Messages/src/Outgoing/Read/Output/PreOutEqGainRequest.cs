using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.MemoryMap;
using DalroVio.Audio.Common.KDSP;


namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output;

/// <summary>
///     This KRCP Request message retrieves the gain parameters from the DSP.
/// </summary>
public class PreOutEqGainRequest : BaseOutgoingMessage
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
    public PreOutEqGainRequest(int tag32, PresetNumberEnum presetnumber) : base(tag32,
        new RCPReadParametersCollection(new OutputAttenuation(presetnumber)))
    {
        // The preset has already chosen the OutputAttenuation block in the base call. Storing it
        // here lets the reply be tied back to that preset.
        PresetNumber = presetnumber;
    }
}
