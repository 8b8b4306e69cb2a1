using DalroVio.Audio.Protocols.Nota.Helpers;
using DalroVio.Audio.Protocols.PBusX.Messages.Responses;
using DalroVio.Audio.Protocols.PBusX.Messages;

namespace DalroVio.Audio.Protocols.Nota.Responses
{
    /// <summary>
    /// Represents the device's response to a ReadLockingArea request.
    /// </summary>
    public class ReadLockingAreaResponse : PBusXIncomingMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReadLockingAreaResponse"/> class.
        /// </summary>
        public ReadLockingAreaResponse(byte[] buffer, int offset, int count) : base(buffer, offset, count) { }
    }
}
