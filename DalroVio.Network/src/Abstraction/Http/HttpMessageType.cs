namespace DalroVio.Network.Abstraction.Http
{
    /// <summary>
    /// What a frame of the HTTP link manager carries: the answer to a request, or a message that
    /// arrived on a web socket.
    /// </summary>
    public enum HttpMessageType
    {
        Http = 0,
        Websocket = 1
    }
}
