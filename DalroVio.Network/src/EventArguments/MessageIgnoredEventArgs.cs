using DalroVio.Network.Abstraction;
using DalroVio.Network.Messages;

namespace DalroVio.Network.EventArguments
{
    /// <summary>
    /// A received message was not expected (no pending request matches it); Reason tells why.
    /// </summary>
    public class MessageIgnoredEventArgs : EventArgs
    {
        public Link Link { get; }

        public RemoteEntity Entity { get; }

        public IncomingMessage Message { get; }

        public string Reason { get; }

        public MessageIgnoredEventArgs(Link link, RemoteEntity entity, IncomingMessage message, string reason)
        {
            Link = link;
            Entity = entity;
            Message = message;
            Reason = reason;
        }
    }
}
