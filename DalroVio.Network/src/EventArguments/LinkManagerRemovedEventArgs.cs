using DalroVio.Network.Abstraction;

namespace DalroVio.Network.EventArguments
{
    /// <summary>
    /// A link manager was removed from the communication manager.
    /// </summary>
    public class LinkManagerRemovedEventArgs : EventArgs
    {
        public LinkManager Manager { get; }

        public LinkManagerRemovedEventArgs(LinkManager manager)
        {
            Manager = manager;
        }
    }
}
