using DalroVio.Network.Abstraction;

namespace DalroVio.Network.EventArguments
{
    /// <summary>
    /// A link of a link manager was connected or disconnected.
    /// </summary>
    public class LinkEventArgs : EventArgs
    {
        public Link Link { get; }

        public LinkEventArgs(Link link)
        {
            Link = link;
        }
    }
}
