/*
 * Bridges HTTP traffic into the EasyProtocol pipeline. Slice scans a received buffer for frames
 * that start with SOH and end with STX. It parses each frame as an HTTP or websocket message and
 * keeps the frames that carry JSON content. Bytes left after the last complete frame go to the
 * base slicer. Translate unwraps those entries back into messages. Convert routes HTTP replies and
 * events to callbacks that subclasses register by command id, and it falls back to the base
 * behaviour otherwise. Subclasses fill both registries through RegisterCommand and
 * RegisterHttpOperation.
 */
using DalroVio.Audio.Protocols.EasyProtocol;
using DalroVio.Audio.Protocols.Http4221.Messages;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Network;
using DalroVio.Network.Abstraction;
using DalroVio.Network.Abstraction.Http;
using DalroVio.Network.Messages;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Protocols.Http4221;

public abstract class HttpProtocolHandler : EasyProtocolHandler
{
    /// <summary>
    /// When the incoming message is an event with no matching request, Convert passes null as
    /// outgoing.
    /// </summary>
    public delegate IEnumerable<Operation> HttpIncomingMessageHandler(HttpOutgoingMessage outgoing, HttpIncomingMessage incoming);

    private readonly Dictionary<Type, CommandHandler> m_commandsRegistry;
    private readonly Dictionary<string, HttpIncomingMessageHandler> m_httpOperationsRegistry;

    protected HttpProtocolHandler()
    {
        m_httpOperationsRegistry = new Dictionary<string, HttpIncomingMessageHandler>();
        m_commandsRegistry = new Dictionary<Type, CommandHandler>();
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException if the same command type is registered twice.
    /// </summary>
    protected void RegisterCommand(Type type, CommandHandler handler)
    {
        m_commandsRegistry.Add(type, handler);
    }

    /// <summary>
    /// Registering the same command id twice throws ArgumentException.
    /// </summary>
    protected void RegisterHttpOperation(string commandId, HttpIncomingMessageHandler handler)
    {
        m_httpOperationsRegistry.Add(commandId, handler);
    }

    /// <summary>
    /// A handler registered here takes precedence over any handler the base class would supply for
    /// the same type.
    /// </summary>
    protected override bool TryGetCommandHandler(ConversionContext context, Type commandType, out CommandHandler? callback)
    {
        if (m_commandsRegistry.TryGetValue(commandType, out callback))
            return true;

        return base.TryGetCommandHandler(context, commandType, out callback);
    }

    public override IEnumerable<Operation> Convert(ConversionContext context, OutgoingMessage? outgoingMessage, IncomingMessage incomingMessage)
    {
        var http = outgoingMessage as HttpOutgoingMessage;
        if (http != null || incomingMessage is IEventMessage)
        {
            if (incomingMessage is HttpIncomingMessage httpIncoming)
            {
                // For a reply, the id comes from the request's HTTP method and URL format. For an
                // event without a request, it is the message's own id.
                var commandId = http != null ? HttpRequests.GetCommandId(http.HttpMethod, http.UrlFormat) : httpIncoming.MessageId;
                // An unregistered id produces no operations, and the base Convert is not consulted
                // in that case.
                if (!m_httpOperationsRegistry.TryGetValue(commandId, out var callback))
                    yield break;

                foreach (var operation in callback(http!, httpIncoming))
                    yield return operation;

                yield break;
            }
        }

        // Reached for non-HTTP messages, and for HTTP requests or events whose reply is not an
        // HttpIncomingMessage.
        foreach (var operation in base.Convert(context, outgoingMessage, incomingMessage))
            yield return operation;
    }

    public override HandleableEntry[] Slice(Link link, byte[] buffer, int offset, int count)
    {
        var result = new List<HandleableEntry>();
        var index = offset;

        do
        {
            // The search is limited to the unread part of the window, from index to offset +
            // count.
            var startIndex = Array.IndexOf(buffer, HttpMessage.SOH, index, offset + count - index);

            if (startIndex == -1)
                break;

            var endIndex = Array.IndexOf(buffer, HttpMessage.STX, startIndex, offset + count - startIndex);

            if (endIndex == -1)
                break;

            // The frame includes both markers. For example, SOH at 10 and STX at 25 give length
            // 16.
            var length = endIndex + 1 - startIndex;

            try
            {
                // The four bytes after SOH hold the message type, read in machine byte order. A
                // short buffer or an unknown type throws, and the frame is skipped.
                var httpMessageType = (HttpMessageType)BitConverter.ToInt32(buffer, startIndex + 1);

                HttpIncomingMessage httpIncomingMessage = httpMessageType switch
                {
                    HttpMessageType.Http => new(0, buffer, startIndex, length),
                    HttpMessageType.Websocket => new HttpWebsocketIncomingMessage(0, buffer, startIndex, length),
                    _ => throw new ArgumentOutOfRangeException()
                };

                // Frames without JSON content are dropped silently, but scanning still moves past
                // them.
                if (!string.IsNullOrEmpty(httpIncomingMessage.JsonContent))
                    result.Add(new HttpHandleableEntry(this, buffer, startIndex, length, httpIncomingMessage));
            }
            catch (Exception ex)
            {
                ex.Log(LogMessageType.Error);
            }

            // Resumes after the STX byte, so a parse failure does not stop the frames that follow.
            index = endIndex + 1;
        } while (index < offset + count);

        // If no complete frame remains, index still points at the unconsumed bytes, and the base
        // slicer handles them. Zero bytes are passed when the whole window was consumed.
        result.AddRange(base.Slice(link, buffer, index, offset + count - index));

        return result.ToArray();
    }

    public override bool Supports(LinkManager manager)
    {
        return manager is HttpLinkManager;
    }

    public override IncomingMessage? Translate(Link link, HandleableEntry entry)
    {
        // Entries built by Slice already carry their parsed message, so it is returned without
        // re-parsing.
        if (entry is HttpHandleableEntry http)
            return http.Message;

        return base.Translate(link, entry);
    }
}
