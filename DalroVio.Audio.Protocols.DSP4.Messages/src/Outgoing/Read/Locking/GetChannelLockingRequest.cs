using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.MemoryMap;


namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Locking;

/// <summary>
///     Represents the KRCP message for DSP Channel locking and lock state.
/// </summary>
public class GetChannelLockingRequest : BaseOutgoingMessage
{
    /// <summary>
    ///     Contructor.
    /// </summary>
    /// <param name="tag32"></param>
    /// <param name="preset">The preset number.</param>
    public GetChannelLockingRequest(int tag32, PresetNumberEnum preset) : base(tag32,
        new RCPReadParametersCollection(new ChannelLockingArea(preset)))
    {
    }
}
