/*
 * Sets a delay value, sent as a float under the key "Delay". The reply is parsed by
 * DelayOperation, the same response type FindDelayCommand uses.
 */
using DalroVio.Extensions;
using DalroVio.SmaartProtocol.Dapi.Enums;
using DalroVio.SmaartProtocol.Dapi.Operations;
using DalroVio.SmaartProtocol.Messages;
using DalroVio.SmaartProtocol.Operations;

namespace DalroVio.SmaartProtocol.Dapi.Commands
{
    public class SetDelayCommand : BaseDapiCommand
    {
        public SetDelayCommand(float delay) : base(DAPI_CMDS.DapiCmdDelaySet, new() { { "Delay", delay } })
        { }

        public override BaseSmaartOperation GenerateResponseOperation(SAPI_MESSAGE message, bool isValid)
        {
            return new DelayOperation(message, isValid, this);
        }
    }
}
