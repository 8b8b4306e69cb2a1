namespace DalroVio.Network.EventArguments
{
    /// <summary>
    /// The communication manager has started or stopped.
    /// </summary>
    public class CommunicationManagerEventArgs : EventArgs
    {
        public CommunicationManager Manager { get; }

        public CommunicationManagerEventArgs(CommunicationManager manager)
        {
            Manager = manager;
        }
    }
}
