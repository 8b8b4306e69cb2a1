/*
 * Outgoing PBus-X request marked as a meter message; it builds exactly like PBusXOutgoingMessage
 * but sets MaxRetries to zero.
 */
using DalroVio.Audio.Common;
using DalroVio.Network.Interfaces;

namespace DalroVio.Audio.Protocols.PBusX.Messages.Requests
{
    public class PBusXMeterRequest
        : PBusXOutgoingMessage, IMeterMessage
    {
        public PBusXMeterRequest(
            int? tag,
            params BaseRCPAdvParametersCollection[] collection)
            : base(
                tag,
                collection) => MaxRetries = 0;
    }
}
