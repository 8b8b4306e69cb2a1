using DalroVio.Audio.Common.InstallSys.Statuses;

namespace DalroVio.Audio.Common.InstallSys
{
    /// <summary>
    /// Conversions of the installation-system amplifier's own messages (the server's are in ServerConversionHelper).
    /// </summary>
    public static class AmplifierConversionHelper
    {
        /// <summary>
        /// The amplifier's configuration as a ConfigurationStatus: its id and deploy mode.
        /// </summary>
        public static ConfigurationStatus ToArmonia(this Project4221.Proto.Amplifier.pbConfiguration me) => new ConfigurationStatus
        {
            Id = me.Id,
            DeployWithServer = me.DeployWithServer
        };
    }
}
