using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.MemoryMap;
using DalroVio.Audio.Common.KDSP;


namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output;

/// <summary>
///     This KRCP Request message retrieves the mute and polarity parameters of a certain amplifier channel from the DSP.
/// </summary>
public class PreOutEqMuteAndPolarityRequest : BaseOutgoingMessage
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
    ///     Class constructor.
    /// </summary>
    /// <param name="tag32">A value used to correlate the response with the request.</param>
    /// <param name="presetnumber">Preset number</param>
    public PreOutEqMuteAndPolarityRequest(int tag32, PresetNumberEnum presetnumber) : base(tag32,
        new RCPReadParametersCollection(new PreOutputMuteAndPolarity(presetnumber)))
    {
        // PreOutputMuteAndPolarity was built from the same preset in the base call. Keeping a copy
        // lets the reply handler know which preset's mute and polarity bits came back.
        PresetNumber = presetnumber;
    }
}
