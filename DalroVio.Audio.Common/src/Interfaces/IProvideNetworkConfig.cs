/*
 * Network configuration per port protocol. It lists the available protocols with their features,
 * applies IP settings for one protocol and returns success, and holds a settable hypothetical IP.
 * It can also refresh networking information and tells whether ports are used instead of
 * protocols.
 */
using DalroVio.Audio.Common.Enums;
using DalroVio.Network;
using System.Collections.Generic;
using System.Net;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideNetworkConfig : IProvideNetworkApplying
    {
        IReadOnlyDictionary<PortProtocol, PortProtocolFeatures> AvailablePortProtocols { get; }

        IPAddress HypotheticalIP { get; set; }
        
        bool SetIPConfiguration(PortProtocol protocol, NetInterfaceSettings netInterfaceSettings);

        bool UsesPortsInsteadOfProtocols { get; }
        void RefreshNetworkingInfos();
    }
}
