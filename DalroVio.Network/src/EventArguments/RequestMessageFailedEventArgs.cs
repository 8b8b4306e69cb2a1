using DalroVio.Network.Abstraction;
using DalroVio.Network.Messages;

namespace DalroVio.Network.EventArguments
{
    /// <summary>
    /// A request got no answer and has no retries left.
    /// </summary>
    public class RequestMessageFailedEventArgs : EventArgs
    {
        public Link Link { get; }

        public RemoteEntity Entity { get; }

        public RequestMessage Request { get; }

        public RequestMessageFailedEventArgs(Link link, RemoteEntity entity, RequestMessage request)
        {
            Link = link;
            Entity = entity;
            Request = request;
        }
    }
}
