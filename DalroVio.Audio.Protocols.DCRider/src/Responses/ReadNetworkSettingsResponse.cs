/*
 * Wraps a received network settings reply as a PBusX incoming message over a buffer slice.
 */
using DalroVio.Audio.Protocols.PBusX.Messages.Responses;
using DalroVio.Network;

namespace DalroVio.Audio.Protocols.DCRider.Responses
{
    public class ReadNetworkSettingsResponse : PBusXIncomingMessage
    {
        public ReadNetworkSettingsResponse(byte[] buffer, int offset, int count) : base(buffer, offset, count) { }
    }
}
