using DalroVio.Audio.Common.DSP4.MemoryMap;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.KDSP;


namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output.Channel.LiveImpedance;

/// <summary>
///     This KRCP Message class has been defined to
///     retrieve Mean Impedance from the DSP.
/// </summary>
public class MeanImpedanceRequest : BaseOutgoingMessage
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
    /// <param name="channel">DSP Channel.</param>
    public MeanImpedanceRequest(int tag32, DSPChannelIdentifier channel) : base(tag32,
        new RCPReadParametersCollection(new MeanImpedanceAddress((byte)channel)))
    {
        // MeanImpedanceAddress depends only on the channel, cast to byte, with no preset. Live
        // impedance is read per channel, not per preset. Channel is kept for reply matching.
        Channel = channel;
    }
}
