namespace DalroVio.Network.Types.Interface
{
    /// <summary>
    /// A link that can listen to the events a device publishes to every client.
    /// </summary>
    public interface ISupportPublicEvent
    {
        void ConfigurePublicEventSocket(int port);

        void DiscardPublicEventSocket();

        int GetConfiguredPublicEventSocketPort();

        void RunPublicEventSocket();

        void StopPublicEventSocket();
    }
}
