/*
 * Incoming message marked as a meter message. The protected constructor lets subclasses pass their
 * own priority, while the public one keeps the base default of 6.
 */
using DalroVio.Network.Interfaces;

namespace DalroVio.Audio.Protocols.PBusX.Messages.Responses
{
    public class PBusXMeterResponse
        : PBusXIncomingMessage, IMeterMessage
    {
        protected PBusXMeterResponse(int priority, byte[] buffer, int offset, int count)
            : base(priority, buffer, offset, count)
        { }

        public PBusXMeterResponse(
            byte[] buffer,
            int offset,
            int count)
            : base(
                buffer,
                offset,
                count)
        { }
    }
}
