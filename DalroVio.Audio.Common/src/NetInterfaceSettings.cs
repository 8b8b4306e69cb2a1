using DalroVio.Network.Abstraction;
using System;
using System.Collections.Generic;
using System.Net;

namespace DalroVio.Audio.Common;

/// <summary>
/// Immutable once constructed, so a single instance can be shared between commands.
/// </summary>
public class NetInterfaceSettings
{
    private readonly IReadOnlyList<IPAddress> m_dnsServers;

    public NetworkRouting AddressingConfiguration { get; }
    public IPAddress Dns { get; }

    /// <summary>
    /// Every DNS server, in order of preference, where the settings carry more than one (DalroVio.Audio.Models.PhysicalControls's Verso cloud interface
    /// sends a primary and a secondary); otherwise the one in Dns, or none.
    /// </summary>
    public IReadOnlyList<IPAddress> DnsServers
    {
        get => m_dnsServers ?? (Dns == null ? Array.Empty<IPAddress>() : new[] { Dns });
        init => m_dnsServers = value;
    }
    public IPAddress Gateway { get; }
    public IPAddress Ip { get; }
    public IPAddress SubnetMask { get; }

    /// <summary>
    /// Values are stored exactly as passed, with no check against the addressing mode; any address
    /// left out remains null in its read-only property.
    /// </summary>
    public NetInterfaceSettings(
        NetworkRouting addressingConfiguration,
        IPAddress? ip = null,
        IPAddress? subnetMask = null,
        IPAddress? gateway = null,
        IPAddress? dns = null)
    {
        AddressingConfiguration = addressingConfiguration;
        Ip = ip;
        SubnetMask = subnetMask;
        Gateway = gateway;
        Dns = dns;
    }
}
