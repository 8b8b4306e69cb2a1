using DalroVio.Entities;

namespace DalroVio.Audio.Common.Verso.Commands
{
    /// <summary>
    /// Asks a Verso for the settings of its network interfaces and its NTP servers.
    /// </summary>
    public class GetNetworkingConfigurationCommand : Command
    {
    }
}
