using System.Net;

namespace DalroVio.Audio.Common.Flexa.Commands
{
    /// <summary>
    /// Addresses of the device's Wi-Fi access point: its own static address and the range its
    /// DHCP server hands out.
    /// </summary>
    public class AccessPointConfig
    {
        public IPAddress IPAddress { get; set; }
        public IPAddress SubnetMask { get; set; }
        public IPAddress Gateway { get; set; }
        public IPAddress DhcpFrom { get; set; }
        public IPAddress DhcpTo { get; set; }
    }
}
