using DalroVio.Network.Abstraction;

namespace DalroVio.Network.EventArguments
{
    /// <summary>
    /// A link manager has started.
    /// </summary>
    public class LinkManagerStartedEventArgs : EventArgs
    {
        public LinkManager Manager { get; }

        public LinkManagerStartedEventArgs(LinkManager manager)
        {
            Manager = manager;
        }
    }
}
