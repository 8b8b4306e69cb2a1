using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Byte;
using DalroVio.Audio.Common.DSP4.MemoryMap;
using DalroVio.Audio.Protocols.DSP4.RCP;
using DalroVio.Audio.Protocols.RCP.Messages.Outgoing;
using DalroVio.Network.KRCP.Messages;
using DalroVio.Network.RCP.Messages;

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
