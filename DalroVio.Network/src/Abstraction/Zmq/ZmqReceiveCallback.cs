using DalroVio.Network.Abstraction.Zmq;

namespace DalroVio.Network.Abstraction.ZMQ
{
    /// <summary>
    /// Takes the bytes a socket of the link received.
    /// </summary>
    public delegate void ZmqReceiveCallback(ZmqLink sender, byte[] buffer);
}
