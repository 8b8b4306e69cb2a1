/*
 * Stops the measurement whose DAPI_MEAS_ID is sent under "ID". It shares
 * MeasurementStartStopOperation with the start command, which reads "Pair" and "ID" back from the
 * reply.
 */
using DalroVio.SmaartProtocol.Dapi.Enums;
using DalroVio.SmaartProtocol.Dapi.Operations;
using DalroVio.SmaartProtocol.Messages;
using DalroVio.SmaartProtocol.Operations;

namespace DalroVio.SmaartProtocol.Dapi.Commands
{
    public class MeasurementStopCommand : BaseDapiCommand
    {
        public MeasurementStopCommand(DAPI_MEAS_ID id) : base(DAPI_CMDS.DapiCmdMeasStop, new() { { "ID", id } })
        { }


        public override BaseSmaartOperation GenerateResponseOperation(SAPI_MESSAGE message, bool isValid)
            => new MeasurementStartStopOperation(message, isValid, this);
    }
}
