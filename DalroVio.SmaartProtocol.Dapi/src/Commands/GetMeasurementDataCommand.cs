/*
 * Requests data for one measurement by sending its DAPI_MEAS_ID under the key "ID". The dictionary
 * holds the enum value boxed as an object, and GetMeasurementDataOperation parses the reply.
 */
using DalroVio.SmaartProtocol.Dapi.Enums;
using DalroVio.SmaartProtocol.Dapi.Operations;
using DalroVio.SmaartProtocol.Messages;
using DalroVio.SmaartProtocol.Operations;

namespace DalroVio.SmaartProtocol.Dapi.Commands
{
    public class GetMeasurementDataCommand : BaseDapiCommand
    {
        public GetMeasurementDataCommand(DAPI_MEAS_ID id) : base(DAPI_CMDS.DapiCmdMeasGetData, new() { { "ID", id } })
        { }

        public override BaseSmaartOperation GenerateResponseOperation(SAPI_MESSAGE message, bool isValid)
            => new GetMeasurementDataOperation(message, isValid, this);
    }
}
