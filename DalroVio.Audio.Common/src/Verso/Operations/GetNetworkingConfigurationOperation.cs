using DalroVio.Entities;

namespace DalroVio.Audio.Common.Verso.Operations
{
    /// <summary>
    /// The network settings a Verso reports: its first interface (Eth0), its cloud interface (Enp1S0) and its NTP
    /// servers (separated by spaces); a part it did not report stays null.
    /// </summary>
    public class GetNetworkingConfigurationOperation : Operation
    {
        public NetInterfaceSettings Eth0 { get; set; }

        public NetInterfaceSettings Enp1S0 { get; set; }

        public string NTP { get; set; }
    }
}
