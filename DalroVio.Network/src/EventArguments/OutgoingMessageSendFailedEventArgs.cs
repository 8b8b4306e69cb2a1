using DalroVio.Network.Abstraction;
using DalroVio.Network.Messages;

namespace DalroVio.Network.EventArguments
{
    /// <summary>
    /// A message could not be sent on a link.
    /// </summary>
    public class OutgoingMessageSendFailedEventArgs : EventArgs
    {
        public Link Link { get; }

        public RemoteEntity Entity { get; }

        public OutgoingMessage Message { get; }

        public OutgoingMessageSendFailedEventArgs(Link link, RemoteEntity entity, OutgoingMessage message)
        {
            Link = link;
            Entity = entity;
            Message = message;
        }
    }
}
