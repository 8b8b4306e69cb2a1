using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.MemoryMap;
using DalroVio.Audio.Common.KDSP;


namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output;

/// <summary>
///     This KRCP Request message retrieves the local delay applied at the amplifier outputs
///     to an input signal from the DSP.
/// </summary>
public class PreOutEqDelayRequest : BaseOutgoingMessage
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
    public PreOutEqDelayRequest(int tag32, PresetNumberEnum presetnumber) : base(tag32, new RCPReadParametersCollection(new AuxDelayAddresses()))
    {
        // AuxDelayAddresses is built with no arguments, so the preset stored here does not affect
        // the address that is read. It is kept only on the request, for matching the reply.
        PresetNumber = presetnumber;
    }
}
