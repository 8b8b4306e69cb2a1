using DalroVio.Audio.Common.DSP4.MemoryMap;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.KDSP;


namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output.Channel.LiveImpedance;

/// <summary>
///     This KRCP Message class has been defined to
///     retrieve Number of Impedance Samples from the DSP.
/// </summary>
public class NumberOfImpedanceSamplesRequest : BaseOutgoingMessage
{
    /// <summary>
    ///     KRCP message structure insert size in bytes.
    /// </summary>
    private const ushort insertSize = 0;

    /// <summary>
    ///     Property to hold the channel.
    /// </summary>
    public DSPChannelIdentifier Channel { get; private set; }

    /// <summary>
    ///     Class constructor.
    /// </summary>
    /// <param name="tag32">A value used to correlate the response with the request.</param>
    /// <param name="channel">Channel identifier.</param>
    public NumberOfImpedanceSamplesRequest(int tag32, DSPChannelIdentifier channel) : base(tag32,
        new RCPReadParametersCollection(
            new LiveImpedanceNmbOfSamplesAddresses((byte)channel)))
    {
        // This request reads a single per-channel count, with the channel cast to byte. Its reply
        // is typically what gives the samples argument for the array requests above.
        Channel = channel;
    }
}
