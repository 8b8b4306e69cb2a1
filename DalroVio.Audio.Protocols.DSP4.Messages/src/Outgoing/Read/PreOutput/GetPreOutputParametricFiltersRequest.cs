using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.MemoryMap;
using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.PreOutput;

/// <summary>
///     This KRCP Request message retrieves the pre-output
///     equalizer parametric filter parameters from the DSP.
/// </summary>
public class GetPreOutputParametricFiltersRequest : BaseOutgoingMessage
{
    /// <summary>
    ///     Property to hold the preset of the KRCP Request message.
    /// </summary>
    public PresetNumberEnum PresetNumber { get; private set; }

    /// <summary>
    ///     Class constructor
    /// </summary>
    /// <param name="tag32">A value used to correlate the response with the request.</param>
    /// <param name="presetNumber">Preset number.</param>
    public GetPreOutputParametricFiltersRequest(int tag32, PresetNumberEnum presetNumber) : base(tag32,
        new RCPReadParametersCollection(
            new PreOutputEqualizerStruct(presetNumber)
        ))
    {
        // The read address comes only from the base call above. This property just records the
        // preset so the reply handler can tell which preset the returned filter block belongs to.
        PresetNumber = presetNumber;
    }
}
