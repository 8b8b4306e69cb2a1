using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.MemoryMap;
using DalroVio.Audio.Common.KDSP;


namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Locking;

/// <summary>
///     KRCP message (request command)  for Output Eq Locking area
/// </summary>
public class GetOutputEqLockingRequest : BaseOutgoingMessage
{
    /// <summary>
    ///     Contructor.
    /// </summary>
    /// <param name="tag32"></param>
    /// <param name="preset">Preset.</param>
    public GetOutputEqLockingRequest(int tag32, PresetNumberEnum preset) : base(tag32,
        new RCPReadParametersCollection(new PresetOutputEqLockingArea(preset)))
    {
    }
}
