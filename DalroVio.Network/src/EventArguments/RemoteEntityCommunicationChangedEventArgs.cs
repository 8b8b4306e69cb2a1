namespace DalroVio.Network.EventArguments
{
    /// <summary>
    /// A remote entity is now reached through another link or address.
    /// </summary>
    public class RemoteEntityCommunicationChangedEventArgs : EventArgs
    {
        public RemoteEntity Entity { get; }

        public RemoteEntityCommunicationChangedEventArgs(RemoteEntity entity)
        {
            Entity = entity;
        }
    }
}
