using DalroVio.Network.Abstraction;
using System.Net;

namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// A board or unit holding its own network configuration (addressing mode and current addresses),
    /// which can be changed with SetIPConfiguration.
    /// </summary>
    public interface IHaveNetworkConfig
    {
        NetworkRouting NetworkMode { get; }

        IPAddress IP { get; }

        IPAddress HypotheticalIP { get; set; }

        IPAddress Subnet { get; }

        IPAddress Gateway { get; }

        void SetIPConfiguration(NetworkRouting networkMode = NetworkRouting.DHCP, IPAddress ip = null, IPAddress subnet = null, IPAddress gateway = null);
    }
}
