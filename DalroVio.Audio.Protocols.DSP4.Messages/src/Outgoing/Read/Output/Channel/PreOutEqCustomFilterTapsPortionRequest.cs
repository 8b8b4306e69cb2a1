using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.MemoryMap;
using DalroVio.Audio.Common.KDSP;


namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output.Channel;

/// <summary>
///     This KRCP Request message retrieves the taps of a custom filter portion from the DSP.
/// </summary>
public class PreOutEqCustomFilterTapsPortionRequest : BaseOutgoingMessage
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
    ///     Number of Taps.
    /// </summary>
    public int TapsCount { get; private set; }

    /// <summary>
    ///     Class constructor.
    /// </summary>
    /// <param name="tag32">A value used to correlate the response with the request.</param>
    /// <param name="presetnumber">Preset number</param>
    /// <param name="portionNumber">Number of portion.</param>
    /// <param name="tapscount">Number of Taps.</param>
    public PreOutEqCustomFilterTapsPortionRequest(int tag32, PresetNumberEnum presetnumber,
        int portionNumber,
        int tapscount) : base(tag32, new RCPReadParametersCollection(
        new PresetTapsVectorAddresses(presetnumber, (uint)portionNumber, tapscount).AbsoluteAddress,
        (ushort)(tapscount * 4)
    ))
    {
        // The read length is tapscount × 4 bytes, one 4-byte word per tap. For example, 256 taps
        // read 1024 bytes. More than 16383 taps overflows the ushort cast, and a negative count
        // wraps.
        PresetNumber = presetnumber;
        TapsCount = tapscount;
    }
}
