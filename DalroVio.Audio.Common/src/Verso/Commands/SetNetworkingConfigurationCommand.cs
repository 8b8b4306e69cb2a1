using DalroVio.Entities;

namespace DalroVio.Audio.Common.Verso.Commands
{
    /// <summary>
    /// Applies network settings to a Verso: its first interface (Eth0), its cloud interface (Enp1S0) and its NTP
    /// servers (separated by spaces). A part left null is not changed.
    /// </summary>
    public class SetNetworkingConfigurationCommand : Command
    {
        public NetInterfaceSettings Eth0 { get; }

        public NetInterfaceSettings Enp1S0 { get; }

        public string NTP { get; }

        public SetNetworkingConfigurationCommand(NetInterfaceSettings eth0, NetInterfaceSettings enp1S0, string ntp)
        {
            Eth0 = eth0;
            Enp1S0 = enp1S0;
            NTP = ntp;
        }
    }
}
