/*
 * Carries a parsed HTTP response next to the base entry's handler and byte range, so handlers can
 * read both the raw bytes and the parsed message.
 */
using DalroVio.Network;
using DalroVio.Network.Abstraction.Http;
using System.Text.Json.Serialization;

namespace DalroVio.Audio.Protocols.Http4221.Messages;

public class HttpHandleableEntry : HandleableEntry
{
    public HttpIncomingMessage Message
    {
        get;
    }

    public HttpHandleableEntry(IProtocolHandler handler, byte[] data, int offset, int count, HttpIncomingMessage message) : base(handler, data, offset, count)
    {
        Message = message;
    }
}
