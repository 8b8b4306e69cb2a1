/*
 * Sends a generator-start request with no parameters. The reply is wrapped in a plain
 * EchoOperation, so no generator-specific fields are parsed from it.
 */
using DalroVio.SmaartProtocol.Dapi.Enums;
using DalroVio.SmaartProtocol.Messages;
using DalroVio.SmaartProtocol.Operations;

namespace DalroVio.SmaartProtocol.Dapi.Commands
{
    public class GeneratorStartCommand : BaseDapiCommand
    {
        public GeneratorStartCommand() : base(DAPI_CMDS.DapiCmdGeneratorStart)
        { }


        public override BaseSmaartOperation GenerateResponseOperation(SAPI_MESSAGE message, bool isValid)
          => new EchoOperation(message, isValid, this);
    }
}
