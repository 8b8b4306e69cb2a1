/*
 * Describes a network read-back and converts each interface into NetInterfaceSettings. Ip, Netmask
 * and Gateway are parsed from nullable strings, and unparseable text becomes null. The top-level
 * Dns list is not read by the conversion, so callers must pass DNS addresses in themselves.
 */
using System.Collections.Generic;
using System.Net;
using DalroVio.Audio.Common;
using DalroVio.Network.Abstraction;

namespace DalroVio.Audio.Protocols.Http4221.Messages.Verso.Responses;

public record GetNetworkResponse(
    List<GetNetworkResponse.NetInterface> Interfaces,
    List<string> Dns,
    List<string> Ntp)
{
    public record NetInterface(
        int Id,
        int Mode,
        string? Ip,
        string? Netmask,
        string? Gateway,
        string Name,
        string Mac,
        int Link,
        int LinkSpeed)
    {
        public NetInterfaceSettings ToNetInterfaceSettings(List<IPAddress>? dns = null)
        {
            return new NetInterfaceSettings(
                (NetworkRouting) Mode,
                IPAddress.TryParse(Ip, out var ipAddress) ? ipAddress : null,
                IPAddress.TryParse(Netmask, out var netmask) ? netmask : null,
                Gateway == string.Empty ? IPAddress.Any : IPAddress.TryParse(Gateway, out var gateway) ? gateway : null,
                dns?.FirstOrDefault()
            ) { DnsServers = dns };
        }
    }
}
