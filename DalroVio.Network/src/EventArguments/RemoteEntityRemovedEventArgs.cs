namespace DalroVio.Network.EventArguments
{
    /// <summary>
    /// A remote entity was removed from the communication manager.
    /// </summary>
    public class RemoteEntityRemovedEventArgs : EventArgs
    {
        public RemoteEntity Entity { get; }

        /// <summary>
        /// True when the removed entity is one role of a device that holds several entities: listeners keyed by the
        /// device then drop the device's shared entry.
        /// </summary>
        public bool MultipleEntities { get; }

        public RemoteEntityRemovedEventArgs(RemoteEntity entity, bool multipleEntities = false)
        {
            Entity = entity;
            MultipleEntities = multipleEntities;
        }
    }
}
