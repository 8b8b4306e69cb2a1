/*
 * Response type marked as a meter message, from which PBusXProtocolHelper takes CRC collections.
 */
using DalroVio.Network.Interfaces;

namespace DalroVio.Audio.Protocols.PBusX.Messages.Responses
{
    public class MultiReadCrcResponse
        : PBusXIncomingMessage, IMeterMessage
    {
        public MultiReadCrcResponse(byte[] buffer, int offset, int count)
            : base(buffer, offset, count) { }
    }
}
