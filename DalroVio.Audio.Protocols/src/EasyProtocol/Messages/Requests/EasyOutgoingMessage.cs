using System.Text;
using DalroVio.Audio.Common.InstallSys.Discovery;
using DalroVio.Extensions;
using DalroVio.Network.Abstraction;
using DalroVio.Network.Interfaces;
using DalroVio.Network.Messages;

namespace DalroVio.Audio.Protocols.EasyProtocol.Messages.Requests;

/// <summary>
/// A request frame, written as the install-sys discovery writes its own: sender MAC, destination
/// MAC, command id and the parameters, one a line, then the message id as the TAG line, ended by
/// a zero byte. The device echoes the TAG in its reply, which pairs the two.
/// </summary>
public abstract class EasyOutgoingMessage : RequestMessage, IRequireLinkManagerMessage
{
    public string CommandId { get; }

    public string DestinationMacAddress { get; }

    public sealed override string MessageId => CommandId;

    public override string ReferenceId => Tag.ToString();

    /// <summary>
    /// The MAC of the interface the link manager sends through, lower case; the broadcast MAC
    /// until a link manager gives one.
    /// </summary>
    public string SenderMacAddress { get; private set; } = EasyProtocolHandler.BROADCAST_MAC_ADDRESS;

    public int Tag { get; }

    public override TimeSpan Timeout => TimeSpan.FromMilliseconds(1000);

    protected EasyOutgoingMessage(string commandId, string destinationMacAddress, int messageId) : base(destinationMacAddress, 6, 3)
    {
        CommandId = commandId;
        DestinationMacAddress = destinationMacAddress;
        Tag = messageId;
    }

    /// <summary>
    /// The parameter lines of the command, in order.
    /// </summary>
    protected abstract IEnumerable<string> GetParameters();

    public override byte[] Encode()
    {
        var lines = new List<string> { SenderMacAddress, DestinationMacAddress, CommandId };
        lines.AddRange(GetParameters());
        lines.Add($"{DiscoveryKeys.TAG_KEY}={Tag}");
        return Encoding.ASCII.GetBytes(string.Join('\n', lines) + "\0");
    }

    public void GetInfosFromLinkManager(LinkManager linkManager)
    {
        if (linkManager is IEthernetLinkManager ethernet && !string.IsNullOrEmpty(ethernet.InterfaceMacAddress))
        {
            SenderMacAddress = ethernet.InterfaceMacAddress.ToLowerInvariant();
        }
    }

    public override string ToString()
    {
        return $"{{{CreationTime.ToANSIString()}}} [{CommandId}|{DestinationMacAddress}|{Tag}]";
    }
}
