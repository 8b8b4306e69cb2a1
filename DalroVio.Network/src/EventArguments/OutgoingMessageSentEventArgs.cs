using DalroVio.Network.Abstraction;
using DalroVio.Network.Messages;

namespace DalroVio.Network.EventArguments
{
    /// <summary>
    /// A message went out on a link.
    /// </summary>
    public class OutgoingMessageSentEventArgs : EventArgs
    {
        public Link Link { get; }

        public RemoteEntity Entity { get; }

        public OutgoingMessage Message { get; }

        public OutgoingMessageSentEventArgs(Link link, RemoteEntity entity, OutgoingMessage message)
        {
            Link = link;
            Entity = entity;
            Message = message;
        }
    }
}
