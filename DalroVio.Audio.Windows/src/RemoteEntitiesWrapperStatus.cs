namespace DalroVio.Audio.Windows
{
    /// <summary>
    /// Describe the status of RemoteEntitiesWrapper.
    /// </summary>
    public enum RemoteEntitiesWrapperStatus
    {
        /// <summary>
        /// Behavior is Invalid.
        /// </summary>
        Partial,
        /// <summary>
        /// Behavior is Valid.
        /// </summary>
        Complete
    }
}
