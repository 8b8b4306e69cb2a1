namespace DalroVio.Network.Abstraction.ZMQ
{
    /// <summary>
    /// A request/reply socket driven by the command poller: it holds the queued commands and takes
    /// the outcome of each exchange.
    /// </summary>
    public interface IZmqPollableCommandSocket : IZmqPollableSocket
    {
        bool TryPeekCommand(out byte[] data, out TimeSpan replyTimeout);

        void OnCommandSent();

        void OnReplyReceived(byte[] reply);

        void OnReplyTimedOut();

        void OnSendFailed();
    }
}
