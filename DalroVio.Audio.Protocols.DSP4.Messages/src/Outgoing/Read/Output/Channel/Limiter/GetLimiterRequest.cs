using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4.MemoryMap;
using DalroVio.Audio.Common.KDSP;


namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output.Channel.Limiter;

/// <summary>
///     This KRCP Request message retrieves the active limiter from the DSP.
/// </summary>
public class GetLimiterRequest : BaseOutgoingMessage
{
    /// <summary>
    /// Property to hold the Channel identifier.
    /// </summary>
    public DSPChannelIdentifier ChannelIdentifier { get; private set; }

    /// <summary>
    /// Class constructor.
    /// </summary>
    /// <param name="tag32">A value used to correlate the response with the request.</param>
    /// <param name="channelIdentifier">KDSP Channel identifier.</param>
    public GetLimiterRequest(int tag32, DSPChannelIdentifier channelIdentifier) : base(tag32, 
            new RCPReadParametersCollection(
            new LimiterStruct(
                (uint)channelIdentifier
            )))
    {
        // LimiterStruct is built from the channel alone, cast to uint, so the active limiter is
        // read independently of any preset. The identifier is stored for matching the reply.
        ChannelIdentifier = channelIdentifier;
    }
}
