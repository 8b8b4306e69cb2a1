/*
 * Operation that carries a network interface id, its addressing mode, and optional IP address,
 * subnet mask and gateway, all set once in the constructor.
 */
using DalroVio.Entities;
using DalroVio.Network.Abstraction;
using System.Net;

namespace DalroVio.Audio.Common.Operations
{
    public class UpdateNetworkInfo : Operation
    {
        public NetworkRouting AddressingConfiguration { get; }
        public IPAddress IPAddress { get; }
        public IPAddress SubnetMask { get; }
        public IPAddress Gateway { get; }
        public string InterfaceId { get; }

        /// <summary>
        /// The three address arguments default to null, so a caller that passes only the interface
        /// id and routing mode gets null addresses. The interface id comes first here, but its
        /// property is declared last.
        /// </summary>
        public UpdateNetworkInfo(string interfaceId, NetworkRouting addressingConfiguration, IPAddress ipAddress = null, IPAddress subnetMask = null, IPAddress gateway = null)
        {
            AddressingConfiguration = addressingConfiguration;
            IPAddress = ipAddress;
            SubnetMask = subnetMask;
            Gateway = gateway;
            InterfaceId = interfaceId;
        }
    }
}
