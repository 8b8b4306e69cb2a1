using DalroVio.SmaartProtocol.Dapi.Enums;
using DalroVio.SmaartProtocol.Dapi.Operations;
using DalroVio.SmaartProtocol.Messages;
using DalroVio.SmaartProtocol.Operations;

namespace DalroVio.SmaartProtocol.Dapi.Commands
{
    public class SetGeneratorLevelCommand : BaseDapiCommand
    {
        /// <summary>
        /// The level is sent, and echoed back, under the "Gain" key.
        /// </summary>
        public SetGeneratorLevelCommand(float level) : base(DAPI_CMDS.DapiCmdGeneratorSetLevel, new() { { "Gain", level } })
        { }

        public override BaseSmaartOperation GenerateResponseOperation(SAPI_MESSAGE message, bool isValid)
            => new SetGeneratorLevelOperation(message, isValid, this);
    }
}
