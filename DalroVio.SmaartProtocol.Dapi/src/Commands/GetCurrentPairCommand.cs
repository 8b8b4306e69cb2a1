/*
 * Asks which measurement pair is current, sending no parameters. Each reply goes to
 * GetCurrentPairOperation for parsing, together with this originating command.
 */
using DalroVio.SmaartProtocol.Dapi.Enums;
using DalroVio.SmaartProtocol.Dapi.Operations;
using DalroVio.SmaartProtocol.Messages;
using DalroVio.SmaartProtocol.Operations;

namespace DalroVio.SmaartProtocol.Dapi.Commands
{
    public class GetCurrentPairCommand : BaseDapiCommand
    {
        public GetCurrentPairCommand() : base(DAPI_CMDS.DapiCmdPairGetCurrent)
        { }

        public override BaseSmaartOperation GenerateResponseOperation(SAPI_MESSAGE message, bool isValid)
            => new GetCurrentPairOperation(message, isValid, this);
    }
}
