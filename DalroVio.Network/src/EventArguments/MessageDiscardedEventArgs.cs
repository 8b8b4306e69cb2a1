using DalroVio.Network.Abstraction;
using DalroVio.Network.Messages;

namespace DalroVio.Network.EventArguments
{
    /// <summary>
    /// A received message was dropped because no remote entity could take it.
    /// </summary>
    public class MessageDiscardedEventArgs : EventArgs
    {
        public Link Link { get; }

        public IncomingMessage Message { get; }

        public MessageDiscardedEventArgs(Link link, IncomingMessage message)
        {
            Link = link;
            Message = message;
        }
    }
}
