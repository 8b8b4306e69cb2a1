using DalroVio.SmaartProtocol.Messages;
using DalroVio.SmaartProtocol.Operations;
using DalroVio.SmaartProtocol.Sapi.Enums;
using DalroVio.SmaartProtocol.Sapi.Operations;

namespace DalroVio.SmaartProtocol.Sapi.Commands;

/// <summary>
/// Command that asks for the current data of a named measurement of the given group type.
/// </summary>
public class MeasurementGetDataCommand : BaseSapiCommand
{
    public MeasurementGetDataCommand(SAPI_GROUP_TYPE groupType, string measurementName) : base(
        SAPI_CMDS.SapiCmdMeasGetData, new Dictionary<string, object>
        {
            { "Type", groupType },
            { "Meas", measurementName },
        })
    {
    }

    /// <summary>
    /// The reply carries the status fields, a timestamp and the data buffers.
    /// </summary>
    public override BaseSmaartOperation GenerateResponseOperation(SAPI_MESSAGE message, bool isValid)
    {
        return new Operations.MeasurementGetDataOperation(message, isValid, this);
    }
}
