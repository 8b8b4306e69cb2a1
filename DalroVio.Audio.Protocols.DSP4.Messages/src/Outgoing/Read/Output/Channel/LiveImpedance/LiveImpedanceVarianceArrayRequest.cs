using DalroVio.Audio.Common.DSP4.MemoryMap;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.KDSP;


namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output.Channel.LiveImpedance;

/// <summary>
///     Represents the KRCP message for Live Impedance Variance Array request.
/// </summary>
internal class LiveImpedanceVarianceArrayRequest : BaseOutgoingMessage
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
    public LiveImpedanceVarianceArrayRequest(int tag32, int samples, DSPChannelIdentifier channel) : base(tag32,
        new RCPReadParametersCollection(new LiveImpedanceVarianceArrayAddresses((byte)channel, (uint)samples)))
    {
        // The channel is cast to byte and the sample count to uint when building the variance
        // array addresses. The stored values let the reply be split per sample and matched to its
        // channel.
        Samples = samples;
        Channel = channel;
    }
}
