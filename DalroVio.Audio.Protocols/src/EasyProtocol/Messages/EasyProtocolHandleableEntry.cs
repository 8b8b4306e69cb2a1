/*
 * Keeps the raw bytes and owning handler of one frame together with the EasyIncomingMessage parsed
 * from it, so Translate can reuse or re-parse it.
 */
using DalroVio.Audio.Protocols.EasyProtocol.Messages.Responses;
using DalroVio.Network;

namespace DalroVio.Audio.Protocols.EasyProtocol.Messages;

public class EasyProtocolHandleableEntry : HandleableEntry
{
    public EasyIncomingMessage Message { get; }

    public EasyProtocolHandleableEntry(IProtocolHandler handler, byte[] data, int offset, int count, EasyIncomingMessage message) : base(handler, data, offset, count)
    {
        Message = message;
    }
}
