using DalroVio.Security;

namespace DalroVio.Audio.Models
{
    /// <summary>
    /// Operations checked on a channel through the access manager.
    /// </summary>
    public static class OperationType
    {
        /// <summary>
        /// Editing the channel: write access.
        /// </summary>
        public const int Write = (int)AccessManager.AccessRightsEnum.Write;
    }
}
