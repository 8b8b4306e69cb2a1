using DalroVio.Audio.Protocols.Nota.Helpers;
using DalroVio.Audio.Protocols.PBusX.Messages.Responses;
using DalroVio.Audio.Protocols.PBusX.Messages;
using DalroVio.Network.Interfaces;

namespace DalroVio.Audio.Protocols.Nota.Responses
{
    /// <summary>
    /// Represents the device's response to a ReadDanteInfo request.
    /// </summary>
    public class ReadDanteInfoResponse : PBusXIncomingMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReadDanteInfoResponse"/> class.
        /// </summary>
        public ReadDanteInfoResponse(byte[] buffer, int offset, int count) : base(buffer, offset, count) { }
    }
}
