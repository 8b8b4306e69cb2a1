/*
 * Implements a zero-byte-framed text protocol for audio devices on Ethernet links. Slice splits
 * received bytes into frames and parses each as a generic EasyIncomingMessage. It keeps only
 * frames sent to this interface's MAC or BROADCAST_MAC_ADDRESS that are not DISCOVERYREQ and whose
 * protocol id, if present, matches Version. Translate then re-parses each kept frame into a
 * specific message type chosen by command id. The Convert overloads turn commands into outgoing
 * requests, and incoming replies into operations. Both use registries that the constructor fills
 * once, keyed by command type or command id.
 */
using System.Diagnostics.CodeAnalysis;
using System.Net.NetworkInformation;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Protocols.EasyProtocol.Messages;
using DalroVio.Audio.Protocols.EasyProtocol.Messages.Requests;
using DalroVio.Audio.Protocols.EasyProtocol.Messages.Responses;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Network;
using DalroVio.Network.Abstraction;
using DalroVio.Network.Messages;

namespace DalroVio.Audio.Protocols.EasyProtocol;

public abstract class EasyProtocolHandler : IProtocolHandler
{
    public const string BROADCAST_MAC_ADDRESS = "00:00:00:00:00:00";

    /// <summary>
    /// The outgoing argument is the request that this incoming message answers. Convert passes it
    /// through an `as` cast, so it is null when no EasyOutgoingMessage was given.
    /// </summary>
    public delegate IEnumerable<Operation> IncomingMessageHandler(EasyOutgoingMessage? outgoing, EasyIncomingMessage incoming);

    public delegate IEnumerable<OutgoingMessage> CommandHandler(ConversionContext context, Command command);

    public delegate EasyIncomingMessage IncomingDataHandler(byte[] buffer, int offset, int count);

    /// <summary>
    /// Static, so every handler instance hands out this same one-element array from
    /// GetDiscoveryMessages.
    /// </summary>
    private static readonly OutgoingMessage[] m_discoveryMessageEth = { new DiscoveryRequest(BROADCAST_MAC_ADDRESS, 0) };
    private readonly OutgoingMessage[] m_noDiscoveryMessages = Array.Empty<OutgoingMessage>();

    private readonly Dictionary<Type, CommandHandler> m_commandsRegistry;
    private readonly Dictionary<string, IncomingDataHandler> m_messagesRegistry;
    private readonly Dictionary<string, IncomingMessageHandler> m_operationsRegistry;

    public abstract string Name { get; }
    public abstract int Version { get; }

    public abstract bool Supports(LinkManager manager);

    /// <summary>
    /// The two string-keyed registries must use the same command ids: Translate picks the parser
    /// and Convert picks the operation from the same CommandId. Registering an id twice makes
    /// Dictionary.Add throw, which aborts construction.
    /// </summary>
    protected EasyProtocolHandler()
    {
        m_messagesRegistry = new ();
        m_operationsRegistry = new ();
        m_commandsRegistry = new ();

        m_messagesRegistry.Add("DISCOVERYRESP", getDiscoveryResponse);
        m_messagesRegistry.Add(BlinkResponse.COMMAND_ID, getBlinkResponse);
        m_messagesRegistry.Add(ChangeIpResponse.COMMAND_ID, getChangeIpResponse);
        m_messagesRegistry.Add("GETIPRESP", getGetIpResponse);
        m_messagesRegistry.Add("IDENTIFYREQ", getIdentifyIncomingRequest);

        m_commandsRegistry.Add(typeof(Blink), handleBlinkCommand);
        m_commandsRegistry.Add(typeof(GetNetworkInfo), handleGetNetworkInfoCommand);
        m_commandsRegistry.Add(typeof(SetNetworkInfo), handleSetNetworkInfoCommand);

        m_operationsRegistry.Add("DISCOVERYRESP", handleDiscoveryResponse);
        m_operationsRegistry.Add("IDENTIFYREQ", handleCallOperation);
        m_operationsRegistry.Add(BlinkResponse.COMMAND_ID, handleSimpleOperation);
        m_operationsRegistry.Add(ChangeIpResponse.COMMAND_ID, handleSetNetworkInfoOperation);
        m_operationsRegistry.Add("GETIPRESP", handleGetNetworkInfoOperation);
    }

    private EasyIncomingMessage getBlinkResponse(byte[] buffer, int offset, int count)
    {
        return new BlinkResponse(buffer, offset, count);
    }

    private EasyIncomingMessage getChangeIpResponse(byte[] buffer, int offset, int count)
    {
        return new ChangeIpResponse(buffer, offset, count);
    }

    private EasyIncomingMessage getDiscoveryResponse(byte[] buffer, int offset, int count)
    {
        return new DiscoveryResponse(buffer, offset, count);
    }

    private EasyIncomingMessage getGetIpResponse(byte[] buffer, int offset, int count)
    {
        return new GetIpResponse(buffer, offset, count);
    }

    private EasyIncomingMessage getIdentifyIncomingRequest(byte[] buffer, int offset, int count)
    {
        return new IdentifyIncomingRequest(buffer, offset, count);
    }

