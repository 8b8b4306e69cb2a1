// Stand-in for the Azure IoT SDK connection status types (not served).
namespace Microsoft.Azure.Devices.Client
{
    public enum ConnectionStatus
    {
        Disconnected,
        Connected,
        Disconnected_Retrying,
        Disabled
    }

    public enum ConnectionStatusChangeReason
    {
        Connection_Ok,
        Expired_SAS_Token,
        Device_Disabled,
        Bad_Credential,
        Retry_Expired,
        No_Network,
        Communication_Error,
        Client_Close
    }

    public delegate void ConnectionStatusChangesHandler(ConnectionStatus status, ConnectionStatusChangeReason reason);

    public enum TransportType
    {
        Amqp,
        Http1,
        Amqp_WebSocket_Only,
        Amqp_Tcp_Only,
        Mqtt,
        Mqtt_WebSocket_Only,
        Mqtt_Tcp_Only
    }
}
