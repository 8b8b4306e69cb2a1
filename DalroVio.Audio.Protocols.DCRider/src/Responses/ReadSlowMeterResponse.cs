/*
 * Marks the slow meter reply as a meter message, with construction left entirely to the PBusX
 * base.
 */
using DalroVio.Audio.Protocols.PBusX.Messages.Responses;
using DalroVio.Network;

namespace DalroVio.Audio.Protocols.DCRider.Responses
{
    public class ReadSlowMeterResponse : PBusXIncomingMessage, DalroVio.Network.Interfaces.IMeterMessage
    {
        public ReadSlowMeterResponse(byte[] buffer, int offset, int count) : base(buffer, offset, count) { }
    }
}
