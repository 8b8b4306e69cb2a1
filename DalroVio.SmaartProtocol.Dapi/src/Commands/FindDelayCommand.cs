/*
 * Builds a delay-find request whose only parameter is the auto setting, stored under the key
 * "Auto". Replies are parsed by DelayOperation, the same response type SetDelayCommand uses.
 */
using DalroVio.SmaartProtocol.Dapi.Enums;
using DalroVio.SmaartProtocol.Dapi.Operations;
using DalroVio.SmaartProtocol.Enums;
using DalroVio.SmaartProtocol.Messages;
using DalroVio.SmaartProtocol.Operations;

namespace DalroVio.SmaartProtocol.Dapi.Commands
{
    public class FindDelayCommand : BaseDapiCommand
    {
        public FindDelayCommand(API_AUTO auto) : base(DAPI_CMDS.DapiCmdDelayFind, new() { { "Auto", auto } })
        { }

        public override BaseSmaartOperation GenerateResponseOperation(SAPI_MESSAGE message, bool isValid)

        {
            return new DelayOperation(message, isValid, this);
        }
    }
}
