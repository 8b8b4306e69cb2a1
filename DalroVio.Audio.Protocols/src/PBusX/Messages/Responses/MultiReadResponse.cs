/*
 * Response type from which PBusXProtocolHelper takes read collections.
 */
using DalroVio.Network;

namespace DalroVio.Audio.Protocols.PBusX.Messages.Responses
{
    public class MultiReadResponse
        : PBusXIncomingMessage
    {
        public MultiReadResponse(byte[] buffer, int offset, int count)
            : base(buffer, offset, count) { }
    }
}