    private IEnumerable<OutgoingMessage> handleBlinkCommand(ConversionContext context, Command command)
    {
        // This cast holds because Convert only reaches this handler when the command's runtime
        // type is exactly Blink.
        var blink = (Blink)command;
        yield return new BlinkRequest(context.RemoteEntity.MacAddress, context.GetUniqueMessageId(), blink.TurnOff);
    }

    private IEnumerable<Operation> handleCallOperation(EasyOutgoingMessage? outgoing, EasyIncomingMessage incoming)
    {
        // There are three outcomes: a valid message with Identify set yields CallOperation, a
        // valid message without it yields nothing, and an invalid message yields a rejection.
        if (incoming.IsValid)
        {
            if (((IdentifyIncomingRequest)incoming).Identify)
            {
                yield return new CallOperation();
            }
        }
        else
        {
            yield return new ReportReject("Received message is not valid");
        }
    }

    private IEnumerable<Operation> handleDiscoveryResponse(EasyOutgoingMessage? outgoing, EasyIncomingMessage incoming)
    {
        // A sender MAC that PhysicalAddress cannot parse becomes a rejection instead of an
        // exception.
        if (PhysicalAddress.TryParse(((DiscoveryResponse)incoming).SenderMacAddress, out var mac))
        {
            yield return new MacAddressOperation(mac);
        }
        else
        {
            yield return new ReportReject("Invalid MAC address");
        }
    }

    private IEnumerable<OutgoingMessage> handleGetNetworkInfoCommand(ConversionContext context, Command command)
    {
        yield return new GetIpRequest(context.RemoteEntity.MacAddress, context.GetUniqueMessageId());
    }

    private IEnumerable<Operation> handleGetNetworkInfoOperation(EasyOutgoingMessage? outgoing, EasyIncomingMessage incoming)
    {
        var r = (GetIpResponse)incoming;
        // Yields one UpdateNetworkInfo per reported interface, so an empty interface list yields
        // no operations. The interface MAC stands in when InterfaceId is null, and a missing Mode
        // becomes the enum's default value.
        foreach (var netInterface in r.NetInterfaces)
        {
            yield return new UpdateNetworkInfo(netInterface.InterfaceId ?? netInterface.Mac, netInterface.Mode.GetValueOrDefault(), netInterface.Ip, netInterface.NetMask, netInterface.Gateway);
        }
    }

    private IEnumerable<OutgoingMessage> handleSetNetworkInfoCommand(ConversionContext context, Command command)
    {
        var setCommand = (SetNetworkInfo)command;

        // For DHCP the address, mask and gateway are sent as null, so only the interface id
        // travels with the request.
        if (setCommand.AddressingConfiguration == NetworkRouting.Dhcp)
        {
            yield return new ChangeIpRequest(context.RemoteEntity.MacAddress, context.GetUniqueMessageId(), null, null, null, setCommand.InterfaceId);
        }
        else
        {
            yield return new ChangeIpRequest(context.RemoteEntity.MacAddress, context.GetUniqueMessageId(), setCommand.IPAddress, setCommand.SubnetMask, setCommand.Gateway, setCommand.InterfaceId);
        }
    }

    private IEnumerable<Operation> handleSetNetworkInfoOperation(EasyOutgoingMessage? outgoing, EasyIncomingMessage incoming)
    {
        var r = (ChangeIpResponse)incoming;
        // The interface id comes from the ChangeIpRequest that triggered this reply. If there is
        // none, it falls back to the replying device's MAC.
        var id = (outgoing as ChangeIpRequest)?.InterfaceId ?? r.SenderMacAddress;
        // ChangeIpResponse stores IPAddress.None for an address it cannot parse, so such a reply
        // is also reported as DHCP.
        var mode = Equals(r.Ip, System.Net.IPAddress.None) ? NetworkRouting.Dhcp : NetworkRouting.Static;
        yield return new UpdateNetworkInfo(id, mode, r.Ip, r.NetMask, r.Gateway);
    }

    private IEnumerable<Operation> handleSimpleOperation(EasyOutgoingMessage? outgoing, EasyIncomingMessage incoming)
    {
        if (incoming.IsValid)
        {
            yield return new ReportAccept();
        }
        else
        {
            yield return new ReportReject("Received message is not valid");
        }
    }

    /// <summary>
    /// Looks up the exact runtime type, so a type derived from a registered command finds no
    /// handler unless an override maps it.
    /// </summary>
    protected virtual bool TryGetCommandHandler(ConversionContext context, Type commandType, [MaybeNullWhen(false)] out CommandHandler callback)
    {
        return m_commandsRegistry.TryGetValue(commandType, out callback);
    }

    #region Implementation of IProtocolHandler

    public Delegate AddCustomHandler(Enum registryIdentifier, object o, Delegate commandHandlerCallback)
    {
        throw new NotSupportedException();
    }

    /// <inheritdoc/>
    public IEnumerable<OutgoingMessage> Convert(ConversionContext context, Command command)
    {
        var type = command.GetType();
        // Commands with no registered handler produce no messages rather than an error.
        if (!TryGetCommandHandler(context, type, out var handler))
            yield break;

        foreach (var m in handler(context, command))
        {
            yield return m;
        }
    }

