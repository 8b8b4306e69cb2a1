/*
 * Requests the settings of one measurement, identified by a DAPI_MEAS_ID under "ID". The second
 * constructor also adds "Pair" to target a named pair. Replies go to GetMeasurementInfoOperation,
 * which checks the fields required for that measurement kind.
 */
using DalroVio.SmaartProtocol.Dapi.Enums;
using DalroVio.SmaartProtocol.Dapi.Operations;
using DalroVio.SmaartProtocol.Messages;
using DalroVio.SmaartProtocol.Operations;

namespace DalroVio.SmaartProtocol.Dapi.Commands
{
    public class GetMeasurementInfoCommand : BaseDapiCommand
    {
        public GetMeasurementInfoCommand(DAPI_MEAS_ID id) : base(DAPI_CMDS.DapiCmdMeasGetInfo, new() { { "ID", id } })
        { }

        public GetMeasurementInfoCommand(DAPI_MEAS_ID id, string pairName) : base(DAPI_CMDS.DapiCmdMeasGetInfo, new() { { "ID", id }, { "Pair", pairName } })
        { }

        public override BaseSmaartOperation GenerateResponseOperation(SAPI_MESSAGE message, bool isValid)
            => new GetMeasurementInfoOperation(message, isValid, this);
    }
}
