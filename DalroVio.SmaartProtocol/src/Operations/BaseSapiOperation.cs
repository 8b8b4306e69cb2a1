using DalroVio.SmaartProtocol.Commands;
using DalroVio.SmaartProtocol.Messages;

namespace DalroVio.SmaartProtocol.Operations
{
    /// <summary>
    /// Smaart's reply to a command of <see cref="SmaartCommunicationManager"/>. It is valid when the
    /// packet reads and answers the command that was sent.
    /// </summary>
    public abstract class BaseSapiOperation : BaseSmaartOperation
    {
        public new BaseSapiCommand Command { get; private set; }

        protected BaseSapiOperation(byte[] message, BaseSapiCommand command) : base(new SAPI_MESSAGE(), false, null)
        {
            this.Command = command;
            this.IsValid = this.Message.ReadBytes(message) && this.Message.Command == command.Message.Command;
        }

        protected BaseSapiOperation(SAPI_MESSAGE message, bool isValid, BaseSmaartCommand command) : base(message, isValid, command)
        {
        }
    }
}
