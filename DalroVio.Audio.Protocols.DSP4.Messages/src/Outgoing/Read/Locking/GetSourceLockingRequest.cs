using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.MemoryMap;


namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Locking;

/// <summary>
///     KRCP message (request command)  for source locking
/// </summary>
public class GetSourceLockingRequest : BaseOutgoingMessage
{
    /// <summary>
    ///     Contructor.
    /// </summary>
    /// <param name="tag32"></param>
    /// <param name="id">Id.</param>
    public GetSourceLockingRequest(int tag32, PresetNumberEnum id) : base(tag32,
        new RCPReadParametersCollection(new PresetLockingArea(id)))
    {
    }
}
