namespace DalroVio.Network.Interfaces
{
    /// <summary>
    /// Implemented by a model that restricts some of its remote entities (e.g. firmware too old for the link they use):
    /// a restricted remote entity is marked as not supported, and may be updated to lift the restriction.
    /// </summary>
    public interface IRemoteEntityRestricted
    {
        /// <summary>
        /// Whether <paramref name="entity"/> is restricted.
        /// </summary>
        bool IsRemoteEntityRestricted(RemoteEntity entity);

        /// <summary>
        /// Updates the restricted <paramref name="entity"/>; true when the update succeeded.
        /// </summary>
        bool UpdateRestrictedRemoteEntity(RemoteEntity entity);
    }
}
