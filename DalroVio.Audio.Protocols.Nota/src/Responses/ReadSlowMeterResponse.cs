using DalroVio.Audio.Protocols.Nota.Helpers;
using DalroVio.Audio.Protocols.PBusX.Messages.Responses;
using DalroVio.Audio.Protocols.PBusX.Messages;
using DalroVio.Network.Interfaces;

namespace DalroVio.Audio.Protocols.Nota.Responses
{
    /// <summary>
    /// Contains the response related to the ReadSlowMeterRequest class.
    /// </summary>
    public class ReadSlowMeterResponse : PBusXIncomingMessage, IMeterMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReadSlowMeterResponse"/> class.
        /// </summary>
        public ReadSlowMeterResponse(byte[] buffer, int offset, int count) : base(buffer, offset, count) { }
    }
}
