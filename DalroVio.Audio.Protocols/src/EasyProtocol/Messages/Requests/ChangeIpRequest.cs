using System.Net;

namespace DalroVio.Audio.Protocols.EasyProtocol.Messages.Requests;

/// <summary>
/// Sets the address, mask and gateway of the device, one a line as the install-sys discovery
/// sends them; empty lines ask for DHCP. The interface id, when given, follows them.
/// </summary>
public class ChangeIpRequest : EasyOutgoingMessage
{
    /// <summary>
    /// The command id the install-sys discovery sends (InstSysDiscoveryManager.CHANGE_IP_REQ_COMMAND_ID).
    /// </summary>
    public const string COMMAND_ID = "CHANGEIPREQ";

    public IPAddress? Gateway { get; }

    /// <summary>
    /// The interface to configure; null for the one the request reaches the device through.
    /// </summary>
    public string? InterfaceId { get; }

    public IPAddress? Ip { get; }

    public IPAddress? NetMask { get; }

    public ChangeIpRequest(string macAddress, int messageId, IPAddress? ip, IPAddress? netMask, IPAddress? gateway, string? interfaceId) : base(COMMAND_ID, macAddress, messageId)
    {
        Ip = ip;
        NetMask = netMask;
        Gateway = gateway;
        InterfaceId = interfaceId;
    }

    protected override IEnumerable<string> GetParameters()
    {
        yield return Ip?.ToString() ?? string.Empty;
        yield return NetMask?.ToString() ?? string.Empty;
        yield return Gateway?.ToString() ?? string.Empty;
        if (InterfaceId != null)
        {
            yield return InterfaceId;
        }
    }
}
