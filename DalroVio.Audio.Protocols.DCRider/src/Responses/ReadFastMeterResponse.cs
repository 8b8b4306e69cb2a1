/*
 * Marks the fast meter reply as a meter message; construction is left entirely to
 * PBusXIncomingMessage.
 */
using DalroVio.Audio.Protocols.PBusX.Messages.Responses;

namespace DalroVio.Audio.Protocols.DCRider.Responses
{
    public class ReadFastMeterResponse : PBusXIncomingMessage, DalroVio.Network.Interfaces.IMeterMessage
    {
        public ReadFastMeterResponse(byte[] buffer, int offset, int count) : base(buffer, offset, count) { }
    }
}
