/*
 * Supplies the packet header variant whose signature constant identifies DAPI packets.
 */
using DalroVio.SmaartProtocol.MessageParts;

namespace DalroVio.SmaartProtocol.Dapi.Messages
{
    public class DAPI_PACKETHDR : BaseSmaartPacketHeader
    {
        public override uint Signature => 1684107369;
    }

}
