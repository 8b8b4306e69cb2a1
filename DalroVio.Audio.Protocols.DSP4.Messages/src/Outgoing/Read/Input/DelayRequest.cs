using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.MemoryMap;


namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Input;

/// <summary>
///     This KRCP Request message retrieves the input delay parameter from the DSP.
/// </summary>
public class DelayRequest : BaseOutgoingMessage
{
    /// <summary>
    ///     KRCP message structure insert size in bytes.
    /// </summary>
    private const ushort insertSize = 0;

    /// <summary>
    ///     Class constructor.
    /// </summary>
    /// <param name="tag32">A value used to correlate the response with the request.</param>
    /// <param name="presetNumber"></param>
    public DelayRequest(int tag32, PresetNumberEnum presetNumber = PresetNumberEnum.PresetAlpha) : base(tag32,
        new RCPReadParametersCollection(new InputDelay()))
    {
    }
}
