using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4.MemoryMap;


namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.LitemodSoa;

/// <summary>
///     This KRCP Message class has been defined to
///     retrieve from the DSP.
/// </summary>
public class CurrentLimitThLitemodSoaRequest : BaseOutgoingMessage
{
    /// <summary>
    ///     Class constructor.
    /// </summary>
    /// <param name="tag32">A value used to correlate the response with the request.</param>
    public CurrentLimitThLitemodSoaRequest(int tag32) : base(tag32,
        new RCPReadParametersCollection(new CurrentLimitThLitemodSoaAddresses()))
    {
    }
}
