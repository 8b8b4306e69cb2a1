using DalroVio.Audio.Common.DSP4.MemoryMap;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.KDSP;


namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output.Channel.LiveImpedance;

/// <summary>
///     Represents the KRCP message for amplifier live impedance module array request.
/// </summary>
public class LiveImpedanceModuleArrayRequest : BaseOutgoingMessage
{
    /// <summary>
    ///     Number of samples.
    /// </summary>
    public int Samples { get; private set; }

    /// <summary>
    ///     DSP Output channel.
    /// </summary>
    public DSPChannelIdentifier Channel { get; private set; }

    /// <summary>
    ///     Contructor.
    /// </summary>
    /// <param name="tag32"></param>
    /// <param name="samples">Number of samples.</param>
    /// <param name="channel">DSP Channel.</param>
    public LiveImpedanceModuleArrayRequest(int tag32, int samples, DSPChannelIdentifier channel) : base(tag32,
        new RCPReadParametersCollection(new LiveImpedanceModuleArrayAddresses((byte)channel, (uint)samples)))
    {
        // As with the other live impedance arrays, the channel is cast to byte and the sample
        // count to uint. The stored Samples value tells the reply handler how many module values
        // to expect.
        Samples = samples;
        Channel = channel;
    }
}
