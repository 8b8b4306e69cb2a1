namespace DalroVio.Network.EventArguments
{
    /// <summary>
    /// The link of a remote entity became busy or free.
    /// </summary>
    public class RemoteEntityLinkBusyStatusChangedEventArgs : EventArgs
    {
        public RemoteEntity Entity { get; }

        public bool LinkIsBusy { get; }

        public RemoteEntityLinkBusyStatusChangedEventArgs(RemoteEntity entity, bool linkIsBusy)
        {
            Entity = entity;
            LinkIsBusy = linkIsBusy;
        }
    }
}
