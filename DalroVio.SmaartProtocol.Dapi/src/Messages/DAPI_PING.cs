/*
 * A ping message that carries a port and overrides only the signature constant of its shared base.
 */
using DalroVio.SmaartProtocol.Messages;

namespace DalroVio.SmaartProtocol.Dapi.Messages
{
    public class DAPI_PING : BaseSmaartPingMessage
    {
        public override uint Signature => 1684631143;

        public DAPI_PING(uint port) : base(port)
        {
        }
    }
}
