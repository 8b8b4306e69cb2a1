namespace DalroVio.SmaartProtocol.MessageParts
{
    /// <summary>
    /// First 8 bytes of every SAPI packet on the TCP socket: the SAPI signature and the number of
    /// bytes that follow the header, both 32-bit little-endian.
    /// </summary>
    public class SAPI_PACKETHDR : BaseSmaartPacketHeader
    {
        public override uint Signature => SAPIConstants.SAPI_SIGNATURE;
    }
}
