using System.Collections.Generic;
using DalroVio.SmaartProtocol.Messages;
using DalroVio.SmaartProtocol.Operations;

namespace DalroVio.SmaartProtocol.Commands
{
    /// <summary>
    /// A request to Smaart on any of its protocols: the protocol's command number and parameters,
    /// and the operation that reads the reply to it. A derived command may change the number after
    /// the base one set it; the message is built from the current number.
    /// </summary>
    public abstract class BaseSmaartCommand
    {
        public int CommandId { get; protected set; }

        public Dictionary<string, object> Parameters { get; private set; }

        /// <summary>
        /// The request as sent.
        /// </summary>
        public SAPI_MESSAGE Message => new SAPI_MESSAGE(this.CommandId, this.Parameters);

        protected BaseSmaartCommand(int commandId, Dictionary<string, object> parameters)
        {
            this.CommandId = commandId;
            this.Parameters = parameters;
        }

        /// <summary>
        /// Reads the reply; isValid tells whether it was read whole and answers this command.
        /// </summary>
        public abstract BaseSmaartOperation GenerateResponseOperation(SAPI_MESSAGE message, bool isValid);
    }
}
