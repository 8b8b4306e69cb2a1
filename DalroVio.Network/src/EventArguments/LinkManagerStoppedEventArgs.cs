using DalroVio.Network.Abstraction;

namespace DalroVio.Network.EventArguments
{
    /// <summary>
    /// A link manager has stopped.
    /// </summary>
    public class LinkManagerStoppedEventArgs : EventArgs
    {
        public LinkManager Manager { get; }

        public LinkManagerStoppedEventArgs(LinkManager manager)
        {
            Manager = manager;
        }
    }
}
