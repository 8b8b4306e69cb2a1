/*
 * Queries generator status with an empty parameter set. The reply is parsed by
 * GetGeneratorStatusOperation, which receives the message, its validity flag and this command.
 */
using DalroVio.SmaartProtocol.Dapi.Enums;
using DalroVio.SmaartProtocol.Dapi.Operations;
using DalroVio.SmaartProtocol.Messages;
using DalroVio.SmaartProtocol.Operations;

namespace DalroVio.SmaartProtocol.Dapi.Commands
{
    public class GetGeneratorStatusCommand : BaseDapiCommand
    {
        public GetGeneratorStatusCommand() : base(DAPI_CMDS.DapiCmdGeneratorGetStatus)
        { }

        public override BaseSmaartOperation GenerateResponseOperation(SAPI_MESSAGE message, bool isValid)
            => new GetGeneratorStatusOperation(message, isValid, this);
    }
}
