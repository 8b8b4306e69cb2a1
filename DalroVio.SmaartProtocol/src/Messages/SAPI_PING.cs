namespace DalroVio.SmaartProtocol.Messages
{
    /// <summary>
    /// SAPI discovery datagram (see <see cref="BaseSmaartPingMessage"/>).
    /// </summary>
    public class SAPI_PING : BaseSmaartPingMessage
    {
        public override uint Signature => SAPIConstants.SAPI_PING_SIG;

        public SAPI_PING() : base(0)
        {
        }

        public SAPI_PING(uint port) : base(port)
        {
        }
    }
}
