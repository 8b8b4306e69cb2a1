using DalroVio.SmaartProtocol.Commands;
using DalroVio.SmaartProtocol.Enums;
using DalroVio.SmaartProtocol.Messages;

namespace DalroVio.SmaartProtocol.Operations
{
    /// <summary>
    /// Smaart's reply to a command. Derived operations clear IsValid when their own parameters are
    /// missing; HasError tells that Smaart answered with an error code.
    /// </summary>
    public abstract class BaseSmaartOperation
    {
        public BaseSmaartCommand Command { get; private set; }

        public SAPI_MESSAGE Message { get; private set; }

        public bool IsValid { get; protected set; }

        public bool HasError => this.Message != null && this.Message.Error != SAPI_ERRORS.SapiErrNoError;

        protected BaseSmaartOperation(SAPI_MESSAGE message, bool isValid, BaseSmaartCommand command)
        {
            this.Message = message;
            this.IsValid = isValid;
            this.Command = command;
        }
    }
}
