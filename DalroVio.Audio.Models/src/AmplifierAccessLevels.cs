using DalroVio.Security;

namespace DalroVio.Audio.Models
{
    /// <summary>
    /// Access levels checked on the amplifier parts through the access manager.
    /// </summary>
    public static class AmplifierAccessLevels
    {
        /// <summary>
        /// Editing the parameters of a module, remotely or locally: write access.
        /// </summary>
        public const int RemoteOrLocalParams = (int)AccessManager.AccessRightsEnum.Write;
    }
}
