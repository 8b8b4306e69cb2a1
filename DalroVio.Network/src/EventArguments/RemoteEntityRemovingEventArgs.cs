namespace DalroVio.Network.EventArguments
{
    /// <summary>
    /// A remote entity is about to be removed from the communication manager.
    /// </summary>
    public class RemoteEntityRemovingEventArgs : EventArgs
    {
        public RemoteEntity Entity { get; }

        public RemoteEntityRemovingEventArgs(RemoteEntity entity)
        {
            Entity = entity;
        }

        /// <summary>
        /// True once a handler has refused the removal; the communication manager then keeps the device.
        /// </summary>
        public bool IsRemoveCanceled { get; private set; }

        public void CancelRemoveOperation()
        {
            IsRemoveCanceled = true;
        }
    }
}
