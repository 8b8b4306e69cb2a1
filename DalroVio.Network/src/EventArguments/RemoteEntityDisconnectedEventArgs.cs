namespace DalroVio.Network.EventArguments
{
    /// <summary>
    /// A remote entity can no longer be reached.
    /// </summary>
    public class RemoteEntityDisconnectedEventArgs : EventArgs
    {
        public RemoteEntity Entity { get; }

        public RemoteEntityDisconnectedEventArgs(RemoteEntity entity)
        {
            Entity = entity;
        }
    }
}
