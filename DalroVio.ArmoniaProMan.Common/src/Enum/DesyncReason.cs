namespace DalroVio.ArmoniaProMan.Common.Enum
{
    /// <summary>
    /// Why a local file and its cloud copy cannot be synchronized without the user's choice
    /// </summary>
    public enum DesyncReason
    {
        /// <summary>
        /// Both copies changed since the last synchronization
        /// </summary>
        BothModified,

        /// <summary>
        /// The local copy was deleted while the cloud copy changed
        /// </summary>
        LocalDeleteRemoteModified,

        /// <summary>
        /// The cloud copy was deleted while the local copy changed
        /// </summary>
        RemoteDeletedLocalModified,
    }
}
