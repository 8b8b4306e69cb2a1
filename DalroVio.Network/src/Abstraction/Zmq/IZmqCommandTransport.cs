namespace DalroVio.Network.Abstraction.ZMQ
{
    /// <summary>
    /// The I/O of the command sockets of one poller.
    /// </summary>
    public interface IZmqCommandTransport
    {
        ZmqCommandSendOutcome TrySend(IZmqPollableCommandSocket socket, byte[] data);

        byte[] TryReceive(IZmqPollableCommandSocket socket);

        void Recreate(IZmqPollableCommandSocket socket);
    }
}
