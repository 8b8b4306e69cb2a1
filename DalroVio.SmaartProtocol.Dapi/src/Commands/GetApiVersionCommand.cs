/*
 * Requests the API versions without parameters. GetVersionOperation turns the reply's "Version"
 * string into a System.Version and marks the reply invalid when that fails.
 */
using DalroVio.SmaartProtocol.Dapi.Enums;
using DalroVio.SmaartProtocol.Dapi.Operations;
using DalroVio.SmaartProtocol.Messages;
using DalroVio.SmaartProtocol.Operations;

namespace DalroVio.SmaartProtocol.Dapi.Commands
{
    public class GetApiVersionCommand : BaseDapiCommand
    {
        public GetApiVersionCommand() : base(DAPI_CMDS.DapiCmdGetAPIVersions) { }
        public override BaseSmaartOperation GenerateResponseOperation(SAPI_MESSAGE message, bool isValid)
        {
            return new GetVersionOperation(message, isValid, this);
        }
    }
}
