using System.Collections.Generic;
using DalroVio.SmaartProtocol.Enums;
using DalroVio.SmaartProtocol.Messages;
using DalroVio.SmaartProtocol.Operations;

namespace DalroVio.SmaartProtocol.Commands
{
    /// <summary>
    /// A request to Smaart: the message sent on the SAPI socket, and the operation that reads the
    /// reply to it.
    /// </summary>
    public abstract class BaseSapiCommand
    {
        public SAPI_MESSAGE Message { get; private set; }

        protected BaseSapiCommand(SAPI_CMDS commandId, Dictionary<string, object> parameters = null)
        {
            this.Message = new SAPI_MESSAGE(commandId, parameters);
        }

        /// <summary>
        /// Reads the whole reply packet, header included.
        /// </summary>
        public abstract BaseSapiOperation GenerateResponseOperation(byte[] message);
    }
}
