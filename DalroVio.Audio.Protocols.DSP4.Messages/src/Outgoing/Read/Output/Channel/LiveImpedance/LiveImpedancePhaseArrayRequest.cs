using DalroVio.Audio.Common.DSP4.MemoryMap;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.KDSP;


namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output.Channel.LiveImpedance;

/// <summary>
///     Represents the KRCP message for Live Impedance Phase Array request.
/// </summary>
public class LiveImpedancePhaseArrayRequest : BaseOutgoingMessage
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
    public LiveImpedancePhaseArrayRequest(int tag32, int samples, DSPChannelIdentifier channel) : base(tag32,
        new RCPReadParametersCollection(new LiveImpedancePhaseArrayAddresses((byte)channel, (uint)samples)))
    {
        // The sample count, cast to uint, sizes the phase array read, so a negative count wraps.
        // Samples and Channel are kept to decode and attribute the reply.
        Samples = samples;
        Channel = channel;
    }
}
