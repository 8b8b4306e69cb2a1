namespace DalroVio.Network.Messages
{
    /// <summary>
    /// A reply that gives the ports of the private command socket and of the private event socket.
    /// </summary>
    public interface IProvidePrivateCommunicationMessage
    {
        int PrivateEventPort { get; }

        int CommandPort { get; }
    }
}
