namespace DalroVio.Services;


/// <summary>
/// Where the local background service and its clients meet: the service binds the replier and
/// publisher endpoints, a client connects its request and subscriber sockets to the same ones.
/// Only the loopback address is used, so the service is reachable from this machine alone.
/// </summary>
[PublicAPI]
public static class ServiceHelper
{
    private const string HOST = "127.0.0.1";
    private const int REQUEST_REPLY_PORT = 25590;
    private const int PUBLISH_SUBSCRIBE_PORT = 25591;


    /// <summary>
    /// Endpoint the service's reply socket binds.
    /// </summary>
    public static string GetReplierEndpoint() => getEndpoint(REQUEST_REPLY_PORT);


    /// <summary>
    /// Endpoint the service's publisher socket binds.
    /// </summary>
    public static string GetPublisherEndpoint() => getEndpoint(PUBLISH_SUBSCRIBE_PORT);


    /// <summary>
    /// Endpoint a client's request socket connects to.
    /// </summary>
    public static string GetRequestEndpoint() => getEndpoint(REQUEST_REPLY_PORT);


    /// <summary>
    /// Endpoint a client's subscriber socket connects to.
    /// </summary>
    public static string GetSubscriberEndpoint() => getEndpoint(PUBLISH_SUBSCRIBE_PORT);


    private static string getEndpoint(int port) => $"tcp://{HOST}:{port}";
}
