/*
 * Wraps a decoded PBusXIncomingMessage with the handler and the byte range it was decoded from, so
 * the message travels alongside the raw frame.
 */
using DalroVio.Network;
using DalroVio.Audio.Protocols.PBusX.Messages.Responses;

namespace DalroVio.Audio.Protocols.PBusX.Messages
{
    public class PBusXHandleableEntry
        : HandleableEntry
    {
        public PBusXIncomingMessage Message { get; }

        public PBusXHandleableEntry(
            IProtocolHandler handler,
            byte[] data,
            int offset,
            int count,
            PBusXIncomingMessage message)
            : base(handler, data, offset, count) => Message = message;
    }
}
