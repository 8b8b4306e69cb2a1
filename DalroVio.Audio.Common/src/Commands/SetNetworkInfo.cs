using System.Net;
using DalroVio.Entities;
using DalroVio.Network.Abstraction;

namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// Command to set network data
    /// </summary>
    public class SetNetworkInfo : Command, IConfigureIpAddressCommand
    {
        /// <summary>
        /// Build a command to configure the device network address
        /// </summary>
        public SetNetworkInfo(NetworkRouting addressingConfiguration, IPAddress? ipAddress = null, IPAddress? subnetMask = null, IPAddress? gateway = null, string? interfaceId = null)
        {
            // Every address argument may be null. Nothing here checks that a manual routing comes
            // with an address, mask or gateway, so that pairing is left to whoever consumes the
            // command.
            AddressingConfiguration = addressingConfiguration;
            IPAddress = ipAddress;
            SubnetMask = subnetMask;
            Gateway = gateway;
            InterfaceId = interfaceId;
        }

        /// <summary>
        /// Addressing configuration (Automatic address or Manual address) to be sent to the device
        /// </summary>
        public NetworkRouting AddressingConfiguration { get; }

        /// <summary>
        /// Ip address to be sent to the device
        /// </summary>
        public IPAddress? IPAddress { get; }

        /// <summary>
        /// Subnet mask to be sent to the device
        /// </summary>
        public IPAddress? SubnetMask { get; }

        /// <summary>
        /// Gateway to be sent to the device
        /// </summary>
        public IPAddress? Gateway { get; }
        
        /// <summary>
        /// Id of the interface to configure (if null the interface is the Id of the interface on which the command is sent
        /// </summary>
        public string? InterfaceId { get; }
    }
}