    /// <inheritdoc/>
    public virtual IEnumerable<Operation> Convert(ConversionContext context, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
    {
        // Incoming messages that are not EasyIncomingMessage, or whose command id is unregistered,
        // produce no operations.
        if (incomingMessage is not EasyIncomingMessage m) yield break;
        if (!m_operationsRegistry.TryGetValue(m.CommandId, out var f)) yield break;
        foreach (var o in f(outgoingMessage as EasyOutgoingMessage, m))
            yield return o;
    }

    /// <inheritdoc/>
    public virtual IEnumerable<Operation> Convert(ConversionContext context, params ConversionEntry[] entries)
    {
        // Entries are converted in order, and their operations are concatenated into one sequence.
        foreach (var t in entries)
        {
            foreach (var o in Convert(context, t.OutgoingMessage, t.IncomingMessage))
                yield return o;
        }
    }

    /// <inheritdoc/>
    public ConversionContext CreateConversionContext(RemoteEntity entity)
    {
        return new ConversionContext(entity);
    }

    /// <inheritdoc/>
    public OutgoingMessage GetDiscoveryMessage(RemoteEntity entity, LinkManager manager)
    {
        return new DiscoveryRequest(entity.MacAddress, 323);
    }

    /// <inheritdoc/>
    public OutgoingMessage[] GetDiscoveryMessages(ProtocolManager protocolManager, LinkManager manager)
    {
        // When the link manager is unsupported, the empty array means no discovery is sent on that
        // link.
        return Supports(manager) ? m_discoveryMessageEth : m_noDiscoveryMessages;
    }

    /// <inheritdoc/>
    public OutgoingMessage GetProbeMessage(RemoteEntity entity, LinkManager manager)
    {
        return new DiscoveryRequest(entity.MacAddress, 324);
    }

    /// <inheritdoc/>
    public virtual HandleableEntry[] Slice(Link link, byte[] buffer, int offset, int count)
    {
        // Example: "AB\0CD\0E" with offset 0 and count 7 gives frames [0,3) and [3,6), each
        // including its terminating zero. Scanning from 6 finds no zero, so the trailing "E" is
        // not returned.
        var r = new List<HandleableEntry>();
        var scan = offset;
        do
        {
            // The search is bounded to the bytes left in the caller's window, so it never reads
            // past offset + count.
            var i = Array.IndexOf(buffer, (byte)0, scan, offset + count - scan);
            if (i is -1) break;
            var length = i + 1 - scan;

            try
            {
                var msg = new EasyIncomingMessage(0, buffer, scan, length);
                if (!string.IsNullOrWhiteSpace(msg.SenderMacAddress) && !string.IsNullOrWhiteSpace(msg.DestinationMacAddress) && !string.IsNullOrWhiteSpace(msg.CommandId))
                {
                    // A link manager that is not IEthernetLinkManager throws here. The catch below
                    // handles it, so only this frame is dropped.
                    var mac = ((IEthernetLinkManager)link.Manager).InterfaceMacAddress;
                    var destVal = msg.DestinationMacAddress;
                    // Comparison ignores case. DISCOVERYREQ frames are dropped even when addressed
                    // to this interface.
                    if (destVal.EqualsAny(StringComparison.OrdinalIgnoreCase, mac, BROADCAST_MAC_ADDRESS) && msg.CommandId != "DISCOVERYREQ")
                    {
                        // A frame without a protocol id is accepted. One with an id is kept only
                        // if the id equals Version as a string.
                        if (!msg.TryGetProtocolId(out var protocol) || protocol == Version.ToString())
                            r.Add(new EasyProtocolHandleableEntry(this, buffer, scan, length, msg));
                    }
                }
                else if (LogManager.DeepNetworkTrace)
                {
                    LogManager.WriteNetworkTrace($"{link} Message ignored because its for some parameters are invalid {msg.SenderMacAddress} {msg.DestinationMacAddress} {msg.CommandId}");
                }
            }
            catch (Exception e)
            {
                // Any parse failure drops just this frame. The scan still advances by length
                // afterwards, so later frames in the buffer are still examined.
                if (LogManager.DeepNetworkTrace)
                {
                    LogManager.WriteNetworkTrace($"{link} Message ignored because of an exception {e.GetLogMessage()}");
                }
            }

            scan += length;
        } while (scan < offset + count);

        return r.ToArray();
    }

    /// <inheritdoc/>
    public virtual IncomingMessage Translate(Link link, HandleableEntry entry)
    {
        if (entry is EasyProtocolHandleableEntry protocolEntry)
        {
            // Known command ids are parsed again from the same bytes into their specific type.
            // Unknown ids reuse the generic message that Slice already built.
            return m_messagesRegistry.TryGetValue(protocolEntry.Message.CommandId, out var f) ? f(protocolEntry.Data, protocolEntry.Offset, protocolEntry.Count) : protocolEntry.Message;
        }

        // Entries produced by other handlers are parsed here as generic messages.
        return new EasyIncomingMessage(0, entry.Data, entry.Offset, entry.Count);
    }

    #endregion
}
