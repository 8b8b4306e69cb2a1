/*
 * Sends a generator-stop request with no parameters and wraps the reply in a plain EchoOperation,
 * the same handling the start command uses.
 */
using DalroVio.SmaartProtocol.Dapi.Enums;
using DalroVio.SmaartProtocol.Messages;
using DalroVio.SmaartProtocol.Operations;

namespace DalroVio.SmaartProtocol.Dapi.Commands
{
    public class GeneratorStopCommand : BaseDapiCommand
    {
        public GeneratorStopCommand() : base(DAPI_CMDS.DapiCmdGeneratorStop)
        { }

        public override BaseSmaartOperation GenerateResponseOperation(SAPI_MESSAGE message, bool isValid)
            => new EchoOperation(message, isValid, this);
    }
}
