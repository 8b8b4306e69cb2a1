/*
 * Starts the measurement identified by a DAPI_MEAS_ID sent under "ID". The reply goes to
 * MeasurementStartStopOperation, which MeasurementStopCommand also uses, so both read the same
 * fields.
 */
using DalroVio.SmaartProtocol.Dapi.Enums;
using DalroVio.SmaartProtocol.Dapi.Operations;
using DalroVio.SmaartProtocol.Messages;
using DalroVio.SmaartProtocol.Operations;

namespace DalroVio.SmaartProtocol.Dapi.Commands
{
    public class MeasurementStartCommand : BaseDapiCommand
    {
        public MeasurementStartCommand(DAPI_MEAS_ID id) : base(DAPI_CMDS.DapiCmdMeasStart, new() { { "ID", id } })
        { }


        public override BaseSmaartOperation GenerateResponseOperation(SAPI_MESSAGE message, bool isValid)
            => new MeasurementStartStopOperation(message, isValid, this);
    }
}
