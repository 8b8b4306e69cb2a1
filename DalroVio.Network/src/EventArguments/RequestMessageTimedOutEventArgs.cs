using DalroVio.Network.Abstraction;
using DalroVio.Network.Messages;

namespace DalroVio.Network.EventArguments
{
    /// <summary>
    /// A request got no answer in time; it is sent again while AvailableRetries is above zero.
    /// </summary>
    public class RequestMessageTimedOutEventArgs : EventArgs
    {
        public Link Link { get; }

        public RemoteEntity Entity { get; }

        public RequestMessage Request { get; }

        public int AvailableRetries { get; }

        public int Priority { get; }

        public RequestMessageTimedOutEventArgs(Link link, RemoteEntity entity, RequestMessage request, int availableRetries, int priority)
        {
            Link = link;
            Entity = entity;
            Request = request;
            AvailableRetries = availableRetries;
            Priority = priority;
        }
    }
}
