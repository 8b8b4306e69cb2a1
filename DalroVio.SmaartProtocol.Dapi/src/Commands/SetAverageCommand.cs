/*
 * Sets averaging for a measurement type by sending "Type" and "Avg"; the second constructor also
 * sends a "Pair" name. SetAverageOperation parses the reply and requires "Pair" in it, so a reply
 * without one is marked invalid even when the request omitted it.
 */
using DalroVio.SmaartProtocol.Dapi.Enums;
using DalroVio.SmaartProtocol.Dapi.Operations;
using DalroVio.SmaartProtocol.Enums;
using DalroVio.SmaartProtocol.Messages;
using DalroVio.SmaartProtocol.Operations;

namespace DalroVio.SmaartProtocol.Dapi.Commands
{
    public class SetAverageCommand : BaseDapiCommand
    {
        public SetAverageCommand(DAPI_MEAS_TYPE type, API_AVGERAGE value) : base(DAPI_CMDS.DapiCmdAvgSet, new() { { "Type", type }, { "Avg", value } })
        { }

        public SetAverageCommand(DAPI_MEAS_TYPE type, string pairName, API_AVGERAGE value) : base(DAPI_CMDS.DapiCmdAvgSet, new() { { "Type", type }, { "Pair", pairName }, { "Avg", value } })
        { }

        public override BaseSmaartOperation GenerateResponseOperation(SAPI_MESSAGE message, bool isValid)
            => new SetAverageOperation(message, isValid, this);
    }
}
