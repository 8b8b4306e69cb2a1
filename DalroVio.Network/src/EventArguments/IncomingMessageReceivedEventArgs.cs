using DalroVio.Network.Abstraction;
using DalroVio.Network.Messages;

namespace DalroVio.Network.EventArguments
{
    /// <summary>
    /// A message was received from a remote entity (Entity is null when none is known yet).
    /// </summary>
    public class IncomingMessageReceivedEventArgs : EventArgs
    {
        public Link Link { get; }

        public RemoteEntity Entity { get; }

        public IncomingMessage Message { get; }

        public IncomingMessageReceivedEventArgs(Link link, RemoteEntity entity, IncomingMessage message)
        {
            Link = link;
            Entity = entity;
            Message = message;
        }
    }
}
