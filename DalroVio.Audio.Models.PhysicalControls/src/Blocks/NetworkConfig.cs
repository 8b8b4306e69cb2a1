using System.Net;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Operations;
using DalroVio.Entities;
using DalroVio.Network.Abstraction;

namespace DalroVio.Audio.Models.PhysicalControls.Blocks
{
    /// <summary>
    /// The network settings a wall panel reports: addressing mode, address, mask and gateway, as the last
    /// UpdateNetworkInfo operation gave them. Each change raises PropertyChanged under the property's name.
    /// </summary>
    public class NetworkConfig : BlockBase
    {
        private IPAddress m_gateway;
        private IPAddress m_ip;
        private NetworkRouting m_networkMode;
        private IPAddress m_subnet;

        public IPAddress Gateway
        {
            get { return m_gateway; }
            private set
            {
                if (Equals(m_gateway, value))
                    return;

                m_gateway = value;
                OnPropertyChanged(nameof(Gateway));
            }
        }

        public IPAddress IP
        {
            get { return m_ip; }
            private set
            {
                if (Equals(m_ip, value))
                    return;

                m_ip = value;
                OnPropertyChanged(nameof(IP));
            }
        }

        public NetworkRouting NetworkMode
        {
            get { return m_networkMode; }
            private set
            {
                if (m_networkMode == value)
                    return;

                m_networkMode = value;
                OnPropertyChanged(nameof(NetworkMode));
            }
        }

        public IPAddress Subnet
        {
            get { return m_subnet; }
            private set
            {
                if (Equals(m_subnet, value))
                    return;

                m_subnet = value;
                OnPropertyChanged(nameof(Subnet));
            }
        }

        public NetworkConfig(IComponentContainer parent)
            : base("network", parent)
        {
        }

        /// <summary>
        /// Takes the reported settings; the operation is always handled.
        /// </summary>
        public bool OnUpdateNetworkInfo(UpdateNetworkInfo operation)
        {
            NetworkMode = operation.AddressingConfiguration;
            IP = operation.IPAddress;
            Subnet = operation.SubnetMask;
            Gateway = operation.Gateway;
            return true;
        }
    }
}
