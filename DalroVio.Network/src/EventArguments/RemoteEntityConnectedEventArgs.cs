namespace DalroVio.Network.EventArguments
{
    /// <summary>
    /// A remote entity can be reached through a link.
    /// </summary>
    public class RemoteEntityConnectedEventArgs : EventArgs
    {
        public RemoteEntity Entity { get; }

        public RemoteEntityConnectedEventArgs(RemoteEntity entity)
        {
            Entity = entity;
        }
    }
}
