namespace DalroVio.Network.EventArguments
{
    /// <summary>
    /// A remote entity was found on the network (or added from a saved system).
    /// </summary>
    public class RemoteEntityFoundEventArgs : EventArgs
    {
        public RemoteEntity Entity { get; }

        public RemoteEntityFoundEventArgs(RemoteEntity entity)
        {
            Entity = entity;
        }
    }
}
