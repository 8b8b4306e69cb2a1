using ZeroMQ;

namespace DalroVio.Network.Abstraction.ZMQ
{
    /// <summary>
    /// A socket a poller thread opens, polls and closes: SocketOperation says what it must do
    /// next, under SocketOperationLocker.
    /// </summary>
    public interface IZmqPollableSocket
    {
        string UniqueID { get; }

        ZSocket Socket { get; }

        enSocketOperationRequired SocketOperation { get; set; }

        object SocketOperationLocker { get; }

        void CreateSocket();

        void CloseSocket();
    }
}
