using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4.MemoryMap;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read;

/// <summary>
///     KRCP message for reading the user area preset header.
/// </summary>
internal class UserAreaPresetHeaderRequest : BaseOutgoingMessage
{
    /// <summary>
    ///     Contructor.
    /// </summary>
    /// <param name="tag32"></param>
    public UserAreaPresetHeaderRequest(int tag32) : base(tag32,
        new RCPReadParametersCollection(new UserSpareAreaHeader())
    )
    {
    }
}
