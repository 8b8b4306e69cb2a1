namespace DalroVio.Network.Types.Interface
{
    /// <summary>
    /// A link with a private command socket and the event socket that goes with it.
    /// </summary>
    public interface ISupportPrivateCommunication
    {
        void ConfigurePrivateCommunicationSocket(int commandPort, int privateEventPort);

        void DiscardPrivateCommunicationSocket();

        (int commandPort, int privateEventPort) GetConfiguredPrivateCommunicationSocketPorts();

        int SendCommand(byte[] command, TimeSpan timeout);
    }
}
