using DalroVio.Network.Messages;

namespace DalroVio.Network.Abstraction.Http
{
    /// <summary>
    /// A message a device pushed on a web socket; its message id names the socket path (see
    /// HttpLinkManager.GetWebsocketMessageId).
    /// </summary>
    public class HttpWebsocketIncomingMessage : HttpIncomingMessage, IEventMessage
    {
        public HttpWebsocketIncomingMessage(int priority, byte[] buffer, int offset, int count)
            : base(priority, buffer, offset, count)
        {
        }
    }
}
