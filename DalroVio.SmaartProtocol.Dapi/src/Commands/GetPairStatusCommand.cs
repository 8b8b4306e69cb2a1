/*
 * Requests the status of the pair named under the key "Pair"; a null name is still added, as a
 * null value. GetPairStatusOperation parses the reply's list of running measurements.
 */
using DalroVio.SmaartProtocol.Dapi.Enums;
using DalroVio.SmaartProtocol.Dapi.Operations;
using DalroVio.SmaartProtocol.Messages;
using DalroVio.SmaartProtocol.Operations;

namespace DalroVio.SmaartProtocol.Dapi.Commands
{
    public class GetPairStatusCommand : BaseDapiCommand
    {
        public GetPairStatusCommand(string? pairName) : base(DAPI_CMDS.DapiCmdPairGetStatus, new() { { "Pair", pairName } })
        { }


        public override BaseSmaartOperation GenerateResponseOperation(SAPI_MESSAGE message, bool isValid)
            => new GetPairStatusOperation(message, isValid, this);
    }
}
