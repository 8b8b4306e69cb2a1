using System.Net;
using DalroVio.Network.Abstraction;

namespace DalroVio.Audio.Protocols.EasyProtocol.Messages.Responses;

/// <summary>
/// The settings of the device's network interfaces: six lines an interface (id, MAC, mode,
/// address, mask, gateway).
/// </summary>
public class GetIpResponse : EasyIncomingMessage
{
    private const int LINES_PER_INTERFACE = 6;

    private readonly List<NetInterface> m_netInterfaces = new();

    public IReadOnlyList<NetInterface> NetInterfaces => m_netInterfaces;

    public GetIpResponse(byte[] buffer, int offset, int count) : base(6, buffer, offset, count)
    {
    }

    /// <summary>
    /// Rejects a reply with no interface or with an incomplete one. An empty id is read as none, a
    /// mode that does not parse as none, an address that does not parse as IPAddress.None.
    /// </summary>
    protected override bool DecodeParameters(string[] parameters)
    {
        if (parameters.Length == 0 || parameters.Length % LINES_PER_INTERFACE != 0) return false;

        for (var i = 0; i < parameters.Length; i += LINES_PER_INTERFACE)
        {
            m_netInterfaces.Add(new NetInterface(
                string.IsNullOrEmpty(parameters[i]) ? null : parameters[i],
                parameters[i + 1],
                Enum.TryParse<NetworkRouting>(parameters[i + 2], true, out var mode) ? mode : null,
                parseAddress(parameters[i + 3]),
                parseAddress(parameters[i + 4]),
                parseAddress(parameters[i + 5])));
        }

        return base.DecodeParameters(parameters);
    }

    private static IPAddress parseAddress(string text)
    {
        return IPAddress.TryParse(text, out var address) ? address : IPAddress.None;
    }

    /// <summary>
    /// One network interface of the device.
    /// </summary>
    public class NetInterface
    {
        public IPAddress Gateway { get; }

        public string? InterfaceId { get; }

        public IPAddress Ip { get; }

        public string Mac { get; }

        public NetworkRouting? Mode { get; }

        public IPAddress NetMask { get; }

        public NetInterface(string? interfaceId, string mac, NetworkRouting? mode, IPAddress ip, IPAddress netMask, IPAddress gateway)
        {
            InterfaceId = interfaceId;
            Mac = mac;
            Mode = mode;
            Ip = ip;
            NetMask = netMask;
            Gateway = gateway;
        }
    }
}
