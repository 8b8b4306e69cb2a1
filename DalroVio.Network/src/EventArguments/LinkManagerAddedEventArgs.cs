using DalroVio.Network.Abstraction;

namespace DalroVio.Network.EventArguments
{
    /// <summary>
    /// A link manager was added to the communication manager.
    /// </summary>
    public class LinkManagerAddedEventArgs : EventArgs
    {
        public LinkManager Manager { get; }

        public LinkManagerAddedEventArgs(LinkManager manager)
        {
            Manager = manager;
        }
    }
}
