using DalroVio.Audio.Protocols.Nota.Helpers;
using DalroVio.Audio.Protocols.PBusX.Messages.Responses;
using DalroVio.Audio.Protocols.PBusX.Messages;

namespace DalroVio.Audio.Protocols.Nota.Responses
{
    /// <summary>
    /// Represents the device's response to a ReadNetworkSettings request.
    /// </summary>
    public class ReadNetworkSettingsResponse : PBusXIncomingMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReadNetworkSettingsResponse"/> class.
        /// </summary>
        public ReadNetworkSettingsResponse(byte[] buffer, int offset, int count) : base(buffer, offset, count) { }
    }
}
